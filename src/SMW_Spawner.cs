/*
 * Start picks a progression, parses its plist into spawner objects and per-level override lists,
 * replays the overrides of every level below the current one, then starts the music, activates the
 * current level and registers for pump updates. Each pump drops entries whose object has been
 * destroyed, gives each spawner object at most one new spawn, and runs the bonus or time attack
 * clock. Every spawn is tracked in one list, so per-object counts and optional FigVar counters
 * fall again as spawns vanish. IncreaseProgressionLevel, or the end of a bonus clock, moves to the
 * next level, whose overrides and props are then applied.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

// Plays the progression named by SMW_DataManager.progressionName, or by that name, "_Stage" and the saved stage where
// the mode has one for each stage (Adventure): its levels (growth, bonus mode, props),
// its music and the spawner objects read from its plist, whose shape is (one tag per field):
// <plist><object><name>Human</name><prefab>Human</prefab><count>3</count><max>6</max><spawnDelay>2</spawnDelay><spawnPosition>0,16,0</spawnPosition><heightRange><min>16</min></heightRange>...</object>...<level><spawn><name>Human</name><max>8</max></spawn>...</level>...</plist>
public class SMW_Spawner : FigPumpObject
{
	/// <summary>
	/// One live spawn: its transform, the spawner object whose currentSpawnCount it raised, and the
	/// counter it added one to, if any. PumpUpdate undoes both once the transform is destroyed.
	/// </summary>
	class SpawnedEntry
	{
		public Transform transform;
		public SMW_SpawnerObject spawnerObject;
		public FigVar counter;
	}
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy whichever instance is being destroyed.
	/// </summary>
	public static SMW_Spawner instance;
	
	public List<SMW_SpawnerProgression> progressions = new List<SMW_SpawnerProgression>();
	/// <summary>
	/// Searched by name when a plist tag fills a GameObject field.
	/// </summary>
	public List<GameObject> prefabs = new List<GameObject>();
	public Transform critterGroup;
	public Transform bulletGroup;
	
	/// <summary>
	/// The level number counts from 1. In Adventure it is replaced by the saved level, and in
	/// Classic too, since the two modes share a value.
	/// </summary>
	public int cLevel = 1;
	public bool cBossMode;
	public bool cBonusMode;
	/// <summary>
	/// The number of seconds each new bonus or time attack clock starts from.
	/// </summary>
	public float bonusModeTime = 60f;
	/// <summary>
	/// The whole seconds left as last sent to the HUD, so the HUD is updated only when that number
	/// changes.
	/// </summary>
	public int lastSetBonusModeTimer;
	
	List<SMW_SpawnerObject> spawnObjects = new List<SMW_SpawnerObject>();
	/// <summary>
	/// One list per &lt;level&gt; tag, in plist order, so each index matches levelIndex.
	/// </summary>
	List<List<SMW_SpawnerProgressionLevelSpawn>> levelSpawns = new List<List<SMW_SpawnerProgressionLevelSpawn>>();
	List<SpawnedEntry> spawned = new List<SpawnedEntry>();
	SMW_SpawnerProgression progression;
	/// <summary>
	/// The 0-based index into progression.levels for the current cLevel.
	/// </summary>
	int levelIndex;
	float bonusModeTimer;
	
	public void Awake()
	{
		instance = this;
	}
	
	public override void OnDestroy()
	{
		instance = null;
		base.OnDestroy();
	}
	
	public void Start()
	{
		string cName = SMW_DataManager.instance.progressionName;
		// Find returns the first progression in list order matching either name. With
		// progressionName "Main" and stage 2, "Main" and "Main_Stage2" both qualify. If neither
		// exists, the first progression is used.
		progression = progressions.Find(p => p.name == cName || p.name == cName + "_Stage" + SMW_DataManager.instance.stage) ?? progressions[0];
		ReadPlist(progression.plist.text);
		
		if(SMW_DataManager.instance.gameMode == SMW_GameMode.Adventure)
		{
			cLevel = SMW_DataManager.instance.level;
		}
		
		// Overrides are cumulative. With cLevel 3, levelIndex is 2, so levels 0 and 1 are replayed
		// here and ActivateLevel applies level 2.
		levelIndex = LevelIndex();
		for(int i = 0; i < levelIndex; i++)
		{
			ApplyLevelSpawns(i);
		}
		
		SoundManager.instance.PlayMusic(progression.bgm);
		ActivateLevel();
		PumpRegister();
	}
	
	/// <summary>
	/// cItem is the object that receives field tags. &lt;object&gt; starts a new spawner object,
	/// &lt;spawn&gt; appends a new override to the latest &lt;level&gt;, and &lt;heightRange&gt;
	/// sends fields to that object's Range until its closing tag. Every &lt;spawn&gt; must follow a
	/// &lt;level&gt;, and every field tag must sit inside an &lt;object&gt; or &lt;spawn&gt;.
	/// </summary>
	void ReadPlist(string inXml)
	{
		TinyXmlReader reader = new TinyXmlReader(inXml);
		SMW_SpawnerObject cObject = null;
		object cItem = null;
		
		while(reader.Read())
		{
			// Closing tags are skipped, except that </heightRange> sends later fields back to the
			// object that owns the range.
			if(!reader.isOpeningTag)
			{
				if(reader.tagName == "heightRange")
				{
					cItem = cObject;
				}
				continue;
			}
			
			switch(reader.tagName)
			{
			case "plist": break;
			case "object":
				cObject = new SMW_SpawnerObject();
				// Each object gets its own Range, which its heightRange fields fill in.
				cObject.heightRange = new Range();
				spawnObjects.Add(cObject);
				cItem = cObject;
				break;
			case "level": levelSpawns.Add(new List<SMW_SpawnerProgressionLevelSpawn>()); break;
			case "spawn":
				cItem = new SMW_SpawnerProgressionLevelSpawn();
				levelSpawns[levelSpawns.Count - 1].Add((SMW_SpawnerProgressionLevelSpawn)cItem);
				break;
			case "heightRange": cItem = cObject.heightRange; break;
			default: SetField(cItem, reader.tagName, reader.content); break;
			}
		}
	}
	
	/// <summary>
	/// Sets the public field named by the tag, so every field tag must name a public field of the
	/// item. A GameObject field takes the prefab of that name, or null if there is none. A Vector3
	/// field parses "x,y,z", such as "0,16,0". Any other type goes through Convert.ChangeType with
	/// the invariant culture, so "2.5" reads the same in every locale.
	/// </summary>
	void SetField(object inItem, string inName, string inValue)
	{
		FieldInfo field = inItem.GetType().GetField(inName);
		object value;
		
		if(field.FieldType == typeof(GameObject))
		{
			value = prefabs.Find(p => p.name == inValue);
		}
		else if(field.FieldType == typeof(Vector3))
		{
			string[] xyz = inValue.Split(',');
			value = new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
		}
		else
		{
			value = Convert.ChangeType(inValue, field.FieldType, CultureInfo.InvariantCulture);
		}
		
		field.SetValue(inItem, value);
	}
	
	/// <summary>
	/// Clamps cLevel to the number of levels, and also to levelCap when that is positive, then
	/// makes it 0-based. With 10 levels, a cap of 5 and cLevel 7, the result is min(7, 5) - 1 = 4.
	/// </summary>
	int LevelIndex()
	{
		int cLevelCount = progression.levels.Count;
		if(progression.levelCap > 0)
		{
			cLevelCount = Mathf.Min(cLevelCount, progression.levelCap);
		}
		
		return Mathf.Min(cLevel, cLevelCount) - 1;
	}
	
	// A count, max or delay of -1 leaves the object's setting as the levels before left it.
	void ApplyLevelSpawns(int inIndex)
	{
		// Levels past the plist's last <level> have no overrides, so objects keep their earlier
		// settings.
		if(inIndex >= levelSpawns.Count)
		{
			return;
		}
		
		foreach(SMW_SpawnerProgressionLevelSpawn levelSpawn in levelSpawns[inIndex])
		{
			// Every spawn name must match a spawner object defined in the plist.
			SMW_SpawnerObject cObject = spawnObjects.Find(o => o.name == levelSpawn.name);
			if(levelSpawn.count != -1) cObject.count = levelSpawn.count;
			if(levelSpawn.max != -1) cObject.max = levelSpawn.max;
			if(levelSpawn.spawnDelay != -1) cObject.spawnDelay = levelSpawn.spawnDelay;
		}
	}
	
	void ActivateLevel()
	{
		SMW_SpawnerProgressionLevel level = progression.levels[levelIndex];
		ApplyLevelSpawns(levelIndex);
		
		cBonusMode = level.bonusMode;
		cBossMode = false;
		SMW_Player.instance.humansBeforeGrow = level.growthRequired;
		
		// The clock starts only if none is running, so time left on a running clock carries into
		// this level instead of restarting.
		if((cBonusMode || SMW_DataManager.instance.gameMode == SMW_GameMode.TimeAttack) && bonusModeTimer <= 0)
		{
			bonusModeTimer = bonusModeTime;
		}
		
		foreach(SMW_SpawnerProgressionLevelProp prop in level.props)
		{
			RunProp(prop);
		}
		
		foreach(SMW_SpawnerObject cObject in spawnObjects)
		{
			// This is the level's opening burst: up to count spawns, stopping at max. With count
			// 3, max 6 and 5 alive, only one spawns.
			for(int i = 0; i < cObject.count && cObject.currentSpawnCount < cObject.max; i++)
			{
				Spawn(cObject, SpawnPosition(cObject), null);
			}
		}
		
		// The HUD is refreshed after the burst, so its counts include the new spawns.
		SMW_HUDManager.instance.SetCountMode();
		SMW_HUDManager.instance.UpdateHumanCount();
	}
	
	/// <summary>
	/// Prop names not listed below do nothing.
	/// </summary>
	void RunProp(SMW_SpawnerProgressionLevelProp inProp)
	{
		SMW_DataManager data = SMW_DataManager.instance;
		
		switch(inProp.name)
		{
		case "Boss":
			cBossMode = inProp.boolValue;
			if(cBossMode)
			{
				SMW_CutsceneControl.instance.StartBossIntro();
			}
			break;
		case "BGM": SoundManager.instance.PlayMusic(inProp.stringValue); break;
		case "Notification": SMW_HUDManager.instance.AddNotification(inProp.stringValue, inProp.boolValue); break;
		case "PowerUp":
			// name|description|instructions
			string[] texts = inProp.stringValue.Split('|');
			// The value must hold at least three '|'-separated parts.
			SMW_HUDManager.instance.ShowUpgradeMenuWithText(texts[0], texts[1], texts[2]);
			break;
		case "SpitFireball": data.spitFireball = inProp.boolValue; break;
		case "SpitFireballX3": data.spitFireballX3 = inProp.boolValue; break;
		case "SpitAcid": data.spitAcid = inProp.boolValue; break;
		case "SpitFire": data.spitFire = inProp.boolValue; break;
		case "SpitIce": data.spitIce = inProp.boolValue; break;
		case "EmpJump": data.empJump = inProp.boolValue; break;
		case "FreezeBeam": data.freezeBeamEarned = inProp.boolValue; break;
		case "EmpLevel": data.empLevel = inProp.intValue; break;
		case "IceSpikeLevel": data.iceSpikeLevel = inProp.intValue; break;
		}
	}
	
	// Off screen on either side of the worm, further with a wide spawn, unless the position is forced.
	Vector3 SpawnPosition(SMW_SpawnerObject inObject)
	{
		if(inObject.forceSpawnPosition)
		{
			return inObject.spawnPosition;
		}
		
		float cSide = UnityEngine.Random.value < 0.5f ? -1 : 1;
		// The distance is 320 to 640, or 320 to 1280 with wideSpawn. With posX 1000, side -1 and
		// distance 500, x is 500.
		float cDist = UnityEngine.Random.Range(320f, inObject.wideSpawn ? 1280f : 640f);
		
		return new Vector3(SMW_Player.instance.posX + cSide * cDist, inObject.heightRange.GetValue(), 0);
	}
	
	Transform Spawn(SMW_SpawnerObject inObject, Vector3 inPos, FigVar inCounter)
	{
		GameObject cSpawn = (GameObject)Instantiate(inObject.prefab, inPos, Quaternion.identity);
		cSpawn.transform.parent = critterGroup;
		
		inObject.totalSpawned++;
		inObject.currentSpawnCount++;
		// Every spawn resets the delay, including those from SpawnWithID, so PumpUpdate waits a
		// full spawnDelay after any spawn.
		inObject.timeSinceLastSpawn = 0;
		if(inCounter != null)
		{
			inCounter.Set(inCounter.Int() + 1);
		}
		
		SpawnedEntry entry = new SpawnedEntry();
		entry.transform = cSpawn.transform;
		entry.spawnerObject = inObject;
		entry.counter = inCounter;
		spawned.Add(entry);
		
		return cSpawn.transform;
	}
	
	// inCounter counts the spawned objects while they live; a toss throws them at inTossDirection
	// degrees (or a random upward angle) with inTossAmount speed.
	public void SpawnWithID(string inID, int inCount, Vector3 inPos, FigVar inCounter, bool inAtDefaultY = false, float inTossAmount = 0, FigVar inTossDirection = null, float inYOffset = 0)
	{
		// inID must name a spawner object from the plist.
		SMW_SpawnerObject cObject = spawnObjects.Find(o => o.name == inID);
		
		for(int i = 0; i < inCount; i++)
		{
			Vector3 cPos = inPos + new Vector3(0, inYOffset, 0);
			if(inAtDefaultY)
			{
				// With inAtDefaultY the height comes from the object's range plus inYOffset;
				// otherwise it is inPos.y plus inYOffset.
				cPos.y = cObject.heightRange.GetValue() + inYOffset;
			}
			
			Transform cSpawn = Spawn(cObject, cPos, inCounter);
			SMW_ActorBase cActor = cSpawn.GetComponent<SMW_ActorBase>();
			
			if(inTossAmount > 0 && cActor != null)
			{
				// Without a direction var, the toss angle is random from 45 to 135 degrees.
				float cDirection = inTossDirection != null ? inTossDirection.Float() : UnityEngine.Random.Range(45f, 135f);
				cActor.Toss(false, cDirection, inTossAmount, 10f);
				cActor.tossAtInit = true;
			}
		}
	}
	
	/// <summary>
	/// cLevel always rises, but the level changes only when the clamped index moves. With 5 levels,
	/// going from cLevel 5 to 6 leaves the index at 4 and activates nothing.
	/// </summary>
	public void IncreaseProgressionLevel()
	{
		cLevel++;
		
		if(LevelIndex() != levelIndex)
		{
			levelIndex = LevelIndex();
			ActivateLevel();
		}
	}
	
	public override void PumpUpdate(float deltaTime)
	{
		// The loop runs backwards so RemoveAt never skips an entry. A destroyed transform compares
		// equal to null in Unity.
		for(int i = spawned.Count - 1; i >= 0; i--)
		{
			SpawnedEntry entry = spawned[i];
			if(entry.transform == null)
			{
				entry.spawnerObject.currentSpawnCount--;
				if(entry.counter != null)
				{
					entry.counter.Set(entry.counter.Int() - 1);
				}
				spawned.RemoveAt(i);
			}
		}
		
		foreach(SMW_SpawnerObject cObject in spawnObjects)
		{
			cObject.timeSinceLastSpawn += deltaTime;
			// Each object gets at most one spawn per pump. instantSpawn ignores the delay but
			// still respects max.
			if(cObject.currentSpawnCount < cObject.max && (cObject.instantSpawn || cObject.timeSinceLastSpawn >= cObject.spawnDelay))
			{
				Spawn(cObject, SpawnPosition(cObject), null);
			}
		}
		
		// The bonus clock, or the time attack clock, in whole seconds left
		if(bonusModeTimer > 0)
		{
			bonusModeTimer -= deltaTime;
			// The value is rounded up, so 59.97 shows as 60 and the HUD is not updated again until
			// the time falls to 59.
			if(lastSetBonusModeTimer != (int)Mathf.Ceil(bonusModeTimer))
			{
				lastSetBonusModeTimer = (int)Mathf.Ceil(bonusModeTimer);
				SMW_HUDManager.instance.UpdateBonusTime();
			}
			
			if(bonusModeTimer <= 0)
			{
				// When the clock runs out, time attack ends the run by removing all of the
				// player's health. Any other mode moves on a level.
				if(SMW_DataManager.instance.gameMode == SMW_GameMode.TimeAttack)
				{
					SMW_Player.instance.SubHealth(SMW_Player.instance.health);
				}
				else
				{
					IncreaseProgressionLevel();
				}
			}
		}
	}
}
