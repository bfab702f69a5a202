/*
 * Builds the gameplay scene entirely in code. Build first runs MainPrefabs.Build and the shared
 * SceneKit managers. It then creates the world, worm, camera, HUD and controls, menus, effects,
 * speech lines, spawner, egg and cutscene groups, and hands each new object to the fields of the
 * components that use it. The private helpers wrap SceneKit calls and fill in fixed settings such
 * as tween timings, debris ranges or event times. The static center anchor is set at the start of
 * Build, and Menu and the faders parent under it, so it has to be assigned before they run. The
 * worm, spawner, egg, ending and cutscene groups are all created inactive.
 */
using UnityEngine;
using WellFired;

// Scene SMW_Main: the shared managers, the world (ground, sky, skin), the worm and its camera, the HUD with
// controls and menus, effects, speech bubbles, the spawner with its progressions (its critters wait under it
// until the egg hatches) and the cutscene control with the egg and the intro sequences.
public static class MainScene
{
	/// <summary>
	/// Holds the shared managers' Center anchor. It stays null until Build assigns it, and Menu and
	/// both Fader calls parent their objects under it.
	/// </summary>
	static Transform center;

	/// <summary>
	/// Creates the object through SceneKit.Obj, then sets its active state. Objects built with
	/// active = false stay off until some script enables them.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = SceneKit.Obj(name, parent, x, y);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each menu is an inactive child of center at its origin. The component is added while the
	/// object is off, so Unity holds back the menu's Awake until the menu is first enabled.
	/// </summary>
	static T Menu<T>(string name) where T : FigMenu
	{
		return Obj(name, center, 0, 0, false).AddComponent<T>();
	}

	/// <summary>
	/// Buttons always sit at x = 0 inside the menu, so menus built this way stack their buttons by
	/// y. The hot key defaults to an empty string, which means no key.
	/// </summary>
	static FigButton Button(FigMenu menu, string name, string gameID, float y, string text, string hotKey = "")
	{
		FigButton button = SceneKit.Button(name, menu.transform, gameID, menu, 0, y, text);
		button.unityHotKey = hotKey;
		return button;
	}

	/// <summary>
	/// Gives each button its own highlight row, so the result is a one-column list. The confirm
	/// menu instead builds one row holding two buttons side by side.
	/// </summary>
	static FigMenuHighlight[] Rows(params FigButton[] buttons)
	{
		FigMenuHighlight[] rows = new FigMenuHighlight[buttons.Length];
		for (int i = 0; i < buttons.Length; i++)
			rows[i] = SceneKit.Row(buttons[i]);
		return rows;
	}

	// A FigTween with each named event the scripts play on it, of the action its name says: a punch, a shake (the
	// egg's wiggle too), a fade in, else a bob.
	static void Tween(Component target, params string[] events)
	{
		// The target is cast to both types. Whichever type it is not comes out null, so a target
		// that is neither kind gets neither field set.
		FigTween tween = target.gameObject.AddComponent<FigTween>();
		tween.sprite = target as FigSprite;
		tween.label = target as FigSpriteLabel;
		foreach (string name in events)
		{
			FigTweenEvent e = new FigTweenEvent();
			e.name = name;
			FigTweenAction action = new FigTweenAction();
			// Every action lasts 0.3 unless its case overrides that. Only Fade does, setting 1.
			action.time = 0.3f;
			switch (name)
			{
				case "Punch":
					action.actionType = FigTweenActionType.Punch;
					action.punchScale = new Vector3(1.5f, 1.5f, 1);
					break;
				case "ShakeSprite":
				case "Wiggle":
					action.actionType = FigTweenActionType.Shake;
					action.shakeWidth = 4;
					break;
				case "Fade":
					action.actionType = FigTweenActionType.AlphaTo;
					action.overrideStartSettings = true;
					action.alphaTo = 1;
					action.time = 1;
					break;
				// Any name not listed above falls here. For example, "Bob" and "BobDying" on the
				// health background both become the same 4-unit bob.
				default:
					action.actionType = FigTweenActionType.Bob;
					action.bobHeight = 4;
					break;
			}
			e.actions.Add(action);
			tween.events.Add(e);
		}
	}

	/// <summary>
	/// Returns an inactive object with its own MeshRenderer. Each call builds a new
	/// Unlit/Transparent material, so the pain and slow-mo faders do not share one.
	/// </summary>
	static GameObject Fader(string name, Transform parent)
	{
		GameObject go = Obj(name, parent, 0, 0, false);
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
		return go;
	}

