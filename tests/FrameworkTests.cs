/*
 * Tests that build the game's Fig components as GameObjects, drive them frame by frame through
 * Engine.Step and Engine.RunFrames, and feed input through Input buttons and axes and TouchManager
 * touches. Each test builds its objects with the Add and Btn helpers, often inside Build so Awake
 * and OnEnable run after all fields are wired, then checks logs, transforms and states against
 * worked values. Pumped.log, Brain.log, FigGame.paused, Input and Engine are static and shared by
 * every test, so the assembly attribute runs tests one at a time and the constructor and Machine
 * clear the logs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Flicker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The Fig framework, part by part, and the classes beside it; objects are built from the game's own
// components and driven by frames, input buttons, axes and touches.
public class FrameworkTests : GameTestKit
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this clears the static pump log before every
	/// test.
	/// </summary>
	public FrameworkTests()
	{
		Pumped.log.Clear();
	}

	// ---- Components the tests drive ----

	public class Pumped : FigPumpObject
	{
		/// <summary>
		/// Static, so the pump order across all Pumped objects lands in one list that the Pump
		/// tests compare.
		/// </summary>
		public static List<string> log = new List<string>();
		/// <summary>
		/// priority goes to PumpRegister in Start; the tests expect lower numbers to pump first (5
		/// before 50 before 100). fixedCount counts PumpFixedUpdate calls.
		/// </summary>
		public int priority = 100, fixedCount;
		public bool fixedToo, dieOnPump;
		public float lastDelta;
		/// <summary>
		/// An object this one registers from inside its own first PumpUpdate, then forgets, so the
		/// late registration happens once.
		/// </summary>
		public FigPumpObject registers;
		/// <summary>
		/// Registration is in Start, so priority and fixedToo set right after AddComponent still
		/// count as long as they are set before the first Step.
		/// </summary>
		void Start()
		{
			PumpRegister(UpdateType.Update, priority);
			if (fixedToo)
				PumpRegister(UpdateType.FixedUpdate, priority);
		}
		public override void PumpUpdate(float deltaTime)
		{
			log.Add(name);
			lastDelta = deltaTime;
			// With dieOnPump the object asks to be destroyed after its first pump; the priority
			// test then expects it to compare equal to null.
			destroyMe = dieOnPump;
			registers?.PumpRegister();
			registers = null;
		}
		public override void PumpFixedUpdate(float deltaTime) { fixedCount++; }
	}

	public class LogMenu : FigMenu
	{
		public List<string> log = new List<string>();
		public Vector3 move;
		public bool moving;
		/// <summary>
		/// Presses and releases are logged with the button's ID, so tests can check both order and
		/// target.
		/// </summary>
		public override void ButtonPress(string inID, FigButton inButton) { log.Add("press " + inID); }
		public override void MenuButtonRelease(string inID, FigButton inButton) { log.Add("release " + inID); }
		/// <summary>
		/// Keeps only the last movement and whether it was active, for the DPad test to read after
		/// each frame.
		/// </summary>
		public override void InputMovement(Vector3 inMovement, bool inActivated) { move = inMovement; moving = inActivated; }
	}

	public class Brain : FigState
	{
		public static List<string> log = new List<string>();
		public int hunger;
		/// <summary>
		/// Names registered here are the ones the state entries refer to: "Hungry" enters while
		/// hunger &gt; 0, "No" never enters, "Full" exits at hunger &lt;= 0, and "Chew" lowers
		/// hunger by one per update.
		/// </summary>
		public override void RegisterStates()
		{
			RegisterEnterQuery("Hungry", v => hunger > 0);
			RegisterEnterQuery("No", v => false);
			RegisterExitQuery("Full", v => hunger <= 0);
			RegisterUpdateAction("Chew", v => hunger--);
			foreach (string s in new[] { "Eat", "Idle", "P", "A", "B", "Q", "X" })
			{
				// Entry names its actions "in" and "out" plus the state name, so these match them;
				// s is a new variable each pass of foreach, so each lambda logs its own name.
				RegisterEnterAction("in" + s, v => log.Add("in" + s));
				RegisterExitAction("out" + s, v => log.Add("out" + s));
			}
		}
		/// <summary>
		/// Logs whether actions were already registered when Init runs; the tests expect "init
		/// True", so RegisterStates has run by then.
		/// </summary>
		public override void Init() { log.Add("init " + (registeredActions != null)); }
	}

	public class Critter : FigNodeStateMachineActor
	{
		public bool hungry;
		public List<string> log = new List<string>();
		/// <summary>
		/// IsHungry and Always serve as condition queries and Eat, Burp, Tick and Leave as run
		/// actions, all called by name from the node graph.
		/// </summary>
		public bool IsHungry() { return hungry; }
		public bool Always() { return true; }
		/// <summary>
		/// With the var "Eat_Amount" set to 2 and the Eat node's varTag "Eat", the tests expect
		/// this to log "eat2".
		/// </summary>
		public void Eat() { log.Add("eat" + GetVar("Amount").Int()); }
		public void Burp() { log.Add("burp"); }
		public void Tick() { log.Add("tick"); }
		public void Leave() { log.Add("leave"); }
	}

	// ---- Building and driving ----

	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x and y end up relative to the parent even
		// though the parent setter keeps the world position.
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go.AddComponent<T>();
	}

	// Builds like a scene load: Awake and OnEnable run once everything is wired.
	static void Build(Action build) { Engine.BeginSceneBuild(); build(); Engine.EndSceneBuild(); }

	// HUD camera (1 unit a pixel once FigHUDCamera starts, screen centre at the origin) and the input manager.
	static FigInputManager InputRig()
	{
		Camera cam = Add<Camera>("HUDCamera");
		// The camera sits at z -100, in front of the buttons at z 0.
		cam.transform.position = new Vector3(0, 0, -100);
		cam.gameObject.AddComponent<FigHUDCamera>();
		return Add<FigInputManager>("FigInputManager");
	}

	static FigPlatformManager Platform()
	{
		FigPlatformManager p = Add<FigPlatformManager>("FigPlatformManager");
		// A single default platform object, with no IDs or objects filled in.
		p.platformObjects = new[] { new FigPlatformManager.FigPlatformObject() };
		return p;
	}

	static FigButton Btn(string name, Transform parent, string id, FigInputResponder to, float x, float y,
		FigButtonType type = FigButtonType.Button, float w = 200, float h = 60)
	{
		// The collider is the touch area: w by h, 10 deep, centred at x, y in the parent's space.
		BoxCollider box = Add<BoxCollider>(name, parent, x, y);
		box.size = new Vector3(w, h, 10);
		FigButton b = box.gameObject.AddComponent<FigButton>();
		b.gameID = id;
		b.targetResponder = to;
		b.buttonType = type;
		// The hotkey, value labels and carousel buttons are set to empty values explicitly rather
		// than left null.
		b.unityHotKey = string.Empty;
		b.valueLabels = new string[0];
		b.carouselButtons = new GameObject[0];
		// Every button gets its own sprite and label children, which the highlight and iCade tests
		// read.
		b.sprite = Add<FigSprite>("Sprite", b.transform);
		b.label = Add<FigSpriteLabel>("Label", b.transform);
		return b;
	}

	/// <summary>
	/// The order of rows in highlightButtons is the navigation order: MenuDown goes from the first
	/// row to the second.
	/// </summary>
	static FigMenuHighlight Row(FigButton b) { return new FigMenuHighlight { button = b }; }

	/// <summary>
	/// A frame before and after Show, so the menu is both started and shown before input arrives.
	/// </summary>
	static void Shown(FigMenu menu) { Engine.Step(); menu.Show(); Engine.Step(); }

	// A button press through the input stand-in; the wait lets a menu axis repeat again.
	static void Press(string button)
	{
		Input.SetButton(button, true);
		Engine.Step();
		Input.SetButton(button, false);
		Engine.RunFrames(10);
	}

	// A touch at a screen point (1280 x 720; the HUD origin is at 640, 360).
	static void Touch(float x, float y)
	{
		// Touch id 7 is held for one frame and lifted the next, giving a press and a release; for
		// example (640, 460) is HUD point (0, 100).
		TouchScript.TouchManager.Instance.BeginTouch(7, new Vector2(x, y));
		Engine.Step();
		TouchScript.TouchManager.Instance.EndTouch(7);
		Engine.Step();
	}

	/// <summary>
	/// Passes when the points are within 0.01 of each other.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + " got " + actual); }

	/// <summary>
	/// RGB are compared as a vector with the same tolerance, alpha to two decimal places.
	/// </summary>
	static void Near(Color e, Color a) { Near(new Vector3(e.r, e.g, e.b), new Vector3(a.r, a.g, a.b)); Assert.Equal(e.a, a.a, 2); }

	// ---- Pump ----

	[Fact]
	public void Pump_UpdatesAndFixedUpdatesInSlowMotion()
	{
		FigGame game = Add<FigGame>("FigGame");
		Add<Pumped>("Q").registers = Add<FigPumpObject>("Late");
		Pumped p = Add<Pumped>("P");
		p.fixedToo = true;
		game.slowMoMult = 0.5f;
		Engine.RunFrames(2);
		// Q and P both pump at priority 100 and the expected order follows creation order; Late,
		// registered from Q's first pump, is a plain FigPumpObject and adds nothing to the log.
		Assert.Equal(new[] { "Q", "P", "Q", "P" }, Pumped.log);
		// One fixed update per frame, even in slow motion, so two frames give two.
		Assert.Equal(2, p.fixedCount);
		// With slowMoMult 0.5 the pumped delta is expected to be 1/120 and speedPercent 0.25.
		Assert.Equal(1f / 120f, p.lastDelta, 4);
		Assert.Equal(0.25f, game.speedPercent, 3);
	}

	[Fact]
	public void Pump_PriorityPauseAlwaysPumpAndDestroyMe()
	{
		FigGame game = Add<FigGame>("FigGame");
		// Each local object registers at its own priority in Start.
		Pumped Make(string name, int priority) { Pumped p = Add<Pumped>(name); p.priority = priority; return p; }
		Make("Def", 100);
		Make("Lo", 50);
		Make("Hi", 5);
		Make("Always", 60).alwaysPump = true;
		Pumped dying = Make("Dying", 70);
		dying.dieOnPump = true;
		Pumped held = Make("Held", 80);
		held.paused = true;
		Pumped off = Make("Off", 90);
		Engine.Step();
		// Ascending priority: Hi 5, Lo 50, Always 60, Dying 70, Off 90, Def 100; Held at 80 is
		// left out while paused.
		Assert.Equal(new[] { "Hi", "Lo", "Always", "Dying", "Off", "Def" }, Pumped.log);
		Pumped.log.Clear();
		off.gameObject.SetActive(false);
		game.PauseGame();
		Engine.Step();
		// With the game paused only the alwaysPump object runs; Dying was destroyed after its
		// first pump.
		Assert.Equal(new[] { "Always" }, Pumped.log);
		Assert.True(dying == null);
		Pumped.log.Clear();
		game.UnpauseGame();
		held.paused = false;
		Engine.Step();
		// Held at 80 returns between Always and Def; Off stays out while inactive and Dying is
		// gone.
		Assert.Equal(new[] { "Hi", "Lo", "Always", "Held", "Def" }, Pumped.log);
	}

	// ---- Input ----

	[Fact]
	public void Input_TouchAndKeyboardReachTheMenusButtons()
	{
		LogMenu menu = null;
		FigButton play = null, quit = null, solo = null;
		Build(() =>
		{
			InputRig();
			menu = Add<LogMenu>("Menu");
			// Play sits 100 above the menu's centre, Quit 100 below; Solo has no parent and sits
			// at (400, 0).
			play = Btn("Play", menu.transform, "Play", menu, 0, 100);
			quit = Btn("Quit", menu.transform, "Quit", menu, 0, -100);
			solo = Btn("Solo", null, "Solo", menu, 400, 0);
			menu.highlightButtons = new[] { Row(play), Row(quit) };
		});
		Shown(menu);
		// Screen (640, 460) is HUD (0, 100), inside Play's 200 by 60 box.
		Touch(640, 460);
		Assert.Equal(new[] { "press Play", "release Play" }, menu.log);
		// IsBeingTouched2 takes screen points: Solo at HUD (400, 0) is screen (1040, 360).
		Assert.True(play.IsBeingTouched2(new Vector2(640, 460)) && solo.IsBeingTouched2(new Vector2(1040, 360)));
		Press("MenuDown");
		Assert.True(quit.highlighted && !play.highlighted);
		// The highlighted button is expected at 1.2 times its scale.
		Assert.Equal(1.2f, quit.transform.localScale.x, 3);
		// Accept presses and releases whichever row is highlighted, now Quit.
		Press("Accept");
		Assert.Equal(new[] { "press Play", "release Play", "press Quit", "release Quit" }, menu.log);
	}

	[Fact]
	public void Input_LayersPauseInputHotkeysAndAxisRepeat()
	{
		FigInputManager input = null;
		LogMenu menu = null, nav = null;
		FigButton[] rows = new FigButton[3];
		FigButton over = null;
		Build(() =>
		{
			input = InputRig();
			menu = Add<LogMenu>("Menu");
			// Under and Over overlap at the centre; Over is on the Dialog layer, Under on the Menu
			// layer.
			Btn("Under", menu.transform, "Under", menu, 0, 0).touchableInputLayer = FigInputLayer.Menu;
			over = Btn("Over", menu.transform, "Over", menu, 0, 0);
			over.touchableInputLayer = FigInputLayer.Dialog;
			Btn("Hot", menu.transform, "Hot", menu, 400, 300).unityHotKey = "Fire2";
			nav = Add<LogMenu>("Nav");
			for (int i = 0; i < 3; i++)
				rows[i] = Btn("Row" + i, nav.transform, "Row" + i, nav, -400, 200 - 100 * i);
			nav.highlightButtons = new[] { Row(rows[0]), Row(rows[1]), Row(rows[2]) };
		});
		Engine.Step();
		Touch(640, 360);
		// Only the Dialog-layer button gets the centre touch, not the Menu-layer one under it.
		Assert.Equal(new[] { "press Over", "release Over" }, menu.log);
		menu.log.Clear();
		// Moved below the menu layer while registered: disabling takes it off the layer it was on.
		over.touchableInputLayer = FigInputLayer.World;
		over.gameObject.SetActive(false);
		over.gameObject.SetActive(true);
		Touch(640, 360);
		Assert.Equal(new[] { "press Under", "release Under" }, menu.log);
		menu.log.Clear();
		input.pauseInput = true;
		Touch(640, 360);
		// Touches and the Fire2 hotkey are both expected to do nothing while pauseInput is set.
		Input.SetButton("Fire2", true);
		Engine.Step();
		Assert.Empty(menu.log);
		input.pauseInput = false;
		// Fire2 is still held for one frame after unpausing, then released, so the hotkey gives a
		// press and then a release.
		Engine.Step();
		Input.SetButton("Fire2", false);
		Engine.Step();
		Assert.Equal(new[] { "press Hot", "release Hot" }, menu.log);
		nav.Show();
		Engine.Step();
		// Holding Vertical at -1 moves the highlight one row at once; it stays for 5 more frames
		// and has moved again within 10, so the axis repeats after a delay.
		Input.SetAxis("Vertical", -1);
		Engine.Step();
		Assert.True(rows[1].highlighted);
		Engine.RunFrames(5);
		Assert.True(rows[1].highlighted);
		Engine.RunFrames(5);
		Assert.True(rows[2].highlighted);
	}

	[Fact]
	public void Input_SliderCarouselAndList()
	{
		LogMenu menu = null;
		FigButton slider = null, carousel = null, list = null;
		FigButton[] pages = new FigButton[3], items = new FigButton[3];
		Build(() =>
		{
			InputRig();
			menu = Add<LogMenu>("Menu");
			// A 300 by 40 slider starting at the middle, 0.5.
			slider = Btn("Volume", menu.transform, "Volume", menu, 0, 0, FigButtonType.Slider, 300, 40);
			slider.sliderKnob = Add<FigSprite>("Knob", slider.transform);
			slider.HUDCamera = GameObject.Find("HUDCamera").GetComponent<Camera>();
			slider.sliderPercent = 0.5f;
			carousel = Btn("Pages", menu.transform, string.Empty, menu, 0, 200, FigButtonType.Carousel, 100, 100);
			carousel.carouselDist = 100;
			list = Btn("List", menu.transform, string.Empty, menu, 300, -250, FigButtonType.List, 200, 100);
			list.carouselDist = 50;
			list.listButtonHeight = 50;
			for (int i = 0; i < 3; i++)
			{
				pages[i] = Btn("P" + i, carousel.transform, "P" + i, menu, 100 * i, 0, FigButtonType.Button, 100, 100);
				items[i] = Btn("R" + i, list.transform, "R" + i, menu, 0, 0, FigButtonType.Button, 200, 50);
				// Carousel pages and list items are not registered for touch at start.
				pages[i].touchableRegisterAtStart = items[i].touchableRegisterAtStart = false;
			}
			// P2 has no responder, yet it is still expected to take the highlight later.
			pages[2].targetResponder = null;
			carousel.carouselButtons = Array.ConvertAll(pages, p => p.gameObject);
			list.carouselButtons = Array.ConvertAll(items, p => p.gameObject);
			menu.highlightButtons = new[] { Row(slider), Row(carousel) };
		});
		Shown(menu);
		Press("MenuRight");
		// MenuRight adds 0.1; the knob sits at (0.6 - 0.5) * 300 = 30.
		Assert.Equal(0.6f, slider.sliderPercent, 3);
		Assert.Equal(30f, slider.sliderKnob.transform.localPosition.x, 2);
		Assert.Equal(new[] { "press Volume", "release Volume" }, menu.log);
		// HUD x 75 gives 0.5 + 75 / 300 = 0.75 and the knob at 75.
		Touch(640 + 75, 360);
		Assert.Equal(0.75f, slider.sliderPercent, 3);
		Assert.Equal(75f, slider.sliderKnob.transform.localPosition.x, 2);
		slider.transform.localScale = new Vector3(2, 2, 1);
		// At scale 2 the slider spans 600, so HUD x -150 gives 0.5 - 150 / 600 = 0.25.
		Touch(640 - 150, 360);
		Assert.Equal(0.25f, slider.sliderPercent, 3);
		menu.log.Clear();
		// MenuDown moves to the carousel row and MenuRight to its next page; after 60 frames P1,
		// placed at 100, is expected near local x 0.
		Press("MenuDown");
		Press("MenuRight");
		Engine.RunFrames(60);
		Assert.InRange(pages[1].transform.localPosition.x, 0f, 1f);
		Press("Accept");
		Assert.Equal(new[] { "press P1", "release P1" }, menu.log);
		menu.log.Clear();
		Press("MenuRight");
		Engine.RunFrames(60);
		// P2 is now highlighted at 1.2 scale even without a responder.
		Assert.Equal(1.2f, pages[2].transform.localScale.x, 3);
		// List items of height 50 in a 100-high list stack from the top: 50 - 25 = 25, then -25,
		// then -75.
		Assert.Equal(new[] { 25f, -25f, -75f }, Array.ConvertAll(items, r => r.transform.localPosition.y));
		// Screen (940, 85) is HUD (300, -275), 25 below the list's centre, so it lands on R1; only
		// the release is expected.
		Touch(640 + 300, 360 - 275);
		Assert.Equal(new[] { "release R1" }, menu.log);
	}

	[Fact]
	public void Input_DPadFromKeysInFourAndTwoWayMode()
	{
		LogMenu player = null;
		FigDPAD pad = null;
		Build(() =>
		{
			Platform();
			InputRig();
			player = Add<LogMenu>("Player");
			// The pad sits under a separate Controls object at (-500, -250).
			pad = Add<FigDPAD>("DPad", new GameObject("Controls").transform, -500, -250);
			foreach (string d in new[] { "Center", "Up", "Down", "Left", "Right" })
				typeof(FigDPAD).GetField("Sprite_" + d).SetValue(pad, Add<FigSprite>(d, pad.transform));
			pad.offset = new GameObject("Offset").transform;
			pad.targetResponder = player;
		});
		pad.useDeltaTiming = false;
		Engine.Step();
		Input.SetAxis("Horizontal", 1);
		Engine.Step();
		Near(new Vector3(1, 0, 0), player.move);
		Assert.True(player.moving);
		// Right input sets the right sprite's animation to "Pressed".
		Assert.Equal("Pressed", pad.Sprite_Right.cAnimName);
		Input.SetAxis("Vertical", 1);
		Engine.RunFrames(3);
		// z is dropped so only x and y are compared.
		Near(new Vector3(1, 1, 0), new Vector3(player.move.x, player.move.y, 0));
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
		Engine.Step();
		Assert.False(player.moving);
		Assert.Equal(0f, pad.pressedX + pad.pressedY);
		// Releasing both axes is expected to clear the pressed values and put the offset back at
		// the origin.
		Near(Vector3.zero, pad.offset.localPosition);
		pad.twoDirectionMode = true;
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical", 1);
		Engine.RunFrames(3);
		Assert.Equal(1f, pad.pressedX);
		// In two-direction mode, with both axes held, only the horizontal one counts.
		Assert.Equal(0f, pad.pressedY);
	}

	[Fact]
	public void Input_OnlyButtonsMarkedHideOniCadeActivateHide()
	{
		LogMenu menu = null;
		FigButton hides = null, stays = null;
		Build(() =>
		{
			Platform();
			InputRig();
			menu = Add<LogMenu>("Menu");
			hides = Btn("Hides", menu.transform, "Hides", menu, 0, 100);
			hides.hideOniCadeActivate = true;
			stays = Btn("Stays", menu.transform, "Stays", menu, 0, -100);
			menu.highlightButtons = new[] { Row(hides), Row(stays) };
		});
		Shown(menu);
		Press("MenuDown");
		// A keyboard menu press marks iCade as active and hides only the marked button's sprite
		// and label.
		Assert.True(FigInputManager.iCadeActive);
		Assert.False(hides.sprite.gameObject.activeSelf || hides.label.gameObject.activeSelf);
		Assert.True(stays.sprite.gameObject.activeSelf && stays.label.gameObject.activeSelf);
		// Screen (10, 10) is HUD (-630, 350), away from both buttons; the touch alone is expected
		// to show the hidden parts again.
		Touch(10, 10);
		Assert.True(hides.sprite.gameObject.activeSelf && hides.label.gameObject.activeSelf);
	}

	// ---- Node state machine ----

	static FigNodeStateMachineNode Node(FigNodeStateMachineNodes defs, string name, string type, string run = "None", string varTag = "")
	{
		// nodeGUID is the node's name; an Action node gets one "Out" socket.
		FigNodeStateMachineNode n = new FigNodeStateMachineNode { name = name, nodeGUID = name, nodeType = type, runActionName = run, varTag = varTag };
		if (type == "Action")
			n.outputSockets.Add(new FigNodeOutSocket { name = "Out", socketGUID = name + ".Out" });
		defs.myNodes.Add(n);
		return n;
	}

	/// <summary>
	/// For a non-Action node each call adds a custom socket named by the node and its count
	/// ("Master.0", "Master.1") with a matching output socket; an Action node reuses "Out", and
	/// then null is returned.
	/// </summary>
	static FigNodeSMSocket Link(FigNodeStateMachineNode from, FigNodeStateMachineNode to, FigNodeSMSocketType type = FigNodeSMSocketType.Condition,
		string query = "None", bool not = false)
	{
		FigNodeSMSocket s = null;
		string guid = from.name + ".Out";
		if (from.nodeType != "Action")
		{
			guid = from.name + "." + from.customSockets.Count;
			s = new FigNodeSMSocket { name = guid, socketGUID = guid, smSocketGUID = guid, socketType = type, conditionQueryName = query, conditionNot = not };
			from.customSockets.Add(s);
			from.outputSockets.Add(new FigNodeOutSocket { name = guid, socketGUID = guid });
		}
		// The connection goes on the output socket found by GUID.
		from.outputSockets.Find(o => o.socketGUID == guid).connectedSockets.Add(new FigNodeSocketConnection { nodeGUID = to.nodeGUID });
		return s;
	}

	// Master -IsHungry-> Eat (action) -> Full; Full runs Burp on enter, Tick each frame, Leave on exit, and goes
	// back to Master when not hungry. Master's "Mecha" socket and the "Mecha" node are not injected.
	static FigNodeStateMachine CritterMachine(string start, out Critter critter)
	{
		GameObject go = new GameObject("Critter");
		critter = go.AddComponent<Critter>();
		critter.vars = new FigVarList();
		// The var name is the Eat node's varTag, "Eat", followed by "_Amount".
		critter.vars.vars.Add(new FigVar { name = "Eat_Amount", intValue = 2 });
		FigNodeStateMachineNodes defs = go.AddComponent<FigNodeStateMachineNodes>();
		FigNodeStateMachineNode master = Node(defs, "Master", "State"), full = Node(defs, "Full", "State");
		FigNodeStateMachineNode eat = Node(defs, "Eat", "Action", "Eat", "Eat");
		// Master.0 leads to Jump on "Always" but is tagged "Mecha"; Master.1 is the hungry path.
		Link(master, Node(defs, "Jump", "State"), FigNodeSMSocketType.Condition, "Always").injectIDs.Add("Mecha");
		Node(defs, "MechaOnly", "State").injectIDs.Add("Mecha");
		Link(master, eat, FigNodeSMSocketType.Condition, "IsHungry");
		Link(eat, full);
		// Full.0 to Full.2 are the enter, update and exit sockets; Full.3 is the not-hungry link
		// back to Master.
		Link(full, Node(defs, "Burp", "Action", "Burp"), FigNodeSMSocketType.Enter);
		Link(full, Node(defs, "Tick", "Action", "Tick"), FigNodeSMSocketType.Update);
		Link(full, Node(defs, "Leave", "Action", "Leave"), FigNodeSMSocketType.Exit);
		Link(full, master, FigNodeSMSocketType.Condition, "IsHungry", true);
		FigNodeStateMachine m = go.AddComponent<FigNodeStateMachine>();
		m.actor = critter;
		m.baseNodes = defs;
		m.startNode = start;
		// Only "Standard" injects are taken, so the "Mecha" socket and node stay out.
		m.injectsFromIDs.Add("Standard");
		return m;
	}

	[Fact]
	public void NodeStateMachine_ConditionRunsActionIntoNextState()
	{
		Critter critter;
		FigNodeStateMachine m = CritterMachine("Master", out critter);
		// An extra "Default" socket on Eat with no connections; the machine is still expected to
		// reach Full.
		m.baseNodes.myNodes.Find(n => n.name == "Eat").outputSockets.Add(new FigNodeOutSocket { name = "Default", socketGUID = "Eat.Default" });
		Engine.Step();
		Assert.Equal("Master", m.currentStateNode.name);
		critter.hungry = true;
		// In one frame the machine goes Master to Eat to Full, logging "eat2" first.
		Engine.Step();
		Assert.Equal("Full", m.currentStateNode.name);
		Assert.Equal("eat2", critter.log[0]);
	}

	[Fact]
	public void NodeStateMachine_InheritedActionRunsItsNextActionOnce()
	{
		Critter critter;
		FigNodeStateMachine m = CritterMachine("Master", out critter);
		FigNodeStateMachineNode gulp = Node(m.baseNodes, "Gulp", "Action", "Tick");
		// Gulp runs Tick and inherits from Leave, links on to Burp, and is reached from Master on
		// "Always".
		gulp.inheritsNode = "Leave";
		Link(gulp, m.baseNodes.myNodes.Find(n => n.name == "Burp"));
		Link(m.baseNodes.myNodes.Find(n => n.name == "Master"), gulp, FigNodeSMSocketType.Condition, "Always");
		Engine.Step();
		// The log has Gulp's own Tick, not Leave's, then Burp once.
		Assert.Equal(new[] { "tick", "burp" }, critter.log);
	}

	[Fact]
	public void NodeStateMachine_EnterUpdateExitSocketsNotConditionsInjectIDsAndPause()
	{
		Critter critter;
		FigNodeStateMachine m = CritterMachine("Full", out critter);
		critter.hungry = true;
		Engine.RunFrames(2);
		critter.hungry = false;
		Engine.RunFrames(2);
		// Full's enter logs burp, each frame logs tick, and leaving logs leave, over the four
		// frames.
		Assert.Equal(new[] { "burp", "tick", "tick", "tick", "leave" }, critter.log);
		Assert.Equal("Master", m.currentStateNode.name);
		// MechaOnly is left out of the machine's nodes.
		Assert.DoesNotContain(m.myNodes, n => n.name == "MechaOnly");
		// While FigGame.paused is set the machine is expected to stay in Master even though
		// hungry.
		FigGame.paused = true;
		critter.hungry = true;
		Engine.Step();
		Assert.Equal("Master", m.currentStateNode.name);
	}

	// ---- List state machine ----

	static FigStateEntry Entry(string name, FigStateEnterType enter, FigStateExitType exit, string enterQuery = "", string exitQuery = "",
		params FigStateEntry[] subs)
	{
		// Action names are "in" or "out" plus the state name, matching Brain; no sub-states give
		// null.
		return new FigStateEntry { name = name, enterType = enter, exitType = exit, enterQueryName = enterQuery, exitQueryName = exitQuery,
			enterActionName = "in" + name, exitActionName = "out" + name, subStates = subs.Length > 0 ? subs : null };
	}

	static FigStateEntrySet Set(string name, params FigStateEntry[] states)
	{
		return new FigStateEntrySet { name = name, states = states, initClassesOnChange = new string[0] };
	}

	static FigStateMachine Machine<T>(out T brain, string initialSet, params FigStateEntrySet[] sets) where T : FigState
	{
		brain = Add<T>("Brain");
		// Brain.log is static, so it is cleared for each new machine, whatever T is.
		Brain.log.Clear();
		FigStateMachine m = brain.gameObject.AddComponent<FigStateMachine>();
		m.initialStateSetName = initialSet;
		m.stateSets = sets;
		m.stateVariables = new FigStateVariable[0];
		m.allowedInjectionIDs = new string[0];
		return m;
	}

	[Fact]
	public void StateMachine_QueryEnterUpdateExitAndSwitchAtExit()
	{
		// Eat enters on "Hungry", exits on "Full", and has sub-state A, which enters at once.
		FigStateEntry eat = Entry("Eat", FigStateEnterType.QUERY, FigStateExitType.QUERY, "Hungry", "Full",
			Entry("A", FigStateEnterType.ALWAYS, FigStateExitType.NEVER));
		eat.updateActionName = "Chew";
		eat.setStateAtExit = "Idle";
		Brain brain;
		FigStateMachine m = Machine(out brain, string.Empty, Set("Main", eat, Entry("Idle", FigStateEnterType.ALWAYS, FigStateExitType.NEVER)));
		List<string> states = new List<string>();
		Engine.Step();
		// With hunger 0 only Idle can enter.
		states.Add(m.GetCurrentState());
		brain.hunger = 2;
		for (int i = 0; i < 2; i++)
		{
			Engine.Step();
			states.Add(m.GetCurrentState());
		}
		Assert.Equal(new[] { "Idle", "Eat", "Idle" }, states);
		// hunger 2 is taken to 0 by Chew, and Full then exits Eat into Idle through
		// setStateAtExit.
		Assert.Equal(0, brain.hunger);
		// On entry the parent logs before A, and on exit outEat comes before outA.
		Assert.Equal(new[] { "init True", "inIdle", "outIdle", "inEat", "inA", "outEat", "outA", "inIdle" }, Brain.log);
	}

	[Fact]
	public void StateMachine_InjectedEntriesTakeTheirPlacesAndUnregisteredNamesAreSkipped()
	{
		FigStateEntry Inject(params FigStateEntry[] entries)
		{
			// An injectable template whose one set holds the given entries, each tagged
			// "Standard"; the INJECT entry points at it.
			FigStateMachine template = Add<FigStateMachine>("Template");
			template.injectable = true;
			foreach (FigStateEntry e in entries)
			{
				e.injectIDs = new[] { "Standard" };
				e.subStates = new FigStateEntry[0];
			}
			template.stateSets = new[] { Set("Inject", entries) };
			return new FigStateEntry { stateType = FigStateType.INJECT, injectMachine = template };
		}
		Brain brain;
		FigStateMachine m = Machine(out brain, string.Empty, Set("Main",
			Inject(Entry("P", FigStateEnterType.QUERY, FigStateExitType.NEVER, "No"), Entry("Q", FigStateEnterType.QUERY, FigStateExitType.NEVER, "No")),
			Entry("A", FigStateEnterType.ALWAYS, FigStateExitType.NEVER),
			Inject(Entry("X", FigStateEnterType.ALWAYS, FigStateExitType.NEVER))));
		// Set after Machine; the injected P and Q never enter ("No") and A comes before X in the
		// list, so A is expected.
		m.allowedInjectionIDs = new[] { "Standard" };
		FigState plain;
		// A plain FigState registers no names, yet B is still expected to be entered.
		FigStateMachine bare = Machine(out plain, string.Empty, Set("Main", Entry("B", FigStateEnterType.ALWAYS, FigStateExitType.NEVER)));
		Engine.Step();
		Assert.Equal("A", m.GetCurrentState());
		Assert.Equal("B", bare.GetCurrentState());
	}

	[Fact]
	public void StateMachine_NestedExitSetStateAtExitChangeSetAndInitClasses()
	{
		FigStateEntry a = Entry("A", FigStateEnterType.QUERY, FigStateExitType.QUERY, "No", "No");
		FigStateEntry b = Entry("B", FigStateEnterType.QUERY, FigStateExitType.DELAY, "No");
		b.delayTime = 0.05f;
		b.setStateAtExit = "Q";
		// P runs once and holds A, which never enters or exits by query, and B, which exits after
		// a 0.05 delay and then switches to Q.
		FigStateEntry p = Entry("P", FigStateEnterType.RUNONCE, FigStateExitType.QUERY, string.Empty, "No", a, b);
		FigStateEntrySet main = Set("Main", p, Entry("Q", FigStateEnterType.QUERY, FigStateExitType.QUERY, "No", "No"));
		main.initClassesOnChange = new[] { "Brain" };
		Brain brain;
		FigStateMachine m = Machine(out brain, "Main", main, Set("Other", Entry("X", FigStateEnterType.ALWAYS, FigStateExitType.NEVER)));
		Engine.Step();
		// Init is expected twice before inP.
		Assert.Equal(new[] { "init True", "init True", "inP" }, Brain.log);
		// SetSubState enters a sub-state regardless of its query; switching to B first exits A.
		m.SetSubState("A");
		m.SetSubState("B");
		Assert.Equal(new[] { "inA", "outA", "inB" }, Brain.log.GetRange(3, 3));
		Assert.False(a.isRed);
		Assert.Same(b, p.currentSubState);
		Engine.RunFrames(6);
		Assert.Equal("Q", m.GetCurrentState());
		// B exits before P here, then Q enters from setStateAtExit.
		Assert.Equal(new[] { "outB", "outP", "inQ" }, Brain.log.GetRange(6, 3));
		m.ChangeStateSet("Other");
		// Right after the set change there is no current state; the next step enters X, and Q is
		// never exited.
		Assert.Equal(string.Empty, m.GetCurrentState());
		Engine.Step();
		Assert.Equal("X", m.GetCurrentState());
		Assert.Equal("inX", Brain.log[Brain.log.Count - 1]);
		Assert.DoesNotContain("outQ", Brain.log);
	}

	// ---- Tweens ----

	static FigTween Tween(string name, float x, float y, params FigTweenAction[] actions)
	{
		FigTween t = Add<FigTween>(name, null, x, y);
		// The tween drives a sprite on its own object through a single event "Go".
		t.sprite = t.gameObject.AddComponent<FigSprite>();
		t.events.Add(new FigTweenEvent { name = "Go", actions = new List<FigTweenAction>(actions) });
		return t;
	}

	[Fact]
	public void Tween_PositionAndAlphaReachTheirTargets()
	{
		FigTween t = Tween("T", 0, 0,
			new FigTweenAction { actionType = FigTweenActionType.PositionTo, positionTo = new Vector3(10, 0, 0), time = 0.5f },
			new FigTweenAction { actionType = FigTweenActionType.AlphaTo, alphaTo = 0, time = 0.5f });
		t.PlayEvent("Go");
		Engine.RunFrames(15);
		// Halfway values after 15 frames of a 0.5 s tween fit 1/60 s frames and even progress.
		Near(new Vector3(5, 0, 0), t.transform.localPosition);
		Assert.Equal(0.5f, t.sprite.color.a, 2);
		Engine.RunFrames(30);
		Near(new Vector3(10, 0, 0), t.transform.localPosition);
		Assert.Equal(0f, t.sprite.color.a, 3);
		// A time of 0 snaps to the target; defaultEvent plays "Go" on its own in one step.
		FigTween snap = Tween("Snap", 0, 0, new FigTweenAction { actionType = FigTweenActionType.PositionTo, positionTo = new Vector3(4, 0, 0), time = 0 });
		snap.defaultEvent = "Go";
		Engine.Step();
		Near(new Vector3(4, 0, 0), snap.transform.localPosition);
	}

	[Fact]
	public void Tween_BobAmplitudePunchAroundStartScaleWaitQueueAndSpriteStartColour()
	{
		FigTween bob = Tween("Bob", 1, 1, new FigTweenAction { actionType = FigTweenActionType.Bob, bobHeight = 2, bobTimes = 1, time = 1 });
		FigTween punch = Tween("Punch", 0, 0, new FigTweenAction { actionType = FigTweenActionType.Punch, punchScale = new Vector3(1.5f, 0.5f, 9), time = 1 });
		// Punch runs around this start scale of 2.
		punch.transform.localScale = new Vector3(2, 2, 2);
		FigTween colour = Tween("Colour", 0, 0, new FigTweenAction { actionType = FigTweenActionType.ColorTo, colorTo = Color.red, time = 1 });
		colour.sprite.color = Color.green;
		colour.label = colour.gameObject.AddComponent<FigSpriteLabel>();
		colour.label.color = Color.blue;
		// The second move waits for the first; the colour change after it is expected to wait as
		// well.
		FigTween queue = Tween("Queue", 0, 0,
			new FigTweenAction { actionType = FigTweenActionType.PositionTo, positionTo = new Vector3(10, 0, 0), time = 0.2f },
			new FigTweenAction { actionType = FigTweenActionType.PositionTo, positionTo = new Vector3(10, 5, 0), time = 0.2f, waitForPrevious = true },
			new FigTweenAction { actionType = FigTweenActionType.ColorTo, colorTo = Color.red, time = 0.1f });
		foreach (FigTween t in new[] { bob, punch, colour, queue })
			t.PlayEvent("Go");
		Engine.RunFrames(3);
		// After 3 frames the queue's colour has not started.
		Near(Color.white, queue.sprite.color);
		Engine.RunFrames(12);
		// A quarter of the way through one 1 s bob the object is at the peak, 2 above its start.
		Near(new Vector3(1, 3, 0), bob.transform.localPosition);
		Engine.RunFrames(15);
		// Half way, x is 0.5 above the start scale and y 0.5 below, while z stays at 2 despite 9.
		Near(new Vector3(2.5f, 1.5f, 2), punch.transform.localScale);
		// The colour starts from the sprite's green, not the label's blue: halfway to red is (0.5,
		// 0.5, 0).
		Near(new Color(0.5f, 0.5f, 0, 1), colour.sprite.color);
		Engine.RunFrames(60);
		Near(new Vector3(1, 1, 0), bob.transform.localPosition);
		Near(new Vector3(2, 2, 2), punch.transform.localScale);
		Near(Color.red, colour.sprite.color);
		Near(new Vector3(10, 5, 0), queue.transform.localPosition);
		Near(Color.red, queue.sprite.color);
	}

	// ---- Dialog cutscene ----

	static FigDialogBox Dialog(params string[] lines)
	{
		FigDialogBox d = Add<FigDialogBox>("DialogBox");
		d.text = Add<FigSpriteLabel>("Text", d.transform);
		// Lines wrap at 10 characters; 2 lines show at once; text types instantly.
		d.maxChars = 10;
		d.maxLines = 2;
		d.dialogCharTime = 0;
		d.scrollToNextLineTime = 0.05f;
		d.lineHeight = 10;
		d.scrollSpeed = 6000;
		// One dialog per string, all in the set "Intro".
		FigDialogBoxDialog[] dialogs = Array.ConvertAll(lines, s => new FigDialogBoxDialog { dialogString = s });
		d.dialogSets = new[] { new FigDialogBoxDialogSet { name = "Intro", dialogs = dialogs } };
		return d;
	}

	[Fact]
	public void Dialog_CutsceneTypesPagesAndPauses()
	{
		FigDialogBox dialog = null;
		FigCutscene cutscene = null;
		Build(() =>
		{
			InputRig();
			dialog = Dialog("Hi there", "Bye");
			FigButton next = Btn("Next", dialog.transform, "Dialog_Next", dialog, 0, -200);
			// Fire1 works the Next button, whose ID "Dialog_Next" is sent to the dialog.
			next.unityHotKey = "Fire1";
			cutscene = Add<FigCutscene>("Cutscene");
			cutscene.cutsceneSets = new[] { new FigCutsceneSet { name = "Intro Cutscene", actions = new[] {
				new FigCutsceneItem { eventType = FigCutsceneEventType.DIALOG, dialogSet = "Intro" },
				new FigCutsceneItem { eventType = FigCutsceneEventType.WAIT, waitTime = 0.1f } } } };
		});
		Engine.Step();
		dialog.Hide();
		cutscene.InitCutscene();
		// Starting the cutscene shows the hidden dialog again and pauses the game.
		Assert.True(dialog.gameObject.activeSelf && FigGame.paused);
		Engine.RunFrames(12);
		// A newline follows each shown line.
		Assert.Equal("Hi there\n", dialog.text.text);
		Press("Fire1");
		Assert.Equal("Bye\n", dialog.text.text);
		Assert.True(cutscene.activeCutscene);
		Press("Fire1");
		// After the last page and the 0.1 s wait the dialog is hidden, the game unpaused and the
		// cutscene over.
		Assert.False(dialog.gameObject.activeSelf || FigGame.paused || dialog.activeDialog);
		Assert.False(cutscene.activeCutscene);
	}

	[Fact]
	public void Dialog_WrapsScrollsAndStartsTheNextPageFromLineZero()
	{
		FigDialogBox dialog = Dialog("the quick brown fox jumps", "one\ntwo");
		Engine.Step();
		dialog.ChangeDialogSet("Intro");
		// Wrapping breaks after the space that ends 10 characters, giving 3 lines.
		Assert.Equal("the quick \nbrown fox \njumps", dialog.dialogString);
		Assert.Equal(3, dialog.cDialogLines);
		Engine.RunFrames(60);
		Assert.Equal(dialog.dialogString + "\n\n\n", dialog.text.text);
		// 3 lines against maxLines 2 scroll the text up one lineHeight, 10.
		Assert.Equal(10f, dialog.text.transform.localPosition.y, 3);
		dialog.ButtonRelease("Dialog_Next", null);
		// Next puts the scroll back to 0 for the new page.
		Assert.Equal(0f, dialog.text.transform.localPosition.y, 3);
		Engine.RunFrames(30);
		Assert.Equal("one\ntwo\n\n", dialog.text.text);
		Assert.Equal(0f, dialog.text.transform.localPosition.y, 3);
		dialog.ButtonRelease("Dialog_Next", null);
		Assert.False(dialog.activeDialog || dialog.gameObject.activeSelf);
		// 50 copies of "word " plus "end", 253 characters, must still wrap to a last line "end".
		dialog.dialogSets[0].dialogs[0].dialogString = string.Concat(Array.ConvertAll(new string[50], w => "word ")) + "end";
		dialog.ChangeDialogSet("Intro");
		Assert.EndsWith(" \nend", dialog.dialogString);
	}

	// ---- Key logger ----

	[Fact]
	public void KeyLogger_RecordsToItsFileAndPlaysBack()
	{
		string cwd = Environment.CurrentDirectory;
		// The logger's file is expected at dir/RecordedInput, so the working directory is moved
		// there and restored in finally.
		Environment.CurrentDirectory = dir;
		try
		{
			FigKeyLogger Logger(FigLogMode mode)
			{
				FigKeyLogger k = Add<FigKeyLogger>("KeyLogger");
				k.logMode = mode;
				// Each frame writes one line per watched key, then the signs of Horizontal and
				// Vertical.
				k.WatchedKeys = new[] { new FigLoggableKey { UnityHotkey = "Fire1" }, new FigLoggableKey { UnityHotkey = "Fire2" } };
				return k;
			}
			Logger(FigLogMode.RECORD);
			void Frame(bool fire1, bool fire2, float h, float v)
			{
				Input.SetButton("Fire1", fire1);
				Input.SetButton("Fire2", fire2);
				Input.SetAxis("Horizontal", h);
				Input.SetAxis("Vertical", v);
				Engine.Step();
			}
			Frame(true, false, 1, 0);
			Frame(true, true, -1, 1);
			Frame(false, false, 0, -1);
			Input.SetButton("StopLogging", true);
			Engine.Step();
			// Fire1 went KD on its first frame, KH while held and KO when up; "+", "0" and "-" are
			// the axis signs, and the StopLogging frame adds nothing.
			Assert.Equal(new[] { "KDFire1", "KOFire2", "+", "0", "KHFire1", "KDFire2", "-", "+", "KOFire1", "KOFire2", "0", "-" },
				File.ReadAllLines(Path.Combine(dir, "RecordedInput")));
			Engine.Reset();
			Logger(FigLogMode.PLAYBACK);
			List<string> seen = new List<string>();
			for (int i = 0; i < 4; i++)
			{
				Engine.Step();
				seen.Add(FigKeyLogger.GetButtonDown("Fire1") + " " + FigKeyLogger.GetButton("Fire1") + " " + FigKeyLogger.GetButtonDown("Fire2")
					+ " " + FigKeyLogger.GetAxis("Horizontal") + " " + FigKeyLogger.GetAxis("Vertical"));
			}
			// Playback gives each frame what was recorded, then false and 0 past the end.
			Assert.Equal(new[] { "True True False 1 0", "False True True -1 1", "False False False 0 -1", "False False False 0 0" }, seen);
			// A press in a frame without a fixed step is recorded at the next one; the file is complete when the
			// logger goes without StopLogging. A file cut off mid-frame plays what it holds.
			Engine.Reset();
			Logger(FigLogMode.RECORD);
			Time.timeScale = 0;
			Frame(true, false, 0, 0);
			Time.timeScale = 1;
			Frame(true, false, 0, 0);
			Engine.Reset();
			// The press from the frame with no fixed step is written as KDFire1 in the next frame.
			Assert.Equal(new[] { "KDFire1", "KOFire2", "0", "0" }, File.ReadAllLines(Path.Combine(dir, "RecordedInput")));
			File.WriteAllText(Path.Combine(dir, "RecordedInput"), "KDFire1\nK");
			Logger(FigLogMode.PLAYBACK);
			// The cut-off file must play two frames with no exception in the captured output.
			Assert.DoesNotContain("Exception", Capture(() => Engine.RunFrames(2)));
		}
		finally
		{
			Environment.CurrentDirectory = cwd;
		}
	}

	// ---- Quality ----

	static FigVar Var(string name, int value) { return new FigVar { name = name, intValue = value }; }

	[Fact]
	public void Quality_AutoSetUltraVarsAndDebugOnlyObjects()
	{
		FigQualityManager q = null;
		GameObject debugOnly = null, fx = null;
		Build(() =>
		{
			// debugMode false switches off the debug-only object.
			Add<FigGame>("FigGame").debugMode = false;
			q = Add<FigQualityManager>("FigQualityManager");
			q.defaultVars.Add(Var("DebrisMax", 100));
			q.defaultVars.Add(Var("Shadows", 1));
			q.ultraVars.Add(Var("DebrisMax", 300));
			debugOnly = Add<FigDeactivateWhenNotDebug>("DebugStats").gameObject;
			fx = Add<FigDeactivateUnderQuality>("Fx").gameObject;
			fx.GetComponent<FigDeactivateUnderQuality>().minQualityLevel = FigQualityLevel.Ultra;
		});
		Engine.Step();
		Assert.Equal(FigQualityLevel.Ultra, q.currentQuality);
		// Ultra values override defaults; Shadows, absent from the ultra list, keeps 1.
		Assert.Equal(300, q.GetVar("DebrisMax").Int());
		Assert.Equal(1, q.GetVar("Shadows").Int());
		Assert.False(debugOnly.activeSelf);
		Assert.True(fx.activeSelf);
	}

	[Fact]
	public void Quality_ReadsTheCurrentLevelsListThenLowerOnes()
	{
		FigQualityManager q = null;
		GameObject high = null, medium = null;
		Build(() =>
		{
			q = Add<FigQualityManager>("FigQualityManager");
			q.autoSetQuality = false;
			// Medium set by hand with auto-setting off.
			q.currentQuality = FigQualityLevel.Medium;
			q.defaultVars.AddRange(new[] { Var("A", 1), Var("B", 1), Var("C", 1) });
			q.lowVars.AddRange(new[] { Var("A", 2), Var("B", 2) });
			q.mediumVars.Add(Var("A", 3));
			q.highVars.Add(Var("B", 4));
			q.ultraVars.Add(Var("D", 5));
			high = Add<FigDeactivateUnderQuality>("High").gameObject;
			high.GetComponent<FigDeactivateUnderQuality>().minQualityLevel = FigQualityLevel.High;
			medium = Add<FigDeactivateUnderQuality>("Medium").gameObject;
			medium.GetComponent<FigDeactivateUnderQuality>().minQualityLevel = FigQualityLevel.Medium;
		});
		Engine.Step();
		// A comes from medium (3), B from low (2, not high's 4), and C from defaults (1).
		Assert.Equal(new[] { 3, 2, 1 }, new[] { q.GetVar("A").Int(), q.GetVar("B").Int(), q.GetVar("C").Int() });
		// D is only in the ultra list, which is above Medium.
		Assert.Null(q.GetVar("D"));
		Assert.False(high.activeSelf);
		Assert.True(medium.activeSelf);
	}

	// ---- Platform, HUD camera and alignment ----

	[Fact]
	public void Platform_KeyboardOrTouchControlsHudCameraAndAnchors()
	{
		FigPlatformManager keys = null, touch = null;
		FigPlatformManager.FigPlatformObject k = null, t = null;
		Camera cam = null;
		Transform anchors = null;
		Build(() =>
		{
			cam = Add<Camera>("HUDCamera");
			// Zoom 2 halves the HUD view: 720 / 2 / 2 = 180.
			cam.gameObject.AddComponent<FigHUDCamera>().zoom = 2;
			FigHUDAlign align = Add<FigHUDAlign>("HUD", cam.transform);
			align.myCam = cam;
			anchors = new GameObject("Anchors").transform;
			anchors.parent = align.transform;
			foreach (string a in new[] { "LeftBottom", "RightTop", "CenterTop" })
				new GameObject(a).transform.parent = anchors;
			FigPlatformManager.FigPlatformObject Controls()
			{
				return new FigPlatformManager.FigPlatformObject { objectID = "Controls", keyboardObject = new GameObject("Keyboard"),
					phoneObject = new GameObject("Phone"), tabletObject = new GameObject("Tablet") };
			}
			keys = Add<FigPlatformManager>("Keys");
			keys.platformObjects = new[] { k = Controls() };
			touch = Add<FigPlatformManager>("Touch");
			// Forced to no keyboard, this manager picks the tablet object.
			touch.debugForceNoKeyboard = true;
			touch.platformObjects = new[] { t = Controls() };
		});
		Engine.Step();
		Assert.True(keys.isKeyboard && keys.isTV);
		Assert.Same(k.keyboardObject, keys.cControls);
		// Unused platform objects are destroyed and compare equal to null.
		Assert.True(k.phoneObject == null && k.tabletObject == null);
		Assert.False(touch.isKeyboard);
		Assert.Same(t.tabletObject, touch.cControls);
		Assert.Same(k.keyboardObject, keys.GetObject("Controls"));
		Assert.Same(t.tabletObject, touch.GetObject("Controls"));
		Assert.True(t.phoneObject == null && t.keyboardObject == null && t.tabletObject != null);
		Assert.Equal(180f, cam.orthographicSize);
		// Anchors sit at half the 1280 by 720 screen divided by zoom 2: x 320 and y 180.
		Near(new Vector3(-320, -180, 0), anchors.FindChild("LeftBottom").localPosition);
		Near(new Vector3(320, 180, 0), anchors.FindChild("RightTop").localPosition);
		Near(new Vector3(0, 180, 0), anchors.FindChild("CenterTop").localPosition);
	}

	// ---- Encryptor, TinyXmlReader ----

	[Fact]
	public void Encryptor_RoundTripsAndRefusesEmpty()
	{
		string plain = "best=12345;level=3";
		string crypted = Encryptor.Encrypt(plain);
		Assert.NotEqual(plain, crypted);
		// Throws unless the output is valid Base64.
		Convert.FromBase64String(crypted);
		Assert.Equal(plain, Encryptor.Decrypt(crypted));
		Assert.Null(Encryptor.Encrypt(string.Empty));
		Assert.Null(Encryptor.Decrypt(null));
	}

	[Fact]
	public void TinyXmlReader_TagsContentClosingAndEndingTag()
	{
		TinyXmlReader r = new TinyXmlReader("<plist><object><name> Tank </name><speed>2.5</speed></object></plist>");
		List<string> seen = new List<string>();
		// Reads up to the closing object tag; content is trimmed, so " Tank " gives "Tank".
		while (r.Read("object"))
			seen.Add((r.isOpeningTag ? "<" : "</") + r.tagName + (r.isOpeningTag ? "=" + r.content : string.Empty));
		Assert.Equal(new[] { "<plist=", "<object=", "<name=Tank", "</name", "<speed=2.5", "</speed" }, seen);
		// The next Read reaches the closing plist tag; after that, and with an unclosed tag, Read
		// gives false.
		Assert.True(r.Read());
		Assert.Equal("plist", r.tagName);
		Assert.False(r.Read());
		Assert.False(r.Read());
		Assert.False(new TinyXmlReader("<a>text").Read());
	}

	// ---- JoystickTest ----

	[Fact]
	public void JoystickTest_ShowsNamedAndRawInputAndEscapeQuits()
	{
		Add<JoystickTest>("JoystickTest");
		// OnGUI runs only with CallOnGUI set; Capture collects each GUI.Label as a line.
		Engine.CallOnGUI = true;
		Input.SetButton("WindowsAButton", true);
		Input.SetButton("Button0", true);
		Input.SetAxis("Axis3", 0.5f);
		string shown = Capture(Engine.Step);
		Assert.Contains("GUI.Label: Windows Input Mappings for Unity v4.3.3", shown);
		Assert.Contains("GUI.Label: | A Button | ", shown);
		Assert.Contains("GUI.Label: | (Axis 3) | (Button0) |", shown);
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		// Escape is expected to ask the engine to quit.
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void JoystickTest_RawLineWithoutNamedBindings()
	{
		// On LinuxPlayer no named bindings are shown.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Add<JoystickTest>("JoystickTest");
		Engine.CallOnGUI = true;
		Input.SetButton("Button2", true);
		Input.SetAxis("Axis1", 0.15f);
		Input.SetAxis("Axis2", -0.6f);
		string shown = Capture(Engine.Step);
		Assert.Contains("GUI.Label: No axis/button bindings are currently availble for this platform.", shown);
		// The label starts with Axis 2 at -0.6, so Axis 1 at 0.15 is not shown.
		Assert.Contains("GUI.Label: | (Axis 2) | (Button2) |", shown);
	}

	// ---- ApplyShaderToCamera ----

	[Fact]
	public void ApplyShaderToCamera_RendersThroughItsMaterialWithPointFiltering()
	{
		ApplyShaderToCamera fx = Add<Camera>("Camera").gameObject.AddComponent<ApplyShaderToCamera>();
		fx.effectMat = new Material(Shader.Find("Pixelate"));
		Engine.Step();
		// The stub's Shader.isSupported is always true, so the effect stays enabled.
		Assert.True(fx.enabled);
		// OnRenderImage is private, so it is called through reflection.
		MethodInfo render = typeof(ApplyShaderToCamera).GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.NonPublic);
		RenderTexture source = new RenderTexture(320, 180, 24) { useMipMap = true };
		render.Invoke(fx, new object[] { source, new RenderTexture(320, 180, 24) });
		Assert.Equal(FilterMode.Point, source.filterMode);
		Assert.False(source.useMipMap);
		// Null textures must not throw, as Invoke would pass the exception on and fail the test.
		render.Invoke(fx, new object[] { null, null });
	}

	// ---- FigBobObject, and debris ----

	[Fact]
	public void BobObject_BobsAroundItsStart()
	{
		Add<FigGame>("FigGame");
		FigBobObject bob = Add<FigBobObject>("Bob", null, 5, 1);
		bob.bobSpeed = 30;
		bob.bobHeight = 2;
		Engine.RunFrames(3);
		// After 3 frames it is 2 above its start at y 1, and back after 3 more.
		Near(new Vector3(5, 3, 0), bob.transform.position);
		Engine.RunFrames(3);
		Near(new Vector3(5, 1, 0), bob.transform.position);
	}

	[Fact]
	public void QuadDebris_ReusedParticleResetsBounceAndScale()
	{
		Add<FigGame>("FigGame");
		FigQuadDebrisManager debris = Add<FigQuadDebrisManager>("Debris");
		debris.debrisMaxQualityValueName = string.Empty;
		// With room for one particle, each new one reuses the same slot.
		debris.quadDebrisMax = 1;
		debris.camTrans = debris.transform;
		debris.useTempTransform = true;
		debris.tempTransform = new GameObject("Temp").transform;
		FloatRange F(float v) { return new FloatRange { start = v, random = false }; }
		FigQuadDebrisType Type(string name, float scale, float life, float bounciness)
		{
			return new FigQuadDebrisType { name = name, startColor = new ColorRange { random = false }, startScale = F(scale), startVx = F(0),
				startVy = F(0), maxLife = F(life), sinSwaySpeed = F(0), sinSwayWidth = F(0), bounciness = bounciness, lifeAfterBounce = 2,
				gravityMax = -100 };
		}
		// Big has scale 3 and 0.8 s of life; Chunk has scale 1, long life, bounciness 0.5 and 2 s
		// after a bounce.
		debris.debrisTypes = new[] { Type("Big", 3, 0.8f, 0), Type("Chunk", 1, 1000, 0.5f) };
		debris.debrisTypes[0].startVx = F(1);
		Engine.Step();
		debris.AddQuadDebrisAtPosWithType(new Vector3(100, 1, 0), 1, "Big");
		Engine.RunFrames(3);
		Assert.Equal(0, debris.debrisCount);
		debris.AddQuadDebrisAtPosWithType(new Vector3(100, 1, 0), 1, "Chunk");
		Engine.Step();
		// The reused slot is expected at Chunk's scale 1 and no rotation, not Big's scale 3.
		Assert.Equal(1f, debris.tempTransform.localScale.x, 3);
		Assert.Equal(0f, debris.tempTransform.eulerAngles.z, 3);
		Engine.RunFrames(30);
		Assert.Equal(0, debris.debrisCount);
		// With no live particles every mesh vertex is at zero for two frames.
		for (int i = 0; i < 2; i++, Engine.Step())
			Assert.All(debris.GetComponent<MeshFilter>().mesh.vertices, v => Assert.Equal(Vector3.zero, v));
		debris.AddQuadDebrisAtPosWithType(new Vector3(100, 1, 0), 1, "Chunk");
		Engine.RunFrames(30);
		Assert.Equal(0, debris.debrisCount);
		// In test mode one Chunk particle is emitted on the next step.
		debris.testMode = true;
		debris.testTransform = debris.transform;
		debris.testSystemName = "Chunk";
		debris.testEmitCount = 1;
		Engine.Step();
		Assert.Equal(1, debris.debrisCount);
	}
}
