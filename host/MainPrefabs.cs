using System.Collections.Generic;
using System.Globalization;
using Flicker;
using UnityEngine;
using WellFired;

// The prefabs of SMW_Main, built once as engine prefabs (assets outside the scene): the actors with their
// variables and node graphs, projectiles, effects and the giant robot.
//
// Collision layout (the stand-in physics has no layer matrix, so depth keeps apart what Unity's layers would):
// actors, pickups, bombs, weakpoints and enemy shots are triggers without a rigidbody, 400 deep; the worm's own
// shots and beams are solid colliders with a kinematic rigidbody, 20 deep at z = 0, so they meet triggers but not
// each other; the worm's mouth is a trigger with a rigidbody that follows the head, from z = 12 to 312, so it
// meets the triggers, a landed present's 32-deep fireball column and the robot's bouncy mines (solid like the
// worm's shots, but at z = 300, where they meet nothing else) but not the worm's own shots.
public static class MainPrefabs
{
	public static GameObject human, cow, tank, robot, crystal, present, nuke, bomber, bullet, acidSpit, fireSpit, iceSpike, missile;
	public static GameObject parachuter, chopper, driller, rocketTank, launcher, mineLayer;
	public static GameObject explosion, debris, eggPiece, floatingText, offscreenTag, tailSegment, tailGem, empRing, chunk;
	public static FigSpriteAnimationSet walkerAnims, fxAnims;
	static Transform root;

