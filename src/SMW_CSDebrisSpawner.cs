/*
 * Spawns a stream of random debris prefabs as children of this object, one every objSpawnDelay
 * seconds, and spawns mainObj once after mainObjDelay seconds. Each debris piece appears at a
 * fixed x past the spawner and at a random y within a band one screen height tall. The main object
 * appears at the same x, level with the spawner.
 */
using System;
using UnityEngine;

public class SMW_CSDebrisSpawner : MonoBehaviour
{
    Transform myTransform;
    public GameObject[] objList;
    public int objSpawnCount;
    public float objSpawnDelay;
    float objDelay;
    int currentSpawnCount;
    public Vector2 min;
    public Vector2 max;
    GameObject mainObject;
    public GameObject mainObj;
    public GameObject xmas2Obj;
    public float mainObjDelay;
    bool mainHasSpawned;

    void Start()
    {
        myTransform = transform;
        // Screen sizes are ints, so the halving truncates. Both x bounds are equal, so every spawn
        // lands at position.x + width/2 + 64; for example, 1024 pixels wide gives position.x +
        // 576. The y bounds span position.y ± height/2.
        min.x = -Screen.width / 2 - 64;
        max.x = -Screen.width / 2 - 64;
        min.y = Screen.height / 2;
        max.y = -Screen.height / 2;

        mainObject = mainObj;
    }

    // Update is called once per frame
    void Update()
    {
        if (objDelay <= 0)
        {
            // objSpawnCount pieces spawn: with 5, spawns happen at counts 0 through 4. The
            // counter keeps rising afterwards, but nothing more spawns.
            if (currentSpawnCount < objSpawnCount)
            {
                GameObject randomObj = objList[UnityEngine.Random.Range(0, objList.Length)];
                Vector3 nextPos = new Vector3(
                    UnityEngine.Random.Range(myTransform.position.x - min.x, myTransform.position.x - max.x),
                    UnityEngine.Random.Range(myTransform.position.y - min.y, myTransform.position.y - max.y),
                    randomObj.transform.position.z);

                GameObject myObj = (GameObject)Instantiate(randomObj, nextPos, Quaternion.identity);
                myObj.transform.parent = myTransform;
            }

            currentSpawnCount++;
            objDelay = objSpawnDelay;
        }
        else
        {
            objDelay -= Time.deltaTime;
        }

        // mainHasSpawned limits the main object to a single spawn once its delay has run out.
        if (mainObjDelay <= 0)
        {
            if (!mainHasSpawned)
            {
                mainHasSpawned = true;
                GameObject myObj = (GameObject)Instantiate(mainObject,
                    new Vector3(
                        myTransform.position.x - min.x,
                        myTransform.position.y,
                        mainObject.transform.position.z),
                    Quaternion.identity);
                myObj.transform.parent = myTransform;
            }
        }
        else
        {
            mainObjDelay -= Time.deltaTime;
        }
    }
}
