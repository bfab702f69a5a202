/*
 * For about half a second from its first frame, spawns ten pooled explosions per frame at random
 * points within 200 units of this object.
 */
using System;
using UnityEngine;

public class SMW_CSSpawn : MonoBehaviour
{
    float time;
    public GameObject prefabExplosion;

    void Update()
    {
        // time is checked before it is increased, so the frame that pushes it past 0.5 still
        // spawns; at 60 fps that is about 31 frames.
        if (time > 0.5f)
        {
            return;
        }
        time += Time.deltaTime;

        for (int i = 0; i < 10; i++)
        {
            // Each point is a polar offset with an integer angle of 0–359 degrees and a radius of
            // 1–200. For example, angle 90 and radius 100 land about 100 units straight above.
            float randAngle = UnityEngine.Random.Range(0, 360);
            float randRadius = UnityEngine.Random.Range(1f, 200);
            float toX = transform.position.x;
            float toY = transform.position.y;

            toX += Mathf.Cos(randAngle * Mathf.Deg2Rad) * randRadius;
            toY += Mathf.Sin(randAngle * Mathf.Deg2Rad) * randRadius;
            PoolManager.Pools["ExplosionFX"].Spawn(prefabExplosion.transform, new Vector3(toX, toY, 0), Quaternion.identity);
        }
	}  
}
