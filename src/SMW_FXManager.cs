/*
 * Spawns named, pooled effects from a configurable list of entries. Play culls effects positioned
 * off screen, looks up the entry by name and spawns one or more instances from the entry's pool.
 * Each instance can get a random spin and offset and be parented, and the entry's sound plays once
 * per call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Describes one named effect: its prefab, the pool it spawns from, random Z rotation, a per-axis
/// random offset range and an optional sound.
/// </summary>
[Serializable]
public class SMW_FXManagerEntry
{
    public string name;
    public Transform prefab;
    public bool randomizeRotation;
    public Vector3 randomOffset;
    public string poolName;
    public string soundName;
}

public class SMW_FXManager : MonoSingleton<SMW_FXManager>
{
    public List<SMW_FXManagerEntry> fxEntries = new List<SMW_FXManagerEntry>();

    /// <summary>
    /// A linear search that returns the first entry with a matching name, so later duplicates are
    /// never used. An unknown name logs an error and returns null.
    /// </summary>
    public SMW_FXManagerEntry GetFXEntry(string inName)
    {
        foreach (SMW_FXManagerEntry entry in fxEntries)
        {
            if (entry.name == inName)
            {
                return entry;
            }
        }
        Debug.LogError("Unable to find FX Entry " + inName);

        return null;
    }

    public Transform Play(string inName, Vector3 inPos, Transform inParent = null, int inCount = 1)
    {
        // With a parent, culling and the sound use the parent's position, but instances still
        // spawn at inPos.
        Vector3 useParentPos;

        if (inParent != null)
        {
            useParentPos = inParent.transform.position;
        }
        else
        {
            useParentPos = inPos;
        }

		if (Camera.main == null) {
			return null;
		}

        // Accepts points up to 10% of the screen past each edge in viewport space; x = 1.05
        // passes, while x = 1.2 is culled and returns null. Culling runs before the name lookup,
        // so an unknown name off screen logs nothing.
        Vector2 fromCameraPos = Camera.main.WorldToViewportPoint(useParentPos);
        
        //AABB Test in Screen Space...
        if (fromCameraPos.x >= -0.1f && fromCameraPos.x <= 1.1f
            && fromCameraPos.y >= -0.1f && fromCameraPos.y <= 1.1f)
        {
            //Ok
        }
        else
        {
            return null;
        }

        SMW_FXManagerEntry fxEntry = GetFXEntry(inName);

        if (fxEntry == null)
        {
            return null;
        }

        Transform ret = null;

        for (int i = 0; i < inCount; i++)
        {
            Quaternion newRotation = Quaternion.identity;

            if (fxEntry.randomizeRotation)
            {
                newRotation = Quaternion.AngleAxis(UnityEngine.Random.value * 360, Vector3.forward);
            }

            Vector3 newRandomOffset = Vector3.zero;

            // insideUnitSphere is scaled per axis, so randomOffset (10, 10, 0) spreads instances
            // up to 10 units in x and y and not at all in z.
            if (fxEntry.randomOffset != Vector3.zero)
            {
                newRandomOffset = UnityEngine.Random.insideUnitSphere;
                newRandomOffset.x *= fxEntry.randomOffset.x;
                newRandomOffset.y *= fxEntry.randomOffset.y;
                newRandomOffset.z *= fxEntry.randomOffset.z;
            }

            // Only the last spawned instance is returned. With inCount 0 nothing spawns and null
            // is returned, though the sound still plays.
            ret = PoolManager.Pools[fxEntry.poolName].Spawn(fxEntry.prefab, inPos + newRandomOffset, newRotation);

            if (inParent != null)
            {
                ret.parent = inParent;
            }
        }

        // The sound plays once per call, not once per instance.
        if (fxEntry.soundName != string.Empty)
        {
            SoundManager.instance.PlaySFX(fxEntry.soundName, useParentPos);
        }

        return ret;
    }
}