	/// <summary>
	/// The event becomes a child of the sequence. Its fire time and duration are measured on the
	/// same scale as the sequence length set in Sequence, and AffectedObject is the actor it acts
	/// on.
	/// </summary>
	static T Event<T>(USSequencer seq, string name, float time, float duration, GameObject affected) where T : USEventBase
	{
		T e = SceneKit.Add<T>(name, seq.transform);
		e.FireTime = time;
		e.Duration = duration;
		e.AffectedObject = affected;
		return e;
	}

	/// <summary>
	/// The sequence is a child named "Sequence" inside the cutscene group. Build then stores it on
	/// the cutscene control.
	/// </summary>
	static USSequencer Sequence(GameObject group, float duration)
	{
		USSequencer seq = SceneKit.Add<USSequencer>("Sequence", group.transform);
		seq.Duration = duration;
		return seq;
	}

	/// <summary>
	/// Every spoken line lasts 2.4. In the intro, for example, lines at 0.5 and 3 end at 2.9 and
	/// 5.4, before the Next event at 5.9.
	/// </summary>
	static SMW_CSSpeechBubble Line(USSequencer seq, float time, GameObject speaker, string text)
	{
		SMW_CSSpeechBubble line = Event<SMW_CSSpeechBubble>(seq, "Line", time, 2.4f, speaker);
		line.text = text;
		return line;
	}

	/// <summary>
	/// Takes the given colour at both ends of its range. vy and life are upper bounds and half of
	/// each is the lower bound, so vy 8 and life 30 give a speed of 4..8 and a life of 15..30.
	/// SnowFall's -1 gives -0.5..-1. Scale 2..5, sideways speed -4..4 and zero sway are the same
	/// for every type.
	/// </summary>
	static FigQuadDebrisType Debris(string name, Color color, float vy, float life)
	{
		FigQuadDebrisType t = new FigQuadDebrisType();
		t.name = name;
		t.startColor = new ColorRange();
		t.startColor.start = t.startColor.end = color;
		t.startScale = Range(2, 5);
		t.startVx = Range(-4, 4);
		t.startVy = Range(vy / 2, vy);
		t.maxLife = Range(life / 2, life);
		t.sinSwaySpeed = Range(0, 0);
		t.sinSwayWidth = Range(0, 0);
		return t;
	}

	static FloatRange Range(float start, float end)
	{
		FloatRange r = new FloatRange();
		r.start = start;
		r.end = end;
		return r;
	}

	/// <summary>
	/// Pairs an effect name with a prefab and a pool name. The sound defaults to empty.
	/// </summary>
	static SMW_FXManagerEntry FX(string name, GameObject prefab, string pool, string sound = "")
	{
		SMW_FXManagerEntry e = new SMW_FXManagerEntry();
		e.name = name;
		e.prefab = prefab.transform;
		e.poolName = pool;
		e.soundName = sound;
		return e;
	}

	/// <summary>
	/// The speaker strings used in Build, "Hick1" and "Hick2", are the same ones Critter gives the
	/// redneck actors as speechBubbleParentID.
	/// </summary>
	static SMW_SpeechBubbleManager.SpeechLine Speech(string speaker, string action, string text)
	{
		SMW_SpeechBubbleManager.SpeechLine line = new SMW_SpeechBubbleManager.SpeechLine();
		line.speakerID = speaker;
		line.action = action;
		line.text = text;
		return line;
	}

