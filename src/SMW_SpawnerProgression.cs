using UnityEngine;
using System.Collections.Generic;
using System;

#region SMW_SpawnerProgressionLevelSpawnClass
/// <summary>
/// Class that holds the spawn data for each object
/// We use Editable for a easier data editure. 
/// Lay out how the object behaves in the world 
/// during its lifetime on the spawner.
/// </summary>
[System.Serializable]
public class SMW_SpawnerProgressionLevelSpawn : FigEditableArrayItemBase
{
	/// <summary>
	/// How many to spawn to begin with.
	/// </summary>
	public int count = -1; // -1 wont change
	/// <summary>
	/// How many should be allowed to be "ALIVE" in the world?
	/// </summary>
	public int max = -1; // -1 wont change
	/// <summary>
	/// What is the delay between spawns?
	/// </summary>
	public float spawnDelay = -1f; // -1 wont change
}
#endregion

#region SMW_SpawnerProgressionLevelPropClass
[System.Serializable]
public class SMW_SpawnerProgressionLevelProp : FigEditableArrayItemBase
{
	/// <summary>
	/// Int Value for the prop to run
	/// </summary>
	public int intValue = 0;
	/// <summary>
	/// Bool Value for the prop to run
	/// </summary>
	public bool boolValue = false;
	/// <summary>
	/// String value for the prop to run.
	/// </summary>
	public string stringValue;
}
#endregion

#region SMW_SpawnerProgressionLevelClass
[System.Serializable]
public class SMW_SpawnerProgressionLevel : FigEditableArrayItemBase 
{
	/// <summary>
	/// Should this run as a bonus mode?
	/// </summary>
	public bool bonusMode = false;
	/// <summary>
	/// Total amount of growth to complete the level.
	/// </summary>
	public int growthRequired = 1;
	/// <summary>
	/// Array of Props for the Prop Loop.
	/// They are only ran once when the Level is Activated.
	/// </summary>
	public List<SMW_SpawnerProgressionLevelProp> props = new List<SMW_SpawnerProgressionLevelProp>();
}
#endregion

#region SMW_SpawnerProgression
[System.Serializable]
public class SMW_SpawnerProgression : FigEditableArrayItemBase
{
	/// <summary>
	/// The Asset Container file containing the object markers to spawn.
	/// </summary>
	public TextAsset plist;
	/// <summary>
	/// BGM Track
	/// </summary>
	public string bgm;
	/// <summary>
	/// Set a cap to the levels we use.
	/// </summary>
	public int levelCap = -1;
	/// <summary>
	/// Array of Levels
	/// </summary>
	public List<SMW_SpawnerProgressionLevel> levels = new List<SMW_SpawnerProgressionLevel>();
}
#endregion







/// <summary>
/// V2 Spawner Range Class
/// </summary>
[Serializable]
public class Range
{
	/// <summary>
	/// Should we use random values or not?
	/// </summary>
	public bool useRandom;
	/// <summary>
	/// Use the spacelevel height for calcs?
	/// </summary>
	public bool useSpaceLevel;
	/// <summary>
	/// The min or default value.
	/// </summary>
	public float min;
	/// <summary>
	/// The Max value.
	/// </summary>
	public float max;
	
	/// <summary>
	/// Cache the offset spacelevel calc
	/// </summary>
	private float offset;
	
	/// <summary>
	/// Get a value only based on the class setup
	/// </summary>
	/// <returns>float</returns>
	public float GetValue()
	{
		// Cache spacelevel
		if (useSpaceLevel)
		{
			offset = SMW_Player.SPACELEVEL;
		}
		
		// Should we return a random value
		if(useRandom)
		{
			// return random value
			return UnityEngine.Random.Range(min, max) + offset;
		}
		else
		{
			// return min value
			return min + offset;
		}
	}
}
