// Stand-in for the PoolManager plug-in: named pools that spawn (reuse or instantiate, under the pool's group) and despawn (deactivate) instances.
using System.Collections.Generic;
using UnityEngine;

public class SpawnPool
{
	public readonly string poolName;

	readonly HashSet<Transform> spawned = new HashSet<Transform>();
	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

	Transform groupTransform;

	public SpawnPool(string poolName)
	{
		this.poolName = poolName;
	}

	public Transform group
	{
		get
		{
			if (groupTransform == null)
				groupTransform = new GameObject(poolName + "Pool").transform;
			return groupTransform;
		}
	}

	public Transform Spawn(Transform prefab)
	{
		return Spawn(prefab, prefab.position, prefab.rotation);
	}

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		Prune();
		List<Transform> free;
		if (!despawned.TryGetValue(prefab, out free))
		{
			free = new List<Transform>();
			despawned[prefab] = free;
		}

		Transform inst;
		if (free.Count > 0)
		{
			inst = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		else
		{
			inst = (Transform)Object.Instantiate(prefab, pos, rot);
			inst.parent = group;
			prefabOf[inst] = prefab;
		}
		spawned.Add(inst);
		inst.position = pos;
		inst.rotation = rot;
		inst.gameObject.SetActive(true);
		inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return inst;
	}

	void Prune()
	{
		List<Transform> gone = new List<Transform>();
		foreach (Transform t in prefabOf.Keys)
			if (t == null || prefabOf[t] == null)
				gone.Add(t);
		foreach (Transform t in gone)
			prefabOf.Remove(t);
		spawned.RemoveWhere(t => t == null);
		foreach (Transform t in new List<Transform>(despawned.Keys))
			if (t == null)
				despawned.Remove(t);
		foreach (List<Transform> free in despawned.Values)
			free.RemoveAll(t => t == null);
	}

	public void Despawn(Transform instance)
	{
		Transform prefab;
		// An instance this pool did not spawn, or already despawned, is still sent OnDespawned and
		// deactivated here; PoolManager's own Despawn logs an error and leaves it.
		if (spawned.Remove(instance) && prefabOf.TryGetValue(instance, out prefab))
			despawned[prefab].Add(instance);
		instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActive(false);
	}

	public bool IsSpawned(Transform instance)
	{
		return instance != null && spawned.Contains(instance);
	}
}
