/*
 * Starts the truck idle sound on this object, then emits one TruckSmoke debris quad at
 * locatorSmoke every frame, so the emission rate follows the frame rate.
 */
using UnityEngine;

public class SMW_CSTruckSmoke : MonoBehaviour
{
    public Transform locatorSmoke;

    void Start()
    {
        SoundManager.instance.PlaySFX("Truck - Idle", 1f, transform);
    }

    void Update()
    {
        FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(
            locatorSmoke.position, 1, "TruckSmoke");
    }
}