	public static void Build()
	{
		if (root != null)
			return;
		Engine.BeginPrefabBuild();
		try
		{
			root = new GameObject("Prefabs").transform;
			walkerAnims = Anims("Walker", "Idle", "Walk", "Flying", "Fall", "Shoot");
			fxAnims = Anims("FX", "Play");

			explosion = Obj("Explosion");
			FigSprite fx = Sprite(explosion, fxAnims, "Play");
			explosion.AddComponent<SMW_CSExplosion>().sprite = fx;
			debris = Mover("Debris", -0.5f);
			eggPiece = Mover("EggPiece", -0.5f);
			offscreenTag = Obj("OffscreenTag");
			Sprite(offscreenTag, null, string.Empty);
			floatingText = Obj("FloatingText");
			floatingText.AddComponent<SMW_FloatingText>().label = floatingText.AddComponent<FigSpriteLabel>();
			tailSegment = Obj("TailSegment");
			Sprite(tailSegment, Anims("Tail", "Open", "Close"), "Open");
			tailSegment.AddComponent<SMW_PlayerTailSegment>();
			tailGem = Obj("TailGem");
			tailGem.AddComponent<SMW_TailGem>();
			Sprite(tailGem, null, "Idle");
			empRing = Obj("EMPRing");
			empRing.AddComponent<SMW_PlayerEMPRing>().sprites = new FigSprite[] { Sprite(empRing, null, string.Empty) };
			chunk = Obj("EarthChunk");
			Sprite(chunk, null, string.Empty);
			SMW_CSEarthChunk earth = chunk.AddComponent<SMW_CSEarthChunk>();
			earth.angle = 100;
			earth.speed = 60;
			earth.spin = 90;

			acidSpit = Shot<SMW_Projectile_Spit>("AcidSpit", "WojiraSpit1").gameObject;
			SpitFX(acidSpit, "AcidExplode", "Acid");
			fireSpit = Shot<SMW_Projectile_Spit>("FireSpit", "WojiraSpit2").gameObject;
			SpitFX(fireSpit, "FireExplode", "Fire");
			iceSpike = Shot<SMW_Projectile_IceSpike>("IceSpike", "WojiraFreeze").gameObject;
			missile = Shot<SMW_Projectile_MechaMissile>("MechaMissile", "WojiraSpit2").gameObject;

			bullet = Obj("Bullet");
			Sprite(bullet, null, string.Empty);
			Box(bullet, 16, 16, 400, true);
			SMW_Projectile_Bullet shot = bullet.AddComponent<SMW_Projectile_Bullet>();
			shot.speed = 12;
			shot.damageAmount = 5;
			shot.fireSound = string.Empty;
			SMW_Projectile_Tank_Rocket rocket = EnemyShot<SMW_Projectile_Tank_Rocket>("TankRocket", 6);
			rocket.damageAmount = 10;
			rocket.fireSound = rocket.loopSound = rocket.explodeSound = string.Empty;
			SMW_Projectile_Homing_Rocket homing = EnemyShot<SMW_Projectile_Homing_Rocket>("HomingRocket", 4);
			homing.damageAmount = 10;
			homing.noHomeTime = 20;
			homing.fireSound = homing.loopSound = homing.explodeSound = string.Empty;
			SMW_Projectile_Mine mine = EnemyShot<SMW_Projectile_Mine>("Mine", 0);
			mine.gravity = -0.2f;
			mine.damageAmount = 10;
			mine.landSound = mine.landAnim = mine.explodeSound = string.Empty;

			crystal = Obj("EMPCrystal");
			Sprite(crystal, null, "Idle");
			Box(crystal, 32, 32, 400, true);
			crystal.AddComponent<SMW_EMPCrystal>();

			present = Obj("PresentBomb");
			Sprite(present, null, "Idle");
			Box(present, 32, 32, 400, true);
			SMW_Santa_PresentBomb bomb = present.AddComponent<SMW_Santa_PresentBomb>();
			bomb.gravity = -0.2f;
			bomb.lifeTime = 5;
			bomb.damageAmount = 10;
			bomb.fireball = Obj("Fireball");
			Sprite(bomb.fireball, null, "Idle");
			bomb.landSound = "Obj - Present Land";
			bomb.explodeSound = string.Empty;
			bomb.landAnim = string.Empty;

			// The ending: the bomber takes the camera and, after a while, drops the nuke (by its spawner ID) once; the
			// nuke falls, lands, explodes and starts the ending.
			nuke = Obj("Nuke");
			Sprite(nuke, Anims("Nuke", "Idle", "Fall"), "Idle", 24, 48);
			Box(nuke, 24, 48, 400, true);
			SMW_CSEndNuke endNuke = nuke.AddComponent<SMW_CSEndNuke>();
			endNuke.gravity = -0.2f;
			endNuke.damageAmount = 20;
			endNuke.transitionDelay = 2;
			endNuke.landSound = endNuke.landAnim = string.Empty;
			endNuke.explodeSound = "Vehicle - Explosion";
			Graph g = new Graph("Bomber");
			FigNodeStateMachineNode fly = g.State("Fly"), drop = g.Switch("Drop?");
			g.Every(fly, g.Do("Walk_Action"));
			g.When(fly, "Timer_Query", drop);
			g.Unless(drop, "HasSpawned_Query", g.Do("Spawn_Action"));
			bomber = Actor<SMW_ActorBase>("Bomber", SMW_ActorBaseType.Vehicle, g, "Fly", 96, 32, F("WalkSpeed", 2), F("Time", 2),
				S("SpawnID", "Nuke"), I("SpawnCount", 1), B("SpawnAtDefaultY", false)).gameObject;
			bomber.AddComponent<SMW_CSEndBomber>();

			human = Critter("Human", SMW_ActorBaseType.Human, 16, 32);
			cow = Critter("Cow", SMW_ActorBaseType.Animal, 32, 24);
			parachuter = Critter("Parachuter", SMW_ActorBaseType.Human, 16, 32);
			parachuter.GetComponent<SMW_ActorBase>().isParachuter = true;
			tank = Tank("Tank", bullet, 12);
			rocketTank = Tank("RocketTank", rocket.gameObject, 60);
			launcher = Tank("Launcher", homing.gameObject, 90);
			mineLayer = MineLayer(mine.gameObject);
			driller = Driller();
			chopper = Chopper();
			robot = Robot();
		}
		finally
		{
			Engine.EndPrefabBuild();
		}
	}

