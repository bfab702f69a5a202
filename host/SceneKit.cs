using UnityEngine;

// Small helpers that build scene objects in code, and the managers both scenes share.
public static class SceneKit
{
	// What Managers() built. Fields a scene may still change before Awake runs (scenes are built
	// between Engine.BeginSceneBuild and EndSceneBuild): e.g. platform.platformObjects[0].keyboardObject,
	// quality.defaultVars, plugins.loadingScreen / notificationMenu.
	public class Shared
	{
		public FigGame game;
		public FigInputManager input;
		public FigPlatformManager platform;
		public FigQualityManager quality;
		public Camera hudCamera;
		public Transform hud;
		public SoundManager sound;
		public FigSync sync;
		public SMW_DataManager data;
		public SMW_PluginManager plugins;

		// The FigHUDAlign anchor of that name: LeftBottom, LeftTop, RightBottom, RightTop, Center,
		// Center_NoScale, CenterBottom, CenterTop.
		public Transform Anchor(string inName)
		{
			return hud.FindChild("Anchors").FindChild(inName);
		}
	}

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
	{
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	public static FigSpriteLabel Label(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		FigSpriteLabel label = Add<FigSpriteLabel>(name, parent, x, y);
		label.text = text;
		return label;
	}

	public static FigSprite Sprite(string name, Transform parent, float x = 0, float y = 0)
	{
		return Add<FigSprite>(name, parent, x, y);
	}

	// The HUD camera of the scene being built (buttons' HUDCamera).
	public static Camera hudCamera;

	// A FigButton as the scene sets one up: a box collider of w x h for touches, a sprite child and,
	// when text is given, a label child (both hidden by FigButton while keys or a controller are
	// in use). Serialized strings and arrays start empty, as in Unity.
	public static FigButton Button(string name, Transform parent, string gameID, FigInputResponder responder,
		float x, float y, string text = null, float w = 200, float h = 60)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<BoxCollider>().size = new Vector3(w, h, 10);
		FigButton button = go.AddComponent<FigButton>();
		button.gameID = gameID;
		button.targetResponder = responder;
		button.buttonType = FigButtonType.Button;
		button.unityHotKey = string.Empty;
		button.valueLabels = new string[0];
		button.carouselButtons = new GameObject[0];
		button.HUDCamera = hudCamera;
		button.sprite = Sprite("Sprite", go.transform);
		if (text != null)
			button.label = Label("Label", go.transform, text);
		return button;
	}

	// A slider: knob sprite child moved along the collider's width by sliderPercent.
	public static FigButton Slider(string name, Transform parent, string gameID, FigInputResponder responder,
		float x, float y, string text)
	{
		FigButton button = Button(name, parent, gameID, responder, x, y, text, 300, 40);
		button.buttonType = FigButtonType.Slider;
		button.sliderKnob = Sprite("Knob", button.transform);
		return button;
	}

	// A carousel: pages are unregistered buttons set carouselDist apart; the carousel accepts for
	// the page in view.
	public static FigButton Carousel(string name, Transform parent, FigInputResponder responder,
		float dist, params string[] pageIDs)
	{
		FigButton carousel = Button(name, parent, string.Empty, responder, 0, 0, null, dist, 400);
		carousel.buttonType = FigButtonType.Carousel;
		carousel.carouselDist = dist;
		carousel.carouselButtons = new GameObject[pageIDs.Length];
		for (int i = 0; i < pageIDs.Length; i++)
		{
			FigButton page = Button("Page" + i, carousel.transform, pageIDs[i], responder, dist * i, 0, null, dist, 400);
			page.touchableRegisterAtStart = false;
			carousel.carouselButtons[i] = page.gameObject;
		}
		return carousel;
	}

	// A row of a menu's key navigation; a row of one button has no horizButtons, so MenuLeft and
	// MenuRight move its slider or carousel.
	public static FigMenuHighlight Row(params FigButton[] buttons)
	{
		FigMenuHighlight row = new FigMenuHighlight();
		row.button = buttons[0];
		row.horizButtons = buttons.Length > 1 ? buttons : new FigButton[0];
		return row;
	}

	// The managers of both scenes, created in this order so that Start runs in it: the data
	// manager loads (and applies volumes through SoundManager) before the plug-in manager and
	// before anything the scene adds after this call.
	public static Shared Managers()
	{
		Shared s = new Shared();
		s.game = Add<FigGame>("FigGame");
		s.game.debugMode = false;

		GameObject cam = Obj("HUDCamera");
		cam.transform.position = new Vector3(0, 0, -100);
		s.hudCamera = cam.AddComponent<Camera>();
		s.hudCamera.orthographic = true;
		hudCamera = s.hudCamera;
		cam.AddComponent<FigHUDCamera>();
		FigHUDAlign align = Add<FigHUDAlign>("HUD", cam.transform, 0, 0);
		align.transform.localPosition = new Vector3(0, 0, 100);
		align.myCam = s.hudCamera;
		s.hud = align.transform;
		Transform anchors = Obj("Anchors", s.hud).transform;
		foreach (string anchor in new string[] { "LeftBottom", "LeftTop", "RightBottom", "RightTop", "Center", "Center_NoScale", "CenterBottom", "CenterTop" })
			Obj(anchor, anchors);

		s.input = Add<FigInputManager>("FigInputManager");
		s.input.HUDCamera = s.hudCamera;

		GameObject platform = Obj("FigPlatformManager");
		FigPlatformManager.FigPlatformObject controls = new FigPlatformManager.FigPlatformObject();
		controls.objectID = "Controls";
		controls.keyboardObject = Obj("Controls_Keyboard", s.Anchor("Center"));
		controls.phoneObject = Obj("Controls_Phone", s.Anchor("Center"));
		controls.tabletObject = Obj("Controls_Tablet", s.Anchor("Center"));
		s.platform = platform.AddComponent<FigPlatformManager>();
		s.platform.platformObjects = new FigPlatformManager.FigPlatformObject[] { controls };

		s.quality = Add<FigQualityManager>("FigQualityManager");
		s.sound = Add<SoundManager>("SoundManager");
		s.sync = Add<FigSync>("FigSync");
		s.data = Add<SMW_DataManager>("SMW_DataManager");

		GameObject plugins = Obj("SMW_PluginManager");
		s.plugins = plugins.AddComponent<SMW_PluginManager>();
		s.plugins.analytics = true;
		s.plugins.gameAnalyticsObject = Obj("GA_Controller", plugins.transform);
		s.plugins.ouyaObject = Obj("OuyaGameObject", plugins.transform);
		s.plugins.storeKitObject = Obj("StoreKitManager", plugins.transform);
		return s;
	}
}
