using System.Collections.Generic;
using UnityEngine;

// The spawner's progressions, as the menu picks them by name (Adventure's by name and stage; without a name, the
// first): levels (growth, bonus mode, props) and the plist of spawner objects with each level's changes to them
// (the shape SMW_Spawner reads). Stage 1 ends with the bomber's nuke, stage 2 with the giant robot.
public static class MainData
{
	const string Ground = "<heightRange><min>16</min></heightRange>";

	static string Obj(string name, int count, int max, float delay, string more = Ground)
	{
		return "<object><name>" + name + "</name><prefab>" + name + "</prefab><count>" + count + "</count><max>" + max
			+ "</max><spawnDelay>" + delay + "</spawnDelay>" + more + "</object>";
	}

	static string Spawn(string name, int count, int max)
	{
		return "<spawn><name>" + name + "</name><count>" + count + "</count><max>" + max + "</max></spawn>";
	}

	static SMW_SpawnerProgressionLevelProp Prop(string name, int intValue, bool boolValue, string stringValue = "")
	{
		SMW_SpawnerProgressionLevelProp prop = new SMW_SpawnerProgressionLevelProp();
		prop.name = name;
		prop.intValue = intValue;
		prop.boolValue = boolValue;
		prop.stringValue = stringValue;
		return prop;
	}

	static SMW_SpawnerProgressionLevel Level(int growth, params SMW_SpawnerProgressionLevelProp[] props)
	{
		SMW_SpawnerProgressionLevel level = new SMW_SpawnerProgressionLevel();
		level.growthRequired = growth;
		level.props.AddRange(props);
		return level;
	}

	static SMW_SpawnerProgression Progression(string name, string bgm, string plist, params SMW_SpawnerProgressionLevel[] levels)
	{
		SMW_SpawnerProgression p = new SMW_SpawnerProgression();
		p.name = name;
		p.bgm = bgm;
		p.plist = new TextAsset(plist);
		p.plist.name = name;
		p.levels.AddRange(levels);
		return p;
	}

	// Objects every progression knows; levels raise their counts. The robot stands at a fixed place. Parachuters and
	// the ending's nuke never spawn by themselves (count and max 0): the chopper and the bomber drop them by their ID.
	static readonly string objects = Obj("Human", 4, 6, 3) + Obj("Cow", 1, 2, 6) + Obj("Tank", 0, 0, 8)
		+ Obj("RocketTank", 0, 0, 8) + Obj("Launcher", 0, 0, 8) + Obj("MineLayer", 0, 0, 8) + Obj("Driller", 0, 0, 8)
		+ Obj("Chopper", 0, 0, 8, "<heightRange><min>120</min></heightRange>") + Obj("Parachuter", 0, 0, 0)
		+ Obj("EMPCrystal", 1, 1, 4, "<heightRange><useRandom>true</useRandom><min>20</min><max>40</max></heightRange>")
		+ Obj("PresentBomb", 0, 0, 8, "<heightRange><min>640</min></heightRange>")
		+ Obj("GiantRobot", 0, 0, 1, "<forceSpawnPosition>true</forceSpawnPosition><spawnPosition>1280,0,0</spawnPosition>")
		+ Obj("Nuke", 0, 0, 0, "<heightRange><min>640</min></heightRange>") + Obj("Bomber", 0, 0, 0, "<heightRange><min>480</min></heightRange>");

	static readonly SMW_SpawnerProgressionLevelProp spit = Prop("SpitAcid", 0, true);
	static readonly SMW_SpawnerProgressionLevelProp emp = Prop("EmpLevel", 1, false);
	static readonly SMW_SpawnerProgressionLevelProp empCard = Prop("PowerUp", 0, false,
		"EMP Blast|Eat purple crystals to charge your tail gems.|Press B to blast everything near you.");

	public static List<SMW_SpawnerProgression> Progressions()
	{
		return new List<SMW_SpawnerProgression>
		{
			Progression("Standard_Adventure_Stage2", "BGM - Level",
				"<plist>" + objects + "<level></level>"
				+ "<level>" + Spawn("Tank", 1, 1) + "</level>"
				+ "<level>" + Spawn("Human", 2, 3) + Spawn("Tank", 0, 0) + Spawn("PresentBomb", 0, 1) + Spawn("GiantRobot", 1, 1) + "</level></plist>",
				Level(2, spit),
				Level(2, emp, empCard, Prop("Notification", 0, true, "LEVEL 2")),
				Level(99, Prop("Boss", 0, true), Prop("Notification", 0, true, "BOSS!"))),
			Progression("Standard_Adventure_Stage1", "BGM - Level",
				"<plist>" + objects + "<level>" + Spawn("Chopper", 1, 1) + "</level>"
				+ "<level>" + Spawn("Tank", 1, 1) + Spawn("RocketTank", 1, 1) + Spawn("MineLayer", 1, 1) + "</level>"
				+ "<level>" + Spawn("Driller", 1, 1) + Spawn("Launcher", 1, 1) + Spawn("PresentBomb", 0, 1) + "</level>"
				+ "<level>" + Spawn("Bomber", 1, 1) + "</level></plist>",
				Level(2, spit),
				Level(2, emp, empCard, Prop("Notification", 0, true, "LEVEL 2")),
				Level(3, Prop("Notification", 0, true, "LEVEL 3")),
				Level(99)),
			Progression("Standard_TimeAttack", "BGM - Time Attack",
				"<plist>" + objects + "<level>" + Spawn("Tank", 1, 1) + "</level>"
				+ "<level>" + Spawn("Human", 6, 8) + Spawn("PresentBomb", 0, 1) + "</level></plist>",
				Level(3, spit, emp),
				Level(99)),
			Progression("Standard_Demo", "BGM - Level",
				"<plist>" + objects + "<level></level><level>" + Spawn("Tank", 1, 1) + "</level></plist>",
				Level(2, spit),
				Level(99, Prop("Notification", 0, true, "LEVEL 2")))
		};
	}
}