	// ---- Building blocks ----

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float angle = 0)
	{
		GameObject go = SceneKit.Obj(name, parent != null ? parent : root, x, y);
		go.transform.localEulerAngles = new Vector3(0, 0, angle);
		return go;
	}

	public static FigSpriteAnimationSet Anims(string name, params string[] anims)
	{
		FigSpriteAnimationSet set = new FigSpriteAnimationSet();
		set.name = name;
		set.anims = new FigSpriteAnimationSet.Anim[anims.Length];
		for (int i = 0; i < anims.Length; i++)
		{
			set.anims[i] = new FigSpriteAnimationSet.Anim();
			set.anims[i].name = anims[i];
			set.anims[i].frames = 4;
			set.anims[i].fps = 16;
		}
		return set;
	}

	public static FigSprite Sprite(GameObject go, FigSpriteAnimationSet anims, string anim, float w = 32, float h = 32)
	{
		FigSprite sprite = go.AddComponent<FigSprite>();
		sprite.cAnimSet = anims;
		sprite.cAnimName = anim;
		sprite.size = new Vector2(w, h);
		return sprite;
	}

	public static BoxCollider Box(GameObject go, float w, float h, float d, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, d);
		box.isTrigger = trigger;
		return box;
	}

	// A solid, kinematic body: it meets triggers only.
	public static void Solid(GameObject go, float w, float h)
	{
		Box(go, w, h, 20, false);
		go.AddComponent<Rigidbody>().isKinematic = true;
	}

	static GameObject Mover(string name, float gravity)
	{
		GameObject go = Obj(name);
		Sprite(go, null, "Idle", 8, 8);
		go.AddComponent<SMW_WrapTransform>().gravity = gravity;
		return go;
	}

	static T Shot<T>(string name, string tag) where T : SMW_WrapTransform
	{
		GameObject go = Obj(name);
		go.tag = tag;
		Sprite(go, null, "Idle", 12, 12);
		Solid(go, 12, 12);
		return go.AddComponent<T>();
	}

	// An enemy shot: a trigger 400 deep without a rigidbody, so it meets the worm's mouth and shots but not the actors.
	static T EnemyShot<T>(string name, float speed) where T : SMW_WrapTransform
	{
		GameObject go = Obj(name);
		Sprite(go, null, string.Empty, 16, 16);
		Box(go, 16, 16, 400, true);
		T shot = go.AddComponent<T>();
		shot.speed = speed;
		return shot;
	}

	static void SpitFX(GameObject go, string fx, string debrisType)
	{
		SMW_Projectile_Spit spit = go.GetComponent<SMW_Projectile_Spit>();
		spit.spitExplodeFXID = fx;
		spit.quadDebrisTrailType = debrisType;
		spit.quadDebrisType = debrisType;
		spit.destroyOnContact = false;
	}

	static FigVar F(string name, float v) { FigVar var = new FigVar(); var.name = name; var.floatValue = v; return var; }
	static FigVar I(string name, int v) { FigVar var = new FigVar(); var.name = name; var.intValue = v; return var; }
	static FigVar B(string name, bool v) { FigVar var = new FigVar(); var.name = name; var.boolValue = v; return var; }
	static FigVar S(string name, string v) { FigVar var = new FigVar(); var.name = name; var.stringValue = v; return var; }
	static FigVar P(string name, GameObject v) { FigVar var = new FigVar(); var.name = name; var.prefabValue = v; return var; }

	// An actor as its prefab has it: trigger box, sprite, mover, node state machine on a shared graph and the
	// SMW_ActorBase (or subclass) with its variables.
	static T Actor<T>(string name, SMW_ActorBaseType type, Graph graph, string startNode, float w, float h, params FigVar[] vars) where T : SMW_ActorBase
	{
		GameObject go = Obj(name);
		if (type != SMW_ActorBaseType.Vehicle)
			go.layer = 16;
		Box(go, w, h, 400, true);
		FigSprite sprite = Sprite(go, walkerAnims, "Idle", w, h);
		SMW_WrapTransform wrap = go.AddComponent<SMW_WrapTransform>();
		wrap.animateWalk = true;
		FigNodeStateMachine machine = go.AddComponent<FigNodeStateMachine>();
		T actor = go.AddComponent<T>();
		machine.actor = actor;
		machine.baseNodes = graph.nodes;
		machine.startNode = startNode;
		actor.wrapTrans = wrap;
		actor.sprite = sprite;
		actor.machine = machine;
		actor.actorType = type;
		actor.speechBubbleParentID = name;
		actor.debrisID = name;
		actor.debrisCounts = new int[] { 2 };
		actor.vars = new FigVarList();
		actor.vars.vars.AddRange(vars);
		return actor;
	}

	// ---- Node graphs (FigNodeStateMachineNodes): states with condition/enter/update/exit sockets, action chains ----

	class Graph
	{
		public FigNodeStateMachineNodes nodes;
		int count;

		public Graph(string name)
		{
			nodes = Obj("Graph_" + name).AddComponent<FigNodeStateMachineNodes>();
		}

		FigNodeStateMachineNode Node(string type, string name, string action, string tag)
		{
			FigNodeStateMachineNode node = new FigNodeStateMachineNode();
			node.name = name;
			node.nodeType = type;
			node.nodeGUID = name + "#" + count++;
			node.runActionName = action;
			node.varTag = tag;
			node.parentComponent = nodes;
			nodes.myNodes.Add(node);
			return node;
		}

		public FigNodeStateMachineNode State(string name) { return Node("State", name, "None", string.Empty); }
		public FigNodeStateMachineNode Switch(string name) { return Node("Switch", name, "None", string.Empty); }
		public FigNodeStateMachineNode Do(string action, string tag = "") { return Node("Action", action, action, tag); }

		// Action nodes in a row, each one's Out leading to the next; the last may be a state.
		public FigNodeStateMachineNode Seq(params FigNodeStateMachineNode[] chain)
		{
			for (int i = 0; i < chain.Length - 1; i++)
				Out(chain[i], "Out", chain[i].nodeGUID + "/Out", chain[i + 1]);
			return chain[0];
		}

		static void Out(FigNodeStateMachineNode from, string name, string guid, FigNodeStateMachineNode to)
		{
			FigNodeOutSocket socket = new FigNodeOutSocket();
			socket.name = name;
			socket.socketGUID = guid;
			socket.ownerNodeGUID = from.nodeGUID;
			FigNodeSocketConnection conn = new FigNodeSocketConnection();
			conn.nodeGUID = to.nodeGUID;
			socket.connectedSockets.Add(conn);
			from.outputSockets.Add(socket);
		}

		void Socket(FigNodeStateMachineNode state, FigNodeSMSocketType type, string query, bool not, string tag, FigNodeStateMachineNode to)
		{
			FigNodeSMSocket socket = new FigNodeSMSocket();
			socket.name = query ?? type.ToString();
			socket.socketType = type;
			socket.conditionQueryName = query ?? "None";
			socket.conditionNot = not;
			socket.varTag = tag;
			socket.socketGUID = socket.smSocketGUID = state.nodeGUID + "/" + state.customSockets.Count;
			state.customSockets.Add(socket);
			Out(state, socket.name, socket.socketGUID, to);
		}

		public void When(FigNodeStateMachineNode state, string query, FigNodeStateMachineNode to, string tag = "") { Socket(state, FigNodeSMSocketType.Condition, query, false, tag, to); }
		public void Unless(FigNodeStateMachineNode state, string query, FigNodeStateMachineNode to) { Socket(state, FigNodeSMSocketType.Condition, query, true, string.Empty, to); }
		public void Enter(FigNodeStateMachineNode state, FigNodeStateMachineNode to) { Socket(state, FigNodeSMSocketType.Enter, null, false, string.Empty, to); }
		public void Every(FigNodeStateMachineNode state, FigNodeStateMachineNode to) { Socket(state, FigNodeSMSocketType.Update, null, false, string.Empty, to); }
		public void Exit(FigNodeStateMachineNode state, FigNodeStateMachineNode to) { Socket(state, FigNodeSMSocketType.Exit, null, false, string.Empty, to); }
	}

	// Humans patrol and run from the worm; animals walk. Bitten: eaten (score, health, a human point towards
	// growth); spat on: killed; landed on or EMPed: tossed, and killed where they fall. A parachuter floats down
	// and lands; its parachute spat on, it falls to its death.
	static GameObject Critter(string name, SMW_ActorBaseType type, float w, float h)
	{
		bool isHuman = type == SMW_ActorBaseType.Human;
		Graph g = new Graph(name);
		FigNodeStateMachineNode walk = g.State("Walk"), run = g.State("Run"), toss = g.State("Toss"), chute = g.State("Parachute"), fall = g.State("Fall");
		FigNodeStateMachineNode blood = g.Seq(g.Do("BloodParticles_Action"), g.Do("DestroySelf_Action"));
		FigNodeStateMachineNode eat = isHuman
			? g.Seq(g.Do("AddScorePoints_Action"), g.Do("AddHumanPoint_Action"), g.Do("AddMultiplierPoint_Action"), g.Do("AddWormHealth_Action"), blood)
			: g.Seq(g.Do("AddScorePoints_Action"), g.Do("AddMultiplierPoint_Action"), g.Do("AddWormHealth_Action"), blood);
		FigNodeStateMachineNode kill = g.Seq(g.Do("AddScorePoints_Action"), blood);
		FigNodeStateMachineNode tossed = g.Seq(g.Do("TossFromPileDriver_Action"), toss);
		g.When(chute, "CollideSpit1_Query", fall);
		foreach (FigNodeStateMachineNode state in new FigNodeStateMachineNode[] { walk, run, toss, chute, fall })
		{
			g.When(state, "CollideMouth_Query", eat);
			g.When(state, "CollideSpit1_Query", kill);
			g.When(state, "CollideSpit2_Query", kill);
			if (state != toss)
				g.When(state, "TossFromPileDriver_Query", tossed);
		}
		g.When(toss, "HitGround_Query", kill);
		g.When(walk, "IsParachuter_Query", chute);
		g.Every(chute, g.Do("Parachute_Action"));
		g.When(chute, "HitGround_Query", g.Seq(g.Do("Land_Action"), walk));
		g.Every(fall, g.Do("Fall_Action"));
		g.When(fall, "HitGround_Query", kill);
		if (isHuman)
		{
			g.Every(walk, g.Do("Patrol_Action"));
			g.When(walk, "CloseToWorm_Query", run);
			g.Every(run, g.Do("RunFromWorm_Action"));
			g.Exit(run, g.Do("RunFromWorm_Exit_Action"));
			g.Unless(run, "CloseToWorm_Query", walk);
		}
		else
		{
			g.Enter(walk, g.Do("Walk_Enter_Action"));
			g.Every(walk, g.Do("Walk_Action"));
		}
		return Actor<SMW_ActorBase>(name, type, g, "Walk", w, h,
			F("PatrolIdleTime", 40), F("PatrolWalkTime", 60), F("PatrolWalkSpeed", 1), F("WalkSpeed", 1), B("RandomizeDirection", true),
			F("CloseToWormXDist", 160), F("CloseToWormYDist", 160), F("RunSpeed", 3), B("RunUseBubble", true),
			I("AddScorePoints", isHuman ? 100 : 50), B("AddScoreShowAsBonus", false), I("AddWormHealth", isHuman ? 10 : 20)).gameObject;
	}

	// Vehicles meet the worm alike: hit by its mouth from below, landed on or EMPed, they are tossed and explode where
	// they fall; bites (the worm bounces off), spit and beams take their hit points, and at none they explode.
	static void Reactions(Graph g, params FigNodeStateMachineNode[] states)
	{
		FigNodeStateMachineNode toss = g.State("Toss");
		FigNodeStateMachineNode blowUp = g.Seq(g.Do("VehicleParticles_Action"), g.Do("AddScorePoints_Action"), g.Do("DestroySelf_Action"));
		FigNodeStateMachineNode dead = g.Switch("Dead?");
		g.When(dead, "HPIsZero_Query", blowUp);
		FigNodeStateMachineNode damage = g.Seq(g.Do("SubHP_Action"), dead);
		FigNodeStateMachineNode bite = g.Seq(g.Do("WormBounce_Action"), damage);
		foreach (FigNodeStateMachineNode state in new List<FigNodeStateMachineNode>(states) { toss })
		{
			if (state != toss)
				g.When(state, "CollideToss_Query", g.Seq(g.Do("TossFromWorm_Enter_Action"), toss));
			g.When(state, "CollideMouth_Query", bite);
			g.When(state, "CollideSpit1_Query", damage);
			g.When(state, "CollideSpit2_Query", damage);
			if (state != toss)
				g.When(state, "TossFromPileDriver_Query", g.Seq(g.Do("TossFromPileDriver_Action"), toss));
		}
		g.When(toss, "HitGround_Query", blowUp);
	}

	// A vehicle actor with the variables of its reactions and patrol, and three hit points.
	static SMW_ActorBase Vehicle(string name, Graph g, string startNode, params FigVar[] vars)
	{
		SMW_ActorBase actor = Actor<SMW_ActorBase>(name, SMW_ActorBaseType.Vehicle, g, startNode, 48, 24, new List<FigVar>(vars)
		{
			F("PatrolIdleTime", 40), F("PatrolWalkTime", 60), F("PatrolWalkSpeed", 1), F("CloseToWormXDist", 320), F("CloseToWormYDist", 480),
			I("BounceAmount", 15), I("SubHP", 1), I("AddScorePoints", 250), B("AddScoreShowAsBonus", true)
		}.ToArray());
		actor.HP = 3;
		return actor;
	}

	// A tank patrols and, with the worm near the surface close by, shoots its shots (bullets or rockets) at it.
	static GameObject Tank(string name, GameObject shot, float shootTimer)
	{
		Graph g = new Graph(name);
		FigNodeStateMachineNode patrol = g.State("Patrol"), shoot = g.State("Shoot");
		Reactions(g, patrol, shoot);
		g.Every(patrol, g.Do("Patrol_Action"));
		g.When(patrol, "CloseToWorm_Query", shoot);
		g.Every(shoot, g.Do("ShootAtWorm_Action"));
		g.Exit(shoot, g.Do("ShootAtWorm_Exit_Action"));
		g.Unless(shoot, "CloseToWorm_Query", patrol);
		SMW_ActorBase actor = Vehicle(name, g, "Patrol", F("ShootTimer", shootTimer), P("ProjectilePrefab", shot), B("ShootUseBubble", false), F("ShootOffsetY", 12));
		actor.turret = Obj("Turret", actor.transform, 0, 12);
		Sprite(actor.turret, null, "Idle", 24, 8);
		actor.turretFirePoint = Obj("FirePoint", actor.turret.transform, 20, 0).transform;
		return actor.gameObject;
	}

	// A mine layer patrols and, while the worm is near the surface close by, drops a mine every two seconds.
	static GameObject MineLayer(GameObject mine)
	{
		Graph g = new Graph("MineLayer");
		FigNodeStateMachineNode patrol = g.State("Patrol"), lay = g.State("Lay");
		Reactions(g, patrol, lay);
		g.Every(patrol, g.Do("Patrol_Action"));
		g.When(patrol, "CloseToWorm_Query", g.Seq(g.Do("Instantiate_Action"), lay));
		g.Every(lay, g.Do("Patrol_Action"));
		g.When(lay, "Timer_Query", patrol);
		return Vehicle("MineLayer", g, "Patrol", F("Time", 2), I("InstantiateCount", 1), P("InstantiatePrefab", mine)).gameObject;
	}

	// A driller patrols and, with the worm near the surface close by, drills down into the ground and patrols there.
	static GameObject Driller()
	{
		Graph g = new Graph("Driller");
		FigNodeStateMachineNode patrol = g.State("Patrol"), drill = g.State("Drill"), under = g.State("Underground");
		Reactions(g, patrol, drill, under);
		g.Every(patrol, g.Do("Patrol_Action"));
		g.When(patrol, "CloseToWorm_Query", drill);
		g.When(drill, "DrillIntoGround_Query", g.Seq(g.Do("Driller_Action"), g.Do("Land_Action"), under));
		g.Every(under, g.Do("Patrol_Action"));
		SMW_ActorBase actor = Vehicle("Driller", g, "Patrol", F("DrillDepthY", 64));
		actor.wrapTrans.speed = 0.1f;
		return actor.gameObject;
	}

	// A helicopter flies over and drops parachuters (by their spawner ID) while fewer than two of them are about.
	static GameObject Chopper()
	{
		Graph g = new Graph("Chopper");
		FigNodeStateMachineNode fly = g.State("Fly");
		Reactions(g, fly);
		g.Every(fly, g.Do("Walk_Action"));
		g.Every(fly, g.Do("TimedSpawnDrop_Action"));
		return Vehicle("Chopper", g, "Fly", F("WalkSpeed", 1), S("SpawnID", "Parachuter"), F("SpawnTime", 120), I("SpawnMaxCount", 2),
			I("SpawnCurrentCount", 0), F("SpawnTimer", 0)).gameObject;
	}

	// ---- The giant robot ----

	// Stage n opens its weakpoints and repeats its attack clip (whose events spawn rocks, bombs, missiles or fire
	// the beams) until its weakpoints are gone; after stage 4 (the Santa head weakpoint) it dies and fires the head.
	static GameObject Robot()
	{
		Graph g = new Graph("GiantRobot");
		string[] clips = { "Intro", "Rocks", "Bombs", "Missiles", "Beam", "Death" };
		FigNodeStateMachineNode intro = g.State("Intro"), dead = g.State("Dead");
		FigNodeStateMachineNode[] stages = new FigNodeStateMachineNode[5];
		for (int i = 1; i <= 4; i++)
			stages[i] = g.State("Stage" + i);
		g.Enter(intro, g.Do("PlayAnimation_Action", "Intro"));
		FigNodeStateMachineNode from = intro;
		string fromClip = "Intro";
		for (int i = 1; i <= 4; i++)
		{
			g.When(from, i == 1 ? "AnimationFinished_Query" : "WeakPointCheck_Query",
				g.Seq(g.Do("Stage" + i + "Init_Action"), g.Do("WeakpointsOpen_Action"), g.Do("PlayAnimation_Action", clips[i]), stages[i]), fromClip);
			g.When(stages[i], "AnimationFinished_Query", g.Do("PlayAnimation_Action", clips[i]), clips[i]);
			from = stages[i];
			fromClip = string.Empty;
		}
		g.When(stages[4], "WeakPointCheck_Query", g.Seq(g.Do("DeadStart_Action"), g.Do("PlayAnimation_Action", "Death"), dead));
		g.Every(dead, g.Do("Dead_Action"));

		List<FigVar> vars = new List<FigVar>();
		foreach (string clip in clips)
			vars.Add(S(clip + "_AnimationName", clip));
		SMW_GiantRobot boss = Actor<SMW_GiantRobot>("GiantRobot", SMW_ActorBaseType.Vehicle, g, "Intro", 64, 64, vars.ToArray());
		GameObject go = boss.gameObject;
		boss.wrapTrans.animateWalk = false;
		boss.pauseOffscreen = false;

		GameObject parent = Obj("Parent", go.transform);
		Animation anim = parent.AddComponent<Animation>();
		parent.AddComponent<SMW_GiantRobot_AnimEvents>().robot = boss;
		// The clips ("name:seconds") and their events ("clip:seconds:cue"), sent as AnimEvent(cue).
		string[] events = { "Rocks:0.5:SpawnRocks", "Bombs:0.5:SpawnBombs", "Missiles:1:FireMissiles", "Beam:0.5:BeamOn",
			"Beam:2.5:BeamOff", "Death:1:FireHead" };
		foreach (string clip in new string[] { "Intro:5", "Rocks:3", "Bombs:3", "Missiles:3", "Beam:3", "Death:3" })
		{
			AnimationClip c = new AnimationClip();
			c.length = float.Parse(clip.Split(':')[1], CultureInfo.InvariantCulture);
			anim.AddClip(c, clip.Split(':')[0]);
			foreach (string e in events)
			{
				string[] p = e.Split(':');
				if (p[0] == clip.Split(':')[0])
					c.AddEvent(new AnimationEvent { time = float.Parse(p[1], CultureInfo.InvariantCulture), functionName = "AnimEvent", stringParameter = p[2] });
			}
		}

		boss.soundNode = Obj("SoundNode", go.transform, 0, 200).transform;
		// Weakpoints over its body where the worm leaping under it can bite them: a stage's are far apart, so its
		// attack comes before the worm can take them all, and the Santa head on top is far from stage 3's.
		boss.stage1WP01 = Weakpoint(go, "Leg", -320, 30);
		boss.stage1WP02 = Weakpoint(go, "Hip", 0, 90);
		boss.stage1WP03 = Weakpoint(go, "Chest", 320, 150);
		boss.stage2WP01 = Weakpoint(go, "Knee", 320, 40);
		boss.stage2WP02 = Weakpoint(go, "Belly", 0, 100);
		boss.stage2WP03 = Weakpoint(go, "Shoulder", -320, 160);
		boss.stage3WP01 = Weakpoint(go, "Arm", -360, 60);
		boss.stage3WP02 = Weakpoint(go, "Neck", 360, 130);
		boss.stage3WP03 = Weakpoint(go, "SantaHead", 0, 160);
		boss.beamEyeL = Beam(go, "BeamL", -150, 50, 2);
		boss.beamEyeR = Beam(go, "BeamR", 150, 50, 2);

		boss.missileSpawnLoc = Obj("MissileSpawn", go.transform, 0, 600).transform;
		boss.missileArray = new GameObject[] { Obj("M0", boss.missileSpawnLoc, -200, 0, -60), Obj("M1", boss.missileSpawnLoc, 0, 0, -90), Obj("M2", boss.missileSpawnLoc, 200, 0, -120) };
		boss.missile = Rocket("RobotMissile", 8);
		boss.rock = Rocket("Rock", 6);
		boss.rocksSpawn = Obj("RocksSpawn", go.transform, 0, 1000, -90).transform;
		boss.rockCount = 5;
		boss.rockSpawnDelay = 0.3f;
		boss.bouncyBomb = Obj("BouncyMine");
		Sprite(boss.bouncyBomb, null, "Idle", 16, 16);
		Solid(boss.bouncyBomb, 16, 16);
		boss.bouncyBomb.GetComponent<BoxCollider>().center = new Vector3(0, 0, 300);
		SMW_GiantRobot_BouncyMines mine = boss.bouncyBomb.AddComponent<SMW_GiantRobot_BouncyMines>();
		mine.speed = 6;
		mine.gravity = -0.3f;
		mine.bounciness = 0.7f;
		boss.bombSpawn = Obj("BombSpawn", go.transform, 0, 150, 120).transform;
		boss.bombCount = 3;
		boss.bombSpawnDelay = 0.5f;
		boss.santaHead = Obj("SantaHead");
		Sprite(boss.santaHead, null, "Idle", 64, 64);
		boss.santaHead.AddComponent<SMW_SantaHead>().speed = 20;
		boss.headSpawn = Obj("HeadSpawn", go.transform, 0, 250, 90).transform;
		return go;
	}

	static GameObject Weakpoint(GameObject robotObj, string name, float x, float y)
	{
		GameObject go = Obj(name, robotObj.transform, x, y);
		Box(go, 48, 48, 400, true);
		go.AddComponent<SMW_Weakpoints>().sprite = Sprite(go, null, "Idle", 48, 48);
		return go;
	}

	static GameObject Beam(GameObject robotObj, string name, float x, float y, int damage)
	{
		GameObject go = Obj(name, robotObj.transform, x, y);
		Box(go, 24, 100, 400, true);
		go.AddComponent<SMW_Beam>().damageAmount = damage;
		return go;
	}

	static GameObject Rocket(string name, float speed)
	{
		GameObject go = Obj(name);
		Sprite(go, null, "Idle", 16, 16);
		Box(go, 16, 16, 400, true);
		SMW_GiantRobot_RockMissiles rocket = go.AddComponent<SMW_GiantRobot_RockMissiles>();
		rocket.speed = speed;
		rocket.damageAmount = 5;
		return go;
	}
}
