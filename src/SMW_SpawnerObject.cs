using System;
using UnityEngine;

/// <summary>
/// Class that holds the spawn data for each object
/// We use Editable for a easier data editure. 
/// Lay out how the object behaves in the world 
/// during its lifetime on the spawner.
/// </summary>
[System.Serializable]
public class SMW_SpawnerObject : FigEditableArrayItemBase
{
	/// <summary>
	/// GameObject to spawn, must have the SMW_ActorBase on it.
	/// </summary>
	public GameObject prefab;
	/// <summary>
	/// How many to spawn to begin with.
	/// </summary>
	public int count;
	/// <summary>
	/// How many should be allowed to be "ALIVE" in the world?
	/// </summary>
	public int max;
	/// <summary>
	/// How many have we spawned?
	/// </summary>
	public int totalSpawned;
	/// <summary>
	/// How many have we spawned at once?
	/// </summary>
	public int currentSpawnCount;
	/// <summary>
	/// What is the delay between spawns?
	/// </summary>
	public float spawnDelay;
	/// <summary>
	/// Cache when did the last one spawn
	/// </summary>
	public float timeSinceLastSpawn;
	/// <summary>
	/// allow it to spawn instantly without delay?
	/// </summary>
	public bool instantSpawn;
	/// <summary>
	/// Is this object using a forced spawn position?
	/// </summary>
	public bool forceSpawnPosition;
	/// <summary>
	/// V2 Spawn position is used when the enity has forceSpawnPosition turned on.
	/// </summary>
	public Vector3 spawnPosition = Vector3.zero;
	/// <summary>
	/// Should this object have a bonus degree of spawn spread?
	/// </summary>
	public bool wideSpawn = false;
	/// <summary>
	/// Should we allow a range on the spawn height?
	/// </summary>
	public Range heightRange;
}
