/*
 * Moves the object in a straight line at constant speed along a fixed angle, spinning it about Z.
 */
using UnityEngine;

public class SMW_CSEarthChunk : MonoBehaviour
{
    public float angle;
    public float speed;
    public float spin;
    float vX;
    float vY;

    void Start()
    {
        // The angle is in degrees, counterclockwise from +x: angle 90 and speed 10 give vX ≈ 0 and
        // vY = 10 units per second.
        float r = angle * Mathf.Deg2Rad;
        vX = Mathf.Cos(r) * speed;
        vY = Mathf.Sin(r) * speed;
    }

    void Update()
    {
        transform.position += new Vector3(vX * Time.deltaTime, vY * Time.deltaTime, 0);
        transform.Rotate(0, 0, spin * Time.deltaTime);
    }
}
