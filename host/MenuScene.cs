/*
 * Builds the front-end menu scene in code. Every menu is created first as an inactive child of the
 * Center anchor, so that later sections can cross-link menus that are built further down. Each
 * section then gives one menu its sprites, labels, buttons and highlight rows. Highlight rows are
 * arrays of FigMenuHighlight, where Row groups buttons side by side and Rows stacks those rows.
 * SMW_MenuStart is added last and pointed at the main menu.
 */
using UnityEngine;

// Scene SMW_Menu: the shared managers, SMW_MenuStart and every menu with the buttons and labels
// its script uses. Menus start hidden; a "Menu_<Name>" button opens the menu object named <Name>.
public static class MenuScene
{
	/// <summary>
	/// Set from the Center anchor at the start of Build, before Menu runs.
	/// </summary>
	static Transform center;

	/// <summary>
	/// The object is turned off before the component is added, so Unity delays the menu's Awake
	/// until the menu is first shown.
	/// </summary>
	static T Menu<T>(string name) where T : FigMenu
	{
		GameObject go = SceneKit.Obj(name, center);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static FigButton Button(FigMenu menu, string name, string gameID, float x, float y, string text = null, Transform parent = null)
	{
		// The menu is always passed to SceneKit as the button's owner, even when the button is
		// parented under a nav group instead of the menu.
		return SceneKit.Button(name, parent != null ? parent : menu.transform, gameID, menu, x, y, text);
	}

	// The back arrow sits under the menu's top-left corner (TV layouts move it to 48,-48).
	static FigButton Back(FigMenu menu, string gameID)
	{
		// The corner is placed from Screen.width and Screen.height as they are when Build runs. At
		// 1280 by 720, for example, it sits at (-640, 360), and the button is 64 right of and 64
		// below it.
		Transform corner = SceneKit.Obj("LeftTop", menu.transform, -Screen.width / 2, Screen.height / 2).transform;
		return Button(menu, "Back", gameID, 64, -64, "Back", corner);
	}

	/// <summary>
	/// Returns its arguments unchanged, so each argument becomes one row. Rows(Row(a, b), Row(c)),
	/// for example, gives two rows, the first holding two buttons.
	/// </summary>
	static FigMenuHighlight[] Rows(params FigMenuHighlight[] rows)
	{
		return rows;
	}

	static FigMenuHighlight Row(params FigButton[] buttons)
	{
		return SceneKit.Row(buttons);
	}

	/// <summary>
	/// Parents to the menu, and is active unless told otherwise.
	/// </summary>
	static GameObject Obj(string name, FigMenu menu, bool active = true)
	{
		GameObject go = SceneKit.Obj(name, menu.transform);
		go.SetActive(active);
		return go;
	}

	public static void Build()
	{
		SceneKit.Shared s = SceneKit.Managers();
		center = s.Anchor("Center");

		SMW_MenuMain main = Menu<SMW_MenuMain>("Main");
		SMW_MenuWormSelect worm = Menu<SMW_MenuWormSelect>("WormSelect");
		SMW_MenuMode mode = Menu<SMW_MenuMode>("Mode");
		SMW_MenuLevel level = Menu<SMW_MenuLevel>("Level");
		SMW_MenuOptions options = Menu<SMW_MenuOptions>("Options");
		SMW_MenuKeyboardMap keys = Menu<SMW_MenuKeyboardMap>("KeyboardMap");
		SMW_MenuInfo info = Menu<SMW_MenuInfo>("Info");
		SMW_MenuCredits credits = Menu<SMW_MenuCredits>("Credits");
		SMW_MenuMoreGames more = Menu<SMW_MenuMoreGames>("MoreGames");
		SMW_MenuTutorial tutorial = Menu<SMW_MenuTutorial>("Tutorial");
		SMW_MenuConfirm confirm = Menu<SMW_MenuConfirm>("Confirm");
		SMW_Loading loading = Menu<SMW_Loading>("Loading");
		SMW_MenuSalesPage sales = Menu<SMW_MenuSalesPage>("SalesPage");
		SMW_MenuSalesPageFinish salesEnd = Menu<SMW_MenuSalesPageFinish>("SalesPageFinish");
		SMW_MenuSalesMechaPage mecha = Menu<SMW_MenuSalesMechaPage>("SalesMechaPage");
		SMW_MenuSalesMechaPageFinish mechaEnd = Menu<SMW_MenuSalesMechaPageFinish>("SalesMechaPageFinish");
		Menu<SMW_MenuPurchasing>("Purchasing");
		SMW_MenuPurchasingComplete bought = Menu<SMW_MenuPurchasingComplete>("PurchasingComplete");
		Menu<SMW_MenuPurchasingFail>("PurchasingFail");
		s.plugins.notificationMenu = Menu<FigMenuNotification>("Notification");
		s.plugins.loadingScreen = loading.gameObject;

		// Main
		main.confirmScreen = confirm;
		main.salesPage = sales;
		main.levelSelect = level;
		main.wormSelect = worm;
		main.modeSelect = mode;
		main.logoSpriteMain = SceneKit.Sprite("Logo", main.transform, 0, 200);
		main.logoSpriteXmas2 = SceneKit.Sprite("LogoXmas2", main.transform, 0, 200);
		main.bgSprite = SceneKit.Sprite("BG", main.transform);
		main.demoText = SceneKit.Label("DemoText", main.transform, "DEMO", 0, 120);
		FigButton start = Button(main, "Start", "Option_Start", 0, 40, "Start");
		FigButton optionsButton = Button(main, "Options", "Menu_Options", -440, -200, "Options");
		FigButton infoButton = Button(main, "Info", "Menu_Info", -220, -200, "Info");
		FigButton tutorialButton = Button(main, "Tutorial", "Menu_Tutorial", 0, -200, "Tutorial");
		FigButton levelButton = Button(main, "Level", "Menu_Level", 220, -200, "Level");
		FigButton unlock = Button(main, "Unlock", "Option_Unlock", 440, -200, "Unlock");
		FigButton board = Button(main, "Leaderboard", "Option_Leaderboard", -220, -280, "Leaderboard");
		FigButton achievements = Button(main, "Achievements", "Option_Achievements", 220, -280, "Achievements");
		main.unlockButton = unlock.gameObject;
		main.unlockText = unlock.label;
		main.unlockButtonSprite = unlock.sprite;
		// The exit button field points to the same object as the unlock button.
		main.exitButton = unlock.gameObject;
		main.leaderboardButton = board.gameObject;
		main.leaderboardSprite = board.sprite;
		main.achievementButton = achievements.gameObject;
		main.achievementSprite = achievements.sprite;
		// The sign-in button uses the leaderboard game ID.
		main.gSignIn = Button(main, "SignIn", "Option_Leaderboard", 440, -280, "Sign in").gameObject;
		// The lock set has five buttons. The unlock set adds leaderboard and achievements for
		// seven. The no-game-service set is the same array as the lock set.
		main.lockSetButton = new FigButton[] { optionsButton, infoButton, tutorialButton, levelButton, unlock };
		main.unlockSetButton = new FigButton[] { optionsButton, infoButton, tutorialButton, levelButton, board, achievements, unlock };
		main.noGameServiceSetButton = main.lockSetButton;
		// Starts with two rows: Start alone, then the five lock-set buttons in one row.
		main.highlightButtons = Rows(Row(start), Row(main.lockSetButton));

		// Worm select
		worm.loadingScreen = loading;
		worm.modeMenu = mode;
		worm.startMenu = main;
		worm.salePageMenu = mecha;
		FigButton wojira = Button(worm, "Wojira", "Option_Wojira", -200, 0, "Wojira");
		worm.mechaButton = Button(worm, "Mecha", "Option_Mecha", 200, 0, "Mecha");
		worm.mechaEgg = SceneKit.Sprite("MechaEgg", worm.mechaButton.transform);
		FigButton back = Back(worm, "Option_Back");
		worm.backArrow = back.transform;
		worm.highlightButtons = Rows(Row(wojira, worm.mechaButton), Row(back));

		// Mode
		mode.confirmMenu = confirm;
		mode.startMenu = main;
		mode.levelSelectMenu = level;
		mode.wormSelectMenu = worm;
		mode.loadingScreen = loading;
		// A plain root object, not a child of the mode menu.
		mode.quadDebrisManager = SceneKit.Obj("QuadDebrisManager");
		mode.eggBG = Obj("EggBG", mode);
		mode.wojiraEgg = Obj("WojiraEgg", mode);
		mode.mechaEgg = Obj("MechaEgg", mode);
		// Buttons step down by 80 from y 120. The score labels sit at x 250, beside Adventure and
		// Time Attack.
		FigButton adventure = Button(mode, "Adventure", "Option_Adventure", 0, 120, "Adventure");
		mode.advText = adventure.label;
		mode.advScore = SceneKit.Label("AdvScore", mode.transform, "0", 250, 120);
		mode.newAdvButton = Button(mode, "NewAdv", "Option_NewAdv", 0, 40, "New Adventure");
		FigButton timeAttack = Button(mode, "TimeAttack", "Option_TimeAttack", 0, -40, "Time Attack");
		mode.timeScore = SceneKit.Label("TimeScore", mode.transform, "0", 250, -40);
		back = Back(mode, "Option_Back");
		mode.backArrow = back.transform;
		mode.highlightButtons = Rows(Row(adventure), Row(mode.newAdvButton), Row(timeAttack), Row(back));

		// Level (stage select)
		level.loadingScreen = loading;
		level.modeMenu = mode;
		level.startMenu = main;
		FigButton stage1 = Button(level, "Stage1", "Option_Stage1", -200, 0, "Stage 1");
		level.xmas1 = stage1.gameObject;
		level.xmas1Sprite = stage1.sprite;
		FigButton stage2 = Button(level, "Stage2", "Option_Stage2", 200, 0, "Stage 2");
		back = Back(level, "Option_Back");
		level.backArrow = back.transform;
		level.highlightButtons = Rows(Row(stage1, stage2), Row(back));

		// Options
		FigButton control = Button(options, "Control", "Option_Control", 0, 160, "Control: 4-Way");
		options.controlText = control.label;
		options.MusicSlider = SceneKit.Slider("Music", options.transform, "Option_Music", options, 0, 80, "Music");
		options.musicText = options.MusicSlider.label;
		options.SFXSlider = SceneKit.Slider("Sfx", options.transform, "Option_Sfx", options, 0, 0, "SFX");
		options.sfxText = options.SFXSlider.label;
		FigButton debug = Button(options, "Debug", "Option_Debug", 0, -80, "Debug Stats");
		options.debugText = debug.label;
		FigButton restore = Button(options, "Restore", "Option_Restore", 0, -160, "Restore Purchases");
		options.restoreButton = restore.gameObject;
		options.restoreText = restore.label;
		// Options, Credits and More Games go back with Menu_CallingMenu. The other back arrows use
		// Option_Back.
		options.backButton = Back(options, "Menu_CallingMenu");
		options.backArrow = options.backButton.transform;
		// Parented to the LeftBottom anchor rather than to the options menu, so hiding the menu
		// does not hide it. It starts inactive.
		options.debugObject = SceneKit.Obj("DebugStats", s.Anchor("LeftBottom"));
		SceneKit.Label("FPS", options.debugObject.transform, "FPS");
		options.debugObject.SetActive(false);
		options.Fader = Obj("Fader", options);
		options.keyboardControls = keys;
		// One array of six rows serves as the lock set, the unlock set and the starting highlight.
		options.lockSetButton = Rows(Row(control), Row(options.MusicSlider), Row(options.SFXSlider), Row(debug), Row(restore), Row(options.backButton));
		options.unlockSetButton = options.lockSetButton;
		options.highlightButtons = options.lockSetButton;

		// Keyboard map
		keys.optionMenu = options;
		SceneKit.Label("Title", keys.transform, "Keyboard Map", 0, 300);
		keys.highlightButtons = Rows(Row(Back(keys, "Option_Back")));

		// Info
		info.mainMenu = main;
		info.verNum = "1.0";
		info.versionText = SceneKit.Label("Version", info.transform, "Ver.", 0, -300);
		info.socialNav = Obj("SocialNav", info);
		// The four social buttons sit under socialNav, and More Games under moreGames. Credits is
		// on the info menu itself, so turning off either nav group hides only its own buttons.
		FigButton website = Button(info, "Website", "Option_Website", -330, 100, "Website", info.socialNav.transform);
		FigButton support = Button(info, "Support", "Option_Support", -110, 100, "Support", info.socialNav.transform);
		FigButton facebook = Button(info, "Facebook", "Option_Facebook", 110, 100, "Facebook", info.socialNav.transform);
		FigButton twitter = Button(info, "Twitter", "Option_Twitter", 330, 100, "Twitter", info.socialNav.transform);
		info.moreGames = Obj("MoreGamesNav", info);
		FigButton moreButton = Button(info, "MoreGames", "Menu_MoreGames", -110, -20, "More Games", info.moreGames.transform);
		FigButton creditsButton = Button(info, "Credits", "Menu_Credits", 110, -20, "Credits");
		back = Back(info, "Option_Back");
		info.backArrow = back.transform;
		info.mobileSetButton = Rows(Row(website, support, facebook, twitter), Row(moreButton, creditsButton), Row(back));
		info.setTopButton = info.mobileSetButton;
		info.highlightButtons = info.mobileSetButton;

		// Credits and More Games
		credits.additionArt = Obj("AdditionArt", credits);
		SceneKit.Label("Title", credits.transform, "Credits", 0, 300);
		back = Back(credits, "Menu_CallingMenu");
		credits.backArrow = back.transform;
		credits.highlightButtons = Rows(Row(back));

		more.xmas2Banner = Obj("Xmas2Banner", more);
		more.smwBanner = Obj("SMWBanner", more);
		FigButton smw = Button(more, "SMW", "Option_SMW", -200, 0, "Xmas", more.xmas2Banner.transform);
		FigButton rr = Button(more, "RR", "Option_RR", 200, 0, "More");
		back = Back(more, "Menu_CallingMenu");
		more.backArrow = back.transform;
		more.highlightButtons = Rows(Row(smw, rr), Row(back));

		// Tutorial: a carousel of slides; the back button works from the last pages on
		tutorial.titleText = SceneKit.Label("Title", tutorial.transform, "How to Play", 0, 300);
		tutorial.Fader = Obj("Fader", tutorial);
		// A carousel of seven slides, 1280 apart.
		tutorial.carousel = SceneKit.Carousel("Slides", tutorial.transform, tutorial, 1280,
			"Option_Screen00", "Option_Screen01", "Option_Screen02", "Option_Screen03", "Option_Screen04", "Option_Screen05", "Option_Screen06");
		// Sized from the carousel's button count. Each slide is the FigButton sprite on the
		// matching carousel button, so every carousel button needs a FigButton.
		tutorial.slides = new FigSprite[tutorial.carousel.carouselButtons.Length];
		for (int i = 0; i < tutorial.slides.Length; i++)
			tutorial.slides[i] = tutorial.carousel.carouselButtons[i].GetComponent<FigButton>().sprite;
		back = Back(tutorial, "Option_");
		tutorial.backButton = back.gameObject;
		tutorial.backSprite = back.sprite;
		tutorial.backArrow = back.transform;
		tutorial.highlightButtons = Rows(Row(tutorial.carousel), Row(back));

		// Confirm
		confirm.confirmText = SceneKit.Label("Text", confirm.transform, string.Empty, 0, 100);
		confirm.loadingScreen = loading.gameObject;
		confirm.highlightButtons = Rows(Row(Button(confirm, "Yes", "Option_Yes", -150, -50, "Yes"), Button(confirm, "No", "Option_No", 150, -50, "No")));

		// Loading
		loading.blackBG = Obj("BlackBG", loading);
		loading.mogaBG = Obj("MogaBG", loading);
		loading.keyboardControls = Obj("KeyboardControls", loading);
		loading.loadingLabel = SceneKit.Label("LoadingLabel", loading.transform, "Loading...").transform;

		// Demo sales pages
		sales.titleText = SceneKit.Label("Title", sales.transform, string.Empty, 0, 300);
		sales.salesPageFinish = salesEnd;
		sales.buttonPressDelay = 1f;
		sales.sliderButton = SceneKit.Carousel("Pages", sales.transform, sales, 1280, "Option_Screen00", "Option_Screen01", "Option_Screen02");
		// Each of the three pages gets its own Xmas2BG and MainBG child, six objects in all.
		Transform[] pages = new Transform[3];
		for (int i = 0; i < pages.Length; i++)
			pages[i] = sales.sliderButton.carouselButtons[i].transform;
		sales.page0Text = SceneKit.Label("Text", pages[0], string.Empty);
		sales.page1Text = SceneKit.Label("Text", pages[1], "Eat everything!");
		sales.page2Text = SceneKit.Label("Text", pages[2], "Get the full version");
		sales.page2bText = SceneKit.Label("TextB", pages[2], "Also available");
		sales.xmas2BG0 = SceneKit.Obj("Xmas2BG", pages[0]);
		sales.mainBG0 = SceneKit.Obj("MainBG", pages[0]);
		sales.xmas2BG1 = SceneKit.Obj("Xmas2BG", pages[1]);
		sales.mainBG1 = SceneKit.Obj("MainBG", pages[1]);
		sales.xmas2BG2 = SceneKit.Obj("Xmas2BG", pages[2]);
		sales.mainBG2 = SceneKit.Obj("MainBG", pages[2]);
		sales.highlightButtons = Rows(Row(sales.sliderButton));

		salesEnd.titleText = SceneKit.Label("Title", salesEnd.transform, "Get the full version", 0, 300);
		salesEnd.loadingScreen = loading.gameObject;
		// Three one-button rows at x 0, from y 80 down to -80.
		salesEnd.highlightButtons = Rows(Row(Button(salesEnd, "Buy", "Option_Buy", 0, 80, "Buy")),
			Row(Button(salesEnd, "MoreInfo", "Option_MoreInfo", 0, 0, "More Info")),
			Row(Button(salesEnd, "Exit", "Option_Exit", 0, -80, "Exit")));

		// Mecha pages
		mecha.titleText = SceneKit.Label("Title", mecha.transform, string.Empty, 0, 300);
		mecha.buttonPressDelay = 1f;
		// A one-page carousel. Both salesPageFinish and mainScreen point to the mecha finish page.
		mecha.sliderButton = SceneKit.Carousel("Pages", mecha.transform, mecha, 1280, "Option_Screen00");
		mecha.salesPageFinish = mechaEnd;
		mecha.mainScreen = mechaEnd;
		mecha.highlightButtons = Rows(Row(mecha.sliderButton));

		mechaEnd.titleText = SceneKit.Label("Title", mechaEnd.transform, "Mecha Wojira", 0, 300);
		mechaEnd.loadingScreen = loading.gameObject;
		mechaEnd.wormSelectScreen = worm;
		FigButton buy = Button(mechaEnd, "Buy", "Option_Buy", 0, 120, "Buy");
		FigButton moreInfo = Button(mechaEnd, "MoreInfo", "Option_MoreInfo", 0, 40, "More Info");
		FigButton restorePurchases = Button(mechaEnd, "Restore", "Option_Restore", 0, -40, "Restore");
		mechaEnd.restoreButton = restorePurchases.gameObject;
		back = Back(mechaEnd, "Option_Back");
		// The iOS set has Restore as a third row, and the normal set leaves it out. The menu
		// starts on the iOS set.
		mechaEnd.iOSbuttons = Rows(Row(buy), Row(moreInfo), Row(restorePurchases), Row(back));
		mechaEnd.normalButtons = Rows(Row(buy), Row(moreInfo), Row(back));
		mechaEnd.highlightButtons = mechaEnd.iOSbuttons;

		// Only the completed-purchase menu gets a field. Purchasing and PurchasingFail are created
		// with none.
		bought.loadingScreen = loading.gameObject;

		// Last, so that its Start runs after the data manager's and the menus are wired.
		SceneKit.Add<SMW_MenuStart>("MenuStart").mainMenu = main;
	}
}
