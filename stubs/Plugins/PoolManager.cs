// Stand-in for the PoolManager plug-in: named pools that spawn (reuse or instantiate, under the pool's group) and despawn (deactivate) instances.
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}
