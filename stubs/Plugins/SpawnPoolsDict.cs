// Stand-in for the PoolManager plug-in: named pools that spawn (reuse or instantiate, under the pool's group) and despawn (deactivate) instances.
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoolsDict
{
	readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

	public IEnumerable<SpawnPool> Values { get { return pools.Values; } }

	public SpawnPool this[string poolName]
	{
		get
		{
			SpawnPool pool;
			if (!pools.TryGetValue(poolName, out pool))
			{
				pool = new SpawnPool(poolName);
				pools[poolName] = pool;
			}
			return pool;
		}
	}
}