	public static void Build()
	{
		// Runs first because every later step reads prefabs and animation sets from MainPrefabs.
		MainPrefabs.Build();
		SceneKit.Shared s = SceneKit.Managers();
		// Must be assigned before the first Fader or Menu call below.
		center = s.Anchor("Center");

		// World: the ground line at y = 0 (the worm's sea level), the sky following the camera, the skin.
		GameObject ground = Obj("Ground");
		ground.tag = "Ground";
		// The box is 64 high and its centre is 32 below the object, which puts its top edge on the
		// y = 0 line.
		MainPrefabs.Box(ground, 100000, 64, 400, true).center = new Vector3(0, -32, 0);
		SMW_Sky sky = SceneKit.Add<SMW_Sky>("Sky", null, 1280, 160);
		sky.starsGroup = Obj("Stars", sky.transform, 0, 0, false);
		SMW_SkinManager skin = SceneKit.Add<SMW_SkinManager>("SkinManager");
		// The scene has a single skin, "Classic", with the green hill on. All four ground groups
		// (snow strip, green hill, cut trees, snow trees) are created active under the ground.
		SMW_SkinManager.SkinItem classic = new SMW_SkinManager.SkinItem();
		classic.name = "Classic";
		classic.useGreenHill = true;
		skin.skins.Add(classic);
		skin.groundSprites.Add(SceneKit.Sprite("GroundSprite", ground.transform));
		skin.skySprite = SceneKit.Sprite("SkySprite", sky.transform);
		skin.snowStripGroup = Obj("SnowStrip", ground.transform);
		skin.greenHillGroup = Obj("GreenHill", ground.transform);
		skin.cutTreeGroup = Obj("CutTrees", ground.transform);
		skin.snowTreeGroup = Obj("SnowTrees", ground.transform);

		// The worm: off until the egg hatches. Its mouth is a separate body that follows 100 in front of it.
		GameObject wormObj = Obj("Wojira", null, 1280, -30, false);
		wormObj.tag = "Player";
		SMW_Player worm = wormObj.AddComponent<SMW_Player>();
		worm.headSprite = MainPrefabs.Sprite(Obj("Head", wormObj.transform), MainPrefabs.Anims("Head", "Idle", "Open Mouth", "Shoot"), "Idle");
		// The head gets its own MeshRenderer with a new material built on the "Sprite" shader.
		worm.headSprite.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprite"));
		worm.tailSegmentPrefab = MainPrefabs.tailSegment.GetComponent<FigSprite>();
		worm.tailGemPrefab = MainPrefabs.tailGem;
		worm.empSpriteGroup = MainPrefabs.empRing.transform;
		// The chained assignments make acid and ice spit share one prefab, and fire and fireball
		// share another.
		worm.spitAcidPrefab = worm.spitIcePrefab = MainPrefabs.acidSpit;
		worm.spitFirePrefab = worm.spitFireballPrefab = MainPrefabs.fireSpit;
		worm.iceSpikePrefab = MainPrefabs.iceSpike;
		worm.mechaMissilePrefab = MainPrefabs.missile;
		worm.mechaHeadAnimSet = MainPrefabs.Anims("MechaHead", "Idle", "Open Mouth", "Shoot");
		worm.mechaBodyAnimSet = MainPrefabs.Anims("MechaBody", "Idle", "Open", "Close");
		worm.pileDriverFlameSprite = Obj("PileDriverFlame", wormObj.transform, 0, 0, false);
		worm.tunnelRenderer = SceneKit.Add<TimeTrailRenderer>("Tunnel", wormObj.transform);
		worm.freezeBeam = SceneKit.Add<SMW_Beam>("FreezeBeam", wormObj.transform, 0, 160);
		worm.freezeBeam.tag = "WojiraFreeze";
		worm.mechaBeam = SceneKit.Add<SMW_Beam>("MechaBeam", wormObj.transform, 0, 160);
		worm.mechaBeam.tag = "WojiraSpit2";
		// Both beams get the same 24 by 280 solid, placed 160 above the worm. They start inactive.
		foreach (SMW_Beam beam in new SMW_Beam[] { worm.freezeBeam, worm.mechaBeam })
		{
			MainPrefabs.Solid(beam.gameObject, 24, 280);
			beam.gameObject.SetActive(false);
		}
		wormObj.AddComponent<SMW_HeadDetect>().parentPlayer = worm;
		// The mouth lives under its own root, WojiraPool, rather than under the worm, so the
		// worm's transform does not carry it. Only the rigidbody follow moves it.
		GameObject wormPool = Obj("WojiraPool");
		GameObject mouth = Obj("WojiraMouth", wormPool.transform, 1280, -30);
		// Obj sets only x and y, so z is set here to start the mouth where its target is. The worm
		// is at (1280, -30, 0) and the target's local offset is (0, 0, 100), giving (1280, -30,
		// 100).
		mouth.transform.position = new Vector3(1280, -30, 100);
		mouth.tag = "WojiraMouth";
		MainPrefabs.Box(mouth, 36, 36, 300, true).center = new Vector3(0, 0, 62);
		worm.mouthRigidbody = mouth.AddComponent<Rigidbody>();
		// With gravity off, the RigidBodyFollow toward MouthTarget is the only thing here that
		// moves the mouth body.
		worm.mouthRigidbody.useGravity = false;
		worm.mouthRigidbodyFollow = mouth.AddComponent<RigidBodyFollow>();
		worm.mouthRigidbodyFollow.target = Obj("MouthTarget", wormObj.transform).transform;
		worm.mouthRigidbodyFollow.target.localPosition = new Vector3(0, 0, 100);

		// The camera follows a target; its child is the main camera.
		SMW_PlayerCamera cam = SceneKit.Add<SMW_PlayerCamera>("PlayerCamera", null, 1280, 0);
		GameObject camObj = Obj("Camera", cam.transform);
		camObj.tag = "MainCamera";
		cam.childCamera = camObj.AddComponent<Camera>();
		// Unity's orthographic size is half the view height, so the view is 320 units tall. That
		// is 160 above and 160 below the camera's y.
		cam.childCamera.orthographicSize = 160;
		cam.targetObj = wormObj.transform;

		// HUD: gameplay labels and health bar, the pause button, faders, and the controls in the platform
		// manager's keyboard object (D-pad right, A and B left).
		SMW_HUDManager hud = SceneKit.Add<SMW_HUDManager>("HUDManager");
		hud.cameraHUD = s.hudCamera;
		hud.player = wormObj;
		hud.playerPool = wormPool;
		hud.painFaderObject = Fader("PainFader", center);
		hud.slowMoFaderObject = Fader("SlowMoFader", center);
		// The human, machine and bounce tags all use the same offscreen tag prefab.
		hud.spriteTagHumanPrefab = hud.spriteTagMachinePrefab = hud.spriteTagBouncePrefab = MainPrefabs.offscreenTag.transform;
		hud.floatingTextPrefab = MainPrefabs.floatingText.GetComponent<SMW_FloatingText>();
		GameObject gameplay = Obj("GameplayHUD", center);
		hud.gameplayHUD = gameplay;
		hud.labelCurrentScore = SceneKit.Label("Score", gameplay.transform, "0", -560, 320);
		Tween(hud.labelCurrentScore, "Punch");
		hud.labelCurrentScoreAdd = SceneKit.Label("ScoreAdd", gameplay.transform, string.Empty, -560, 280);
		hud.spriteHumanCount = SceneKit.Sprite("HumanCount", gameplay.transform, 480, 320);
		Tween(hud.spriteHumanCount, "ShakeSprite");
		hud.labelHumanCount = SceneKit.Label("HumanCountLabel", gameplay.transform, string.Empty, 540, 320);
		hud.labelNotification = SceneKit.Label("Notification", gameplay.transform, string.Empty, 0, 200);
		Tween(hud.labelNotification, "Bob");
		hud.spriteHealthBG = SceneKit.Sprite("HealthBG", gameplay.transform, -400, 320);
		Tween(hud.spriteHealthBG, "Bob", "BobDying");
		// The bar is a child of the background, so it moves with the background's bob tweens.
		hud.spriteHealthBar = SceneKit.Sprite("HealthBar", hud.spriteHealthBG.transform);

		// Only the first platform object's keyboard object gets the on-screen controls. The pause
		// menu is later given this same object as its mobile control object.
		Transform controls = s.platform.platformObjects[0].keyboardObject.transform;
		Transform right = Obj("RightBottom", controls, 520, -260).transform, left = Obj("LeftBottom", controls, -520, -260).transform;
		FigDPAD dpad = SceneKit.Add<FigDPAD>("DPad", right);
		// The 160-square collider covers the four arrow sprites placed 48 from the centre.
		dpad.gameObject.AddComponent<BoxCollider>().size = new Vector3(160, 160, 10);
		dpad.useDeltaTiming = false;
		dpad.unityHotKey = string.Empty;
		dpad.offset = Obj("Offset", dpad.transform).transform;
		dpad.Sprite_Center = SceneKit.Sprite("Center", dpad.offset);
		dpad.Sprite_Up = SceneKit.Sprite("Up", dpad.offset, 0, 48);
		dpad.Sprite_Down = SceneKit.Sprite("Down", dpad.offset, 0, -48);
		dpad.Sprite_Left = SceneKit.Sprite("Left", dpad.offset, -48, 0);
		dpad.Sprite_Right = SceneKit.Sprite("Right", dpad.offset, 48, 0);
		SceneKit.Button("AButton", left, "A", null, 0, 0, "Gas", 120, 120).unityHotKey = "Fire1";
		// A uses the Fire1 hot key and B uses Fire2. The cutscene Skip button below also answers
		// Fire1.
		SceneKit.Button("BButton", left, "B", null, 140, 0, string.Empty, 120, 120).unityHotKey = "Fire2";

		// Menus
		SMW_MenuPause pause = Menu<SMW_MenuPause>("Pause");
		SMW_MenuConfirm confirm = Menu<SMW_MenuConfirm>("Confirm");
		SMW_Loading loading = Menu<SMW_Loading>("Loading");
		SMW_MenuRetry retry = Menu<SMW_MenuRetry>("Retry");
		SMW_MenuPowerUp powerUp = Menu<SMW_MenuPowerUp>("PowerUp");
		SMW_MenuEnd end = Menu<SMW_MenuEnd>("End");
		SMW_MenuSalesPage sales = Menu<SMW_MenuSalesPage>("SalesPage");
		SMW_MenuSalesPageFinish salesEnd = Menu<SMW_MenuSalesPageFinish>("SalesPageFinish");
		s.plugins.loadingScreen = loading.gameObject;
		hud.menuRetry = retry;
		hud.menuUpgrade = powerUp;
		hud.endScreen = end;
		hud.saleScreen = sales;
		// The pause button sits on the gameplay HUD. Both it and Resume use Escape as their hot
		// key, with the opposite game IDs.
		FigButton pauseButton = SceneKit.Button("PauseButton", gameplay.transform, "PauseAndShow", pause, 580, 240, "Pause");
		pauseButton.unityHotKey = "Escape";
		hud.pauseButtonLabel = pauseButton.label;

		pause.confirmScreen = confirm;
		pause.loadingScreen = loading;
		pause.mobileControlObject = controls.gameObject;
		pause.pauseMenu = pause.gameObject;
		pause.Fader = Obj("Fader", pause.transform);
		pause.highScoreText = SceneKit.Label("BestText", pause.transform, "Best", -100, 200);
		pause.highScore = SceneKit.Label("Best", pause.transform, "0", 100, 200);
		pause.LevelObject = Obj("Level", pause.transform);
		SceneKit.Label("LevelText", pause.LevelObject.transform, "Level", -100, 140);
		pause.currentLevel = SceneKit.Label("LevelNumber", pause.LevelObject.transform, "1", 100, 140);
		// Four one-button rows spaced 80 apart, from y 40 down to -200.
		pause.highlightButtons = Rows(Button(pause, "Resume", "UnpauseAndHide", 40, "Resume", "Escape"),
			Button(pause, "Leaderboard", "Option_Leaderboard", -40, "Leaderboard"), Button(pause, "Achievements", "Option_Achievements", -120, "Achievements"),
			Button(pause, "Exit", "Option_Exit", -200, "Exit"));

		confirm.confirmText = SceneKit.Label("Text", confirm.transform, string.Empty, 0, 100);
		confirm.pauseScreen = pause;
		confirm.loadingScreen = loading.gameObject;
		// A single highlight row holding Yes and No side by side.
		confirm.highlightButtons = new FigMenuHighlight[] { SceneKit.Row(SceneKit.Button("Yes", confirm.transform, "Option_Yes", confirm, -150, -50, "Yes"),
			SceneKit.Button("No", confirm.transform, "Option_No", confirm, 150, -50, "No")) };

		loading.blackBG = Obj("BlackBG", loading.transform);
		loading.mogaBG = Obj("MogaBG", loading.transform);
		loading.keyboardControls = Obj("KeyboardControls", loading.transform);
		loading.loadingLabel = SceneKit.Label("LoadingLabel", loading.transform, "Loading...").transform;

		retry.messageText = SceneKit.Label("Message", retry.transform, string.Empty, 0, 200);
		retry.score = SceneKit.Label("Score", retry.transform, "0", 0, 120);
		retry.loadingScreen = loading.gameObject;
		retry.saleScreen = sales;
		retry.highlightButtons = Rows(Button(retry, "Retry", "Option_Retry", 0, "Retry"), Button(retry, "Exit", "Option_Exit", -80, "Exit"));

		powerUp.labelName = SceneKit.Label("Name", powerUp.transform, string.Empty, 0, 200);
		powerUp.labelDescription = SceneKit.Label("Description", powerUp.transform, string.Empty, 0, 100);
		powerUp.labelInstructions = SceneKit.Label("Instructions", powerUp.transform, string.Empty, 0, 0);
		powerUp.bgButton = Button(powerUp, "Continue", "UnpauseAndHide", -200, "Continue");
		powerUp.buttonPressDelay = 1;
		powerUp.highlightButtons = Rows(powerUp.bgButton);

		end.endText1 = SceneKit.Label("Text1", end.transform, string.Empty, 0, 200);
		end.endText2 = SceneKit.Label("Text2", end.transform, string.Empty, 0, 120);
		end.endText3 = SceneKit.Label("Text3", end.transform, string.Empty, 0, 40);
		Tween(end.endText1, "Fade");
		Tween(end.endText2, "Fade");
		Tween(end.endText3, "Fade");
		end.bgButton = Button(end, "Exit", "Option_Exit", -200, "Exit");
		end.loadingScreen = loading.gameObject;
		// Chunk is the only spawned object and also the main and xmas2 object. Five are spawned
		// 0.5 apart, with a main delay of 2.
		SMW_CSDebrisSpawner chunks = SceneKit.Add<SMW_CSDebrisSpawner>("DebrisSpawner", end.transform);
		chunks.objList = new GameObject[] { MainPrefabs.chunk };
		chunks.mainObj = chunks.xmas2Obj = MainPrefabs.chunk;
		chunks.objSpawnCount = 5;
		chunks.objSpawnDelay = 0.5f;
		chunks.mainObjDelay = 2;
		end.debrisSpawner = chunks.gameObject;
		end.highlightButtons = Rows(end.bgButton);

		sales.titleText = SceneKit.Label("Title", sales.transform, string.Empty, 0, 300);
		sales.salesPageFinish = salesEnd;
		sales.buttonPressDelay = 1;
		// A three-page carousel, 1280 apart. The labels below attach to carouselButtons 0 to 2,
		// one per game ID given here.
		sales.sliderButton = SceneKit.Carousel("Pages", sales.transform, sales, 1280, "Option_Screen00", "Option_Screen01", "Option_Screen02");
		sales.page0Text = SceneKit.Label("Text", sales.sliderButton.carouselButtons[0].transform, string.Empty);
		sales.page1Text = SceneKit.Label("Text", sales.sliderButton.carouselButtons[1].transform, "Eat everything!");
		sales.page2Text = SceneKit.Label("Text", sales.sliderButton.carouselButtons[2].transform, "Get the full version");
		sales.page2bText = SceneKit.Label("TextB", sales.sliderButton.carouselButtons[2].transform, "Also available");
		// One object fills all three xmas2 background fields and another fills all three main
		// background fields. Both sit on the sales menu itself, not on the pages.
		sales.xmas2BG0 = sales.xmas2BG1 = sales.xmas2BG2 = Obj("Xmas2BG", sales.transform);
		sales.mainBG0 = sales.mainBG1 = sales.mainBG2 = Obj("MainBG", sales.transform);
		sales.highlightButtons = Rows(sales.sliderButton);
		salesEnd.titleText = SceneKit.Label("Title", salesEnd.transform, "Get the full version", 0, 300);
		salesEnd.loadingScreen = loading.gameObject;
		salesEnd.highlightButtons = Rows(Button(salesEnd, "Buy", "Option_Buy", 80, "Buy"), Button(salesEnd, "Exit", "Option_Exit", -80, "Exit"));

		// Effects: pooled sprites by name, quad debris by type, speech bubbles.
		SMW_FXManager fx = SceneKit.Add<SMW_FXManager>("FXManager");
		// All eight names share the explosion prefab and the "ExplosionFX" pool. Only "Explosion"
		// gets a sound.
		foreach (string name in new string[] { "Explosion", "Explosion2", "BloodExplode", "BloodSplat", "Freeze_16", "IceExplosion", "AcidExplode", "FireExplode" })
			fx.fxEntries.Add(FX(name, MainPrefabs.explosion, "ExplosionFX", name == "Explosion" ? "Vehicle - Explosion" : string.Empty));
		fx.fxEntries.Add(FX("Debris", MainPrefabs.debris, "Debris"));

		FigQuadDebrisManager quads = SceneKit.Add<FigQuadDebrisManager>("QuadDebrisManager");
		quads.quadMat = new Material(Shader.Find("Particles/Alpha Blended"));
		quads.debrisMaxQualityValueName = string.Empty;
		quads.testSystemName = string.Empty;
		quads.camTrans = camObj.transform;
		quads.tempTransform = Obj("Temp", quads.transform).transform;
		// Twelve types, each built by Debris. SnowFall is the only one with a downward speed, and
		// it has the longest life at 120.
		quads.debrisTypes = new FigQuadDebrisType[]
		{
			Debris("Grass", Color.green, 8, 30), Debris("Dirt", new Color(0.5f, 0.3f, 0.1f), 8, 30), Debris("Snow", Color.white, 8, 30),
			Debris("SnowFall", Color.white, -1, 120), Debris("Blood", Color.red, 8, 30), Debris("BloodWojira", Color.red, 10, 40),
			Debris("EMPCrystalExplode", Color.magenta, 8, 30), Debris("RocketTrail1", Color.gray, 1, 20), Debris("RocketTrail2", Color.yellow, 1, 20),
			Debris("TruckSmoke", Color.gray, 2, 40), Debris("Acid", Color.green, 6, 20), Debris("Fire", Color.yellow, 6, 20)
		};

		SMW_SpeechBubbleManager speech = SceneKit.Add<SMW_SpeechBubbleManager>("SpeechBubbleManager");
		speech.bubbleLabel = SceneKit.Label("Bubble", speech.transform, string.Empty);
		speech.bubbleLabel.gameObject.SetActive(false);
		// FriendEaten and TruckDestroyed each have one line per redneck ID.
		speech.lines.Add(Speech("Human", "Run", "Run for your lives!"));
		speech.lines.Add(Speech("Hick1", "FriendEaten", "It ate Cletus!"));
		speech.lines.Add(Speech("Hick2", "FriendEaten", "It ate Bubba!"));
		speech.lines.Add(Speech("Hick1", "TruckDestroyed", "My truck!"));
		speech.lines.Add(Speech("Hick2", "TruckDestroyed", "Not the truck!"));

		// The spawner, off until the egg hatches, with the rednecks and their truck among its critters.
		GameObject spawnerObj = Obj("Spawner", null, 0, 0, false);
		SMW_Spawner spawner = spawnerObj.AddComponent<SMW_Spawner>();
		spawner.progressions = MainData.Progressions();
		spawner.prefabs.AddRange(new GameObject[] { MainPrefabs.human, MainPrefabs.cow, MainPrefabs.tank, MainPrefabs.crystal, MainPrefabs.present, MainPrefabs.robot,
			MainPrefabs.nuke, MainPrefabs.bomber, MainPrefabs.parachuter, MainPrefabs.chopper, MainPrefabs.driller, MainPrefabs.rocketTank, MainPrefabs.launcher,
			MainPrefabs.mineLayer });
		// critterGroup must exist before the Critter calls below, which parent to it.
		spawner.critterGroup = Obj("Critters", spawnerObj.transform).transform;
		spawner.bulletGroup = PoolManager.Pools["Bullet"].group;
		// The rednecks stand at 1400 and 1450 and the truck at 1160. Their speaker IDs match the
		// speech lines above.
		Critter(MainPrefabs.human, "RedNeck1", "Hick1", spawner, 1400, 16).AddComponent<SMW_CSHick1SpeechTrigger>();
		Critter(MainPrefabs.human, "RedNeck2", "Hick2", spawner, 1450, 16).AddComponent<SMW_CSHick2SpeechTrigger>();
		Critter(MainPrefabs.tank, "Truck", "Tank", spawner, 1160, 12).AddComponent<SMW_CSTruckSpeechTrigger>();

		// The egg and the cutscene control: intro text, then the shooting, then the egg; the ending group.
		GameObject eggObj = Obj("Egg", null, 1280, 24, false);
		SMW_Egg egg = eggObj.AddComponent<SMW_Egg>();
		egg.sprite = MainPrefabs.Sprite(eggObj, MainPrefabs.Anims("Egg", "Idle", "Break1", "Break2", "Break3", "Explode"), "Idle", 48, 48);
		// Tween must run before the next line, because egg.tween is the FigTween it has just
		// added. "Wiggle" makes that tween a 4-unit shake.
		Tween(egg.sprite, "Wiggle");
		egg.tween = eggObj.GetComponent<FigTween>();
		egg.spawner = spawner;
		egg.player = worm;
		egg.debrisObject = MainPrefabs.eggPiece;
		egg.mechaEggAnimSet = MainPrefabs.Anims("MechaEgg", "Idle", "Break1", "Break2", "Break3", "Explode");
		pause.eggObj = eggObj;

		SMW_CutsceneControl cs = SceneKit.Add<SMW_CutsceneControl>("CutsceneControl");
		cs.egg = eggObj;
		// Goes under the shared managers' RightBottom anchor, not under the controls' RightBottom
		// object of the same name.
		cs.buttonSkip = SceneKit.Button("Skip", s.Anchor("RightBottom"), "Skip", cs, -100, 60, "Skip").gameObject;
		cs.buttonSkip.GetComponent<FigButton>().unityHotKey = "Fire1";
		cs.buttonSkip.SetActive(false);
		cs.warningObject = SceneKit.Label("Warning", center, "WARNING!").gameObject;
		cs.warningObject.SetActive(false);

		GameObject text = cs.csClassicIntroTextGroup = Obj("CS_IntroText", null, 1280, 0, false);
		// The cutscene rednecks stand at the same x as their gameplay critters. The cutscene truck
		// stands at 1120 instead of 1160.
		GameObject hickA = CSActor(text, "CS_RedNeck1", 1400);
		GameObject hickB = CSActor(text, "CS_RedNeck2", 1450);
		GameObject truck = CSActor(text, "CS_Truck", 1120);
		truck.AddComponent<SMW_CSTruckSmoke>().locatorSmoke = Obj("Smoke", truck.transform, -20, 10).transform;
		// A 6-long sequence. The camera holds on the first redneck for the whole length, zooming
		// from 2 to 1.5. The truck idle sound plays at 0.2, and Next fires at 5.9, just before the
		// end.
		USSequencer seq = cs.csClassicIntroTextSequence = Sequence(text, 6);
		SMW_CSSetCamera look = Event<SMW_CSSetCamera>(seq, "Camera", 0, 6, hickA);
		look.zoom = 2;
		look.zoomTo = 1.5f;
		Event<SMW_CSSoundFX>(seq, "Sound", 0.2f, 0, truck).fxName = "Truck - Idle";
		Line(seq, 0.5f, hickA, "Hey Cletus, look at that egg!");
		Line(seq, 3, hickB, "Let's shoot it, Bubba!");
		Event<MainCSNext>(seq, "Next", 5.9f, 0, cs.gameObject);

		GameObject shoot = cs.csClassicIntroShootGroup = Obj("CS_IntroShoot", null, 1280, 0, false);
		GameObject shooter = CSActor(shoot, "CS_Shooter", 1400);
		shooter.GetComponent<FigSprite>().cAnimName = "Shoot";
		shooter.AddComponent<SMW_CSShootSound>().sprite = shooter.GetComponent<FigSprite>();
		GameObject csEgg = CSActor(shoot, "CS_Egg", 1280);
		// A 4-long sequence. The camera stays on the cutscene egg with smooth follow off, zooming
		// from 1.5 to 2. The shotgun sounds at 0.5, the line runs from 1 to 3.4, and Next fires at
		// 3.9.
		seq = cs.csClassicIntroShootSequence = Sequence(shoot, 4);
		look = Event<SMW_CSSetCamera>(seq, "Camera", 0, 4, csEgg);
		look.zoom = 1.5f;
		look.zoomTo = 2;
		look.smoothFollow = false;
		Event<SMW_CSSoundFX>(seq, "Sound", 0.5f, 0, shooter).fxName = "Shotgun";
		Line(seq, 1, shooter, "Die, egg!");
		Event<MainCSNext>(seq, "Next", 3.9f, 0, cs.gameObject);

		// The ending group holds an explosion spawner 100 above it. Its 3-long sequence gets no
		// events here.
		GameObject ending = cs.csClassicEndingGroup = Obj("CS_Ending", null, 1280, 0, false);
		SceneKit.Add<SMW_CSSpawn>("Explosions", ending.transform, 0, 100).prefabExplosion = MainPrefabs.explosion;
		cs.csClassicEndingSequence = Sequence(ending, 3);
	}

	/// <summary>
	/// Instantiates the prefab at (x, y, 0) under the spawner's critter group. The GetComponent
	/// call needs the prefab to carry an SMW_ActorBase.
	/// </summary>
	static GameObject Critter(GameObject prefab, string name, string speaker, SMW_Spawner spawner, float x, float y)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
		go.name = name;
		go.transform.parent = spawner.critterGroup;
		go.GetComponent<SMW_ActorBase>().speechBubbleParentID = speaker;
		return go;
	}

	/// <summary>
	/// Every cutscene actor stands at world y 16 with the walker animations on "Idle". The shooter
	/// is switched to "Shoot" afterwards.
	/// </summary>
	static GameObject CSActor(GameObject group, string name, float x)
	{
		GameObject go = Obj(name, group.transform);
		go.transform.position = new Vector3(x, 16, 0);
		go.AddComponent<SMW_CutsceneActor>();
		MainPrefabs.Sprite(go, MainPrefabs.walkerAnims, "Idle");
		return go;
	}
}
