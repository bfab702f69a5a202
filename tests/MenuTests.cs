/*
 * Each test seeds PlayerPrefs in the base class's temporary folder, calls Boot to build SMW_Menu,
 * then drives it with Keys or with direct calls such as Accept and ButtonRelease. Shown reports
 * which menus are active after each move. Menu fetches a menu even while it is hidden, so its
 * labels can be read. Raise fires the store's private static events by reflection, standing in for
 * store answers. Booting a second time in the same test re-reads the folder, which is how saving
 * is checked across a restart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The menus, screen by screen, then navigation, saved defaults, demo and purchase gates and game services: scene
// SMW_Menu is built by the host's own scene code and driven by its typed commands (keys as on the keyboard/TV
// platform) and the store's events.
public class MenuTests : GameTestKit
{
	/// <summary>
	/// Store item ID of the mecha worm: "DLC_" + this ID is its saved unlock key, and FigSync looks
	/// the item up by it.
	/// </summary>
	const string Mecha = "com.torsavia.megaworm.mechawojira";
	// Starts the host (again): the engine and the game's static state are reset, the saved data is read back
	// from the same folder, and SMW_Menu is loaded and run for a few frames.
	void Boot()
	{
		// Reset comes first so objects and timers from an earlier boot are gone; ResetStatics
		// follows because static fields survive Reset.
		Engine.Reset();
		// Pointing at the same folder again is what makes a second Boot in one test behave as a
		// restart: whatever the first run saved is what this one loads.
		PlayerPrefs.Folder = dir;
		ResetStatics();
		Scenes.Register();
		Engine.LoadScene("SMW_Menu");
		// Two frames let the freshly loaded menu set itself up before a test reads or presses
		// anything.
		Engine.RunFrames(2);
	}

	// Each a button press through the host's commands, then a wait so that the next menu move is taken.
	static void Keys(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			HostCommands.Execute("press " + button);
			// Every key therefore costs eleven frames or more, which matters to tests that count
			// frames around Keys.
			HostCommands.Execute("wait 10");
		}
	}

	static T Menu<T>(string name) where T : FigMenu
	{
		// FindObjectsOfTypeAll also returns inactive objects, so a menu can be fetched before it
		// is shown; First throws if no menu of that type has the name.
		return Resources.FindObjectsOfTypeAll(typeof(FigMenu)).Cast<FigMenu>().OfType<T>().First(m => m.name == name);
	}

	static FigMenu Menu(string name)
	{
		return Menu<FigMenu>(name);
	}

	// The names of the menus shown.
	static string Shown()
	{
		// FindObjectsOfType returns only active objects, so this lists the visible menus, sorted
		// so the joined string is stable; "Main" means Main is the only one showing.
		return string.Join(",", UnityEngine.Object.FindObjectsOfType<FigMenu>().Select(m => m.name).OrderBy(n => n));
	}

	static void Raise(string storeEvent, params object[] args)
	{
		// Reads the backing delegate of a private static event; it is null when nothing has
		// subscribed, and then nothing is raised. DynamicInvoke calls every subscribed handler,
		// and args must match the event's parameters in number and type or the call throws.
		Delegate handlers = (Delegate)typeof(BillingStore).GetField(storeEvent, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		if (handlers != null)
			handlers.DynamicInvoke(args);
	}

	static bool MechaUnlocked()
	{
		// Reads the live unlock state, whereas the "DLC_" key is the saved copy; several tests
		// check both.
		return FigSync.instance.IsItemUnlockedWithID(Mecha);
	}

	// ---- The screens ----

	[Fact]
	public void Boot_ShowsTheMainMenuWithSavedVolumesMenuMusicAndInputOn()
	{
		PlayerPrefs.SetFloat("MusicVol", 0.3f);
		PlayerPrefs.SetFloat("SFXVol", 0.6f);
		Boot();
		// Input is paused on purpose and the menu scene is loaded again, to show that loading the
		// menu turns input back on.
		FigInputManager.instance.pauseInput = true;
		Engine.LoadScene("SMW_Menu");
		Engine.RunFrames(2);
		Assert.Equal("Main", Shown());
		// The third argument compares to three decimal places.
		Assert.Equal(0.3f, AudioController.GetCategoryVolume("Music"), 3);
		Assert.Equal(0.6f, AudioController.GetCategoryVolume("SFX"), 3);
		Assert.Equal("BGM - MainMenu - Main", AudioController.currentMusic.audioID);
		Assert.True(AudioController.currentMusic.IsPlaying());
		Assert.False(FigInputManager.instance.pauseInput);
	}

	[Fact]
	public void WormSelect_WojiraSavesTheRegularWormAndShowsTheModes()
	{
		PlayerPrefs.SetInt("DLC_" + Mecha, 1);
		// Mecha is unlocked and saved as the worm type, yet accepting the worm screen's first
		// choice stores Wojira over it.
		PlayerPrefs.SetInt("WormType", (int)WormType.Mecha);
		Boot();
		Keys("Fire1");
		Assert.Equal("WormSelect", Shown());
		Keys("Fire1");
		Assert.Equal("Mode", Shown());
		Assert.Equal((int)WormType.Wojira, PlayerPrefs.GetInt("WormType"));
	}

	[Fact]
	public void Mode_ShowsBestScoresAndAdventureSavesModeAndLoadsTheGame()
	{
		PlayerPrefs.SetInt("Leaderboard_SMW_MAIN_Adv", 1234);
		PlayerPrefs.SetInt("Leaderboard_SMW_MAIN_Time", 567);
		// TimeAttack is saved beforehand so that choosing Adventure must overwrite it.
		PlayerPrefs.SetInt("GameMode", (int)SMW_GameMode.TimeAttack);
		Boot();
		Keys("Fire1", "Fire1");
		SMW_MenuMode mode = Menu<SMW_MenuMode>("Mode");
		Assert.Equal("1234", mode.advScore.text);
		Assert.Equal("567", mode.timeScore.text);
		Keys("Fire1");
		Assert.Equal("SMW_Main", Engine.CurrentScene);
		Assert.Equal((int)SMW_GameMode.Adventure, PlayerPrefs.GetInt("GameMode"));
		Assert.Equal("Standard_Adventure", PlayerPrefs.GetString("ProgressionName"));
	}

	[Fact]
	public void NewAdventure_NoReturnsToModesYesResetsTheLevelAndStarts()
	{
		// A saved level above one is what makes New Adventure appear on the mode screen.
		PlayerPrefs.SetInt("Level", 5);
		Boot();
		// Worm select, Wojira, down to New Adventure, then accept to open the confirm box.
		Keys("Fire1", "Fire1", "MenuDown", "Fire1");
		Assert.Equal("Confirm", Shown());
		Assert.Equal("Start a new Adventure?", Menu<SMW_MenuConfirm>("Confirm").confirmText.text);
		// MenuRight moves to No; the level below stays 5.
		Keys("MenuRight", "Fire1");
		Assert.Equal("Mode", Shown());
		Assert.Equal(5, SMW_DataManager.instance.level);
		// Back on the mode screen: down to New Adventure again, accept, and accept Yes this time,
		// which starts with Level written back to 1.
		Keys("MenuDown", "Fire1", "Fire1");
		Assert.Equal("SMW_Main", Engine.CurrentScene);
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		Assert.Equal("Standard_Adventure", PlayerPrefs.GetString("ProgressionName"));
	}

	[Fact]
	public void MenuButtons_OpenOptionsAndInfoAndGoBack()
	{
		Boot();
		Keys("MenuDown", "Fire1");
		Assert.Equal("Options", Shown());
		Keys("MenuUp", "Fire1");
		Assert.Equal("Main", Shown());
		Keys("MenuDown", "MenuRight", "Fire1");
		Assert.Equal("Info", Shown());
		Keys("MenuUp", "Fire1");
		Assert.Equal("Main", Shown());
	}

	[Fact]
	public void Options_ControlVolumesAndDebugStatsAreSetShownAndSaved()
	{
		Boot();
		// Path: open Options; Fire1 switches control from Dpad to 2-Way; down, two lefts take
		// music from 1.0 to 0.8 in steps of 0.1; down, one left takes SFX from 1.0 to 0.9; down
		// and Fire1 turn debug stats on.
		Keys("MenuDown", "Fire1", "Fire1", "MenuDown", "MenuLeft", "MenuLeft", "MenuDown", "MenuLeft", "MenuDown", "Fire1");
		SMW_MenuOptions options = Menu<SMW_MenuOptions>("Options");
		Assert.Equal("Control: 2-Way", options.controlText.text);
		Assert.Equal(0.8f, AudioController.GetCategoryVolume("Music"), 3);
		Assert.Equal(0.9f, AudioController.GetCategoryVolume("SFX"), 3);
		Assert.True(options.debugObject.activeSelf);
		// Nothing is written while Options is open; the values are saved only when it is left.
		Assert.False(PlayerPrefs.HasKey("ControlMode"));
		Keys("MenuDown", "MenuDown", "Fire1");
		Assert.Equal("Main", Shown());
		Assert.Equal((int)SMW_ControlMode.TwoWay, PlayerPrefs.GetInt("ControlMode"));
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("MusicVol"), 3);
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("SFXVol"), 3);
		Assert.Equal(1, PlayerPrefs.GetInt("DebugStats"));

		// The second boot shows the saved values are read back into the option labels and sliders.
		Boot();
		Keys("MenuDown", "Fire1");
		options = Menu<SMW_MenuOptions>("Options");
		Assert.Equal("Control: 2-Way", options.controlText.text);
		Assert.Equal(0.8f, options.MusicSlider.sliderPercent, 3);
		Assert.Equal(0.9f, options.SFXSlider.sliderPercent, 3);
	}

	[Fact]
	public void InfoAndMoreGames_LinksOpenThroughOpenURL()
	{
		Boot();
		// OpenURL only prints a line here, so the links are checked in captured console output.
		string log = Capture(() => Keys("MenuDown", "MenuRight", "Fire1", "Fire1", "MenuDown", "Fire1", "Fire1"));
		Assert.Equal("MoreGames", Shown());
		// The newline is required so that the shorter link is matched as a whole line and not as
		// the prefix of the longer one.
		Assert.Contains("OpenURL: http://torsavia.com/" + Environment.NewLine, log);
		Assert.Contains("OpenURL: http://torsavia.com/supermegaworm-vs-santa", log);
	}

	[Fact]
	public void Tutorial_PagesMoveByDragsAndKeysAndTheBackButtonWorksFromTheLastPages()
	{
		Boot();
		Keys("MenuDown", "MenuRight", "MenuRight", "Fire1");
		SMW_MenuTutorial tutorial = Menu<SMW_MenuTutorial>("Tutorial");
		// Horizontal swipes at the same height: leftwards from 800 to 600 moves to page 1, then
		// rightwards back to page 0.
		string[] drags = { "touch 800 360 600 360", "touch 600 360 800 360" };
		for (int i = 0; i < 2; i++)
		{
			HostCommands.Execute(drags[i]);
			// Sixty frames let the carousel settle before the highlighted page button is read.
			Engine.RunFrames(60);
			Assert.True(tutorial.carousel.carouselButtons[1 - i].GetComponent<FigButton>().highlighted, drags[i]);
		}
		// On early pages the back button carries "Option_", which does not leave the tutorial.
		Keys("MenuDown", "Fire1");
		Assert.Equal("Tutorial", Shown());
		Keys("MenuUp");
		for (int page = 1; page <= 6; page++)
		{
			Keys("Fire1");
			Engine.RunFrames(40);
			Assert.True(tutorial.carousel.carouselButtons[page].GetComponent<FigButton>().highlighted, "page " + page);
			// From page 6 on, the back button's ID becomes "Menu_CallingMenu", so the press
			// afterwards returns to Main.
			Assert.Equal(page >= 6 ? "Menu_CallingMenu" : "Option_", tutorial.backButton.GetComponent<FigButton>().gameID);
		}
		Keys("MenuDown", "Fire1");
		Assert.Equal("Main", Shown());
	}

	[Fact]
	public void Exit_ConfirmYesSavesBothStoresAndQuits()
	{
		Boot();
		Keys("MenuDown", "MenuLeft", "Fire1");
		Assert.Equal("Confirm", Shown());
		Assert.Equal("Are you sure you want to exit?", Menu<SMW_MenuConfirm>("Confirm").confirmText.text);
		// Until the game quits, neither the level nor the unlock key is in the store.
		Assert.False(PlayerPrefs.HasKey("Level") || PlayerPrefs.HasKey("DLC_" + Mecha));
		Keys("Fire1");
		Assert.True(Engine.QuitRequested);
		// Reassigning the folder reads the store from disk, so the check sees what quitting saved.
		PlayerPrefs.Folder = dir;
		Assert.True(PlayerPrefs.HasKey("Level") && PlayerPrefs.HasKey("DLC_" + Mecha));
	}

	[Fact]
	public void DemoUpsell_UnlockLeadsThroughTheSalesPagesToTheWebsite()
	{
		PlayerPrefs.SetInt("DemoMode", 1);
		Boot();
		SMW_MenuMain main = Menu<SMW_MenuMain>("Main");
		Assert.True(main.demoText.gameObject.activeSelf);
		// In demo mode the key path that opens the exit confirm elsewhere opens the sales pages
		// instead.
		Keys("MenuDown", "MenuLeft", "Fire1");
		Assert.Equal("SalesPage", Shown());
		// Sixty frames let the page finish showing before it takes input; each later page gets
		// forty.
		Engine.RunFrames(60);
		SMW_MenuSalesPage sales = Menu<SMW_MenuSalesPage>("SalesPage");
		Assert.Equal("THANK YOU FOR PLAYING", sales.titleText.text);
		Keys("Fire1");
		Engine.RunFrames(40);
		Keys("Fire1");
		Engine.RunFrames(40);
		Assert.Equal("ALSO AVAILABLE ON", sales.titleText.text);
		Keys("Fire1");
		Assert.Equal("SalesPageFinish", Shown());
		string log = Capture(() => Keys("Fire1"));
		Assert.Contains("OpenURL: http://torsavia.com/supermegaworm", log);
	}

	[Fact]
	public void MechaPage_BuyAndRestoreAnswerUnpaidAndTheItemStaysLocked()
	{
		Boot();
		// Picking the locked Mecha egg opens its sales page and pauses the game.
		Keys("Fire1", "MenuRight", "Fire1");
		Assert.Equal("SalesMechaPage", Shown());
		Assert.True(FigGame.paused);
		Engine.RunFrames(60);
		Keys("Fire1");
		Assert.Equal("SalesMechaPageFinish", Shown());
		// Buy, then two downs and restore; the host's store answers neither with a paid item.
		string log = Capture(() => Keys("Fire1", "MenuDown", "MenuDown", "Fire1"));
		Assert.Contains("IABAndroid: iAP Failed: " + Mecha, log);
		Assert.Contains("purchaseUpdatesRequestSuccessfulEvent. revoked skus: 0", log);
		Assert.False(MechaUnlocked());
		// The default of -1 tells a missing key apart from the 0 written when the purchase fails.
		Assert.Equal(0, PlayerPrefs.GetInt("DLC_" + Mecha, -1));
		Keys("MenuDown", "Fire1");
		Assert.Equal("WormSelect", Shown());
		Assert.False(FigGame.paused);
	}

	[Fact]
	public void StoreRestore_UnlocksMechaReloadsTheMenuAndMechaCanBePicked()
	{
		// Best scores for Mecha are kept under the key with the "_Mecha" suffix, which the mode
		// screen shows once Mecha is picked.
		PlayerPrefs.SetInt("Leaderboard_SMW_MAIN_Adv_Mecha", 42);
		Boot();
		FigMenu oldMain = Menu("Main");
		FigGame.paused = true;
		// A restore reloads the menu scene; the destroyed old Main then compares equal to null
		// through Unity's overloaded equality.
		Raise("transactionsRestoredEvent");
		Engine.RunFrames(2);
		Assert.True(oldMain == null);
		Assert.False(FigGame.paused);
		Assert.Equal(1, PlayerPrefs.GetInt("DLC_" + Mecha));
		Assert.True(MechaUnlocked());
		Keys("Fire1", "MenuRight", "Fire1");
		SMW_MenuMode mode = Menu<SMW_MenuMode>("Mode");
		Assert.Equal("Mode", Shown());
		Assert.Equal((int)WormType.Mecha, PlayerPrefs.GetInt("WormType"));
		Assert.True(mode.mechaEgg.activeSelf && !mode.wojiraEgg.activeSelf);
		Assert.Equal("42", mode.advScore.text);
	}

	[Fact]
	public void GameServices_BoardsOpenWhenSignedInAndScoresAndPercentsAreKept()
	{
		Boot();
		SMW_MenuMain main = Menu<SMW_MenuMain>("Main");
		Assert.True(GameServices.IsSignedIn);
		string log = Capture(() =>
		{
			main.achievementButton.GetComponent<FigButton>().Accept();
			main.leaderboardButton.GetComponent<FigButton>().Accept();
		});
		Assert.Contains("GameServices: show achievements", log);
		Assert.Contains("GameServices: show leaderboard", log);
		// The lower score sent second does not replace 900, as the mode screen shows after the
		// restart.
		FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Adv", 900);
		FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Adv", 300);
		FigSync.instance.SetAchievementPercentWithName("SMW_MAIN_Space", 40, true);
		FigSync.instance.Save();

		Boot();
		FigSync.instance.SetAchievementPercentWithName("SMW_MAIN_Space", 40, true);
		FigSync.instance.Save();
		// Achievement percents add up across runs: 40 saved before, plus 40 now, gives 80.
		Assert.Equal(80f, PlayerPrefs.GetFloat("Achievement_SMW_MAIN_Space"), 3);
		Keys("Fire1", "Fire1");
		Assert.Equal("900", Menu<SMW_MenuMode>("Mode").advScore.text);
	}

	[Fact]
	public void SaveAndLoad_SettingsProgressAndUnlocksSurviveARestart()
	{
		Boot();
		SMW_DataManager d = SMW_DataManager.instance;
		d.gameMode = SMW_GameMode.TimeAttack;
		d.progressionName = "Standard_TimeAttack";
		d.wormType = WormType.Mecha;
		d.level = 7;
		d.stage = 2;
		d.score = 321;
		d.demoModeTimesPlayed = 3;
		d.showIntro = false;
		d.isDemoMode = true;
		d.debugStats = d.musicMute = d.sfxMute = true;
		d.spitFireball = d.spitFireballX3 = d.spitAcid = d.spitFire = d.spitIce = d.empJump = d.freezeBeamEarned = true;
		d.empLevel = 2;
		d.iceSpikeLevel = 3;
		d.musicVol = 0.25f;
		d.sfxVol = 0.5f;
		d.controlMode = SMW_ControlMode.TwoWay;
		d.Save();
		FigSync.instance.GetDLCItemWithAppleID(Mecha).purchased = true;
		FigSync.instance.Save();
		string saved = Snapshot(d);

		Boot();
		// A new manager instance proves the values below come from loading, not from the same
		// object.
		Assert.NotSame(d, SMW_DataManager.instance);
		Assert.Equal(saved, Snapshot(SMW_DataManager.instance));
		Assert.True(MechaUnlocked());
		Assert.Equal(0.25f, AudioController.GetCategoryVolume("Music"), 3);
	}

	// The saved fields of the data manager (the running scores are not saved).
	static string Snapshot(SMW_DataManager d)
	{
		// Every public field declared on the manager, except those of type long, goes into a
		// "name=value" string, so a saved field that is not restored shows up as a difference.
		return string.Join("; ", typeof(SMW_DataManager).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
			.Where(f => f.FieldType != typeof(long)).Select(f => f.Name + "=" + f.GetValue(d)));
	}

	// ---- Menu navigation and Menu_ IDs ----

	[Fact]
	public void MenuIds_CallingMenuGoesBackToTheOpenerAndAnUnknownMenuStays()
	{
		Boot();
		// Info, then down and right to Credits.
		Keys("MenuDown", "MenuRight", "Fire1", "MenuDown", "MenuRight", "Fire1");
		Assert.Equal("Credits", Shown());
		Keys("Fire1");
		Assert.Equal("Info", Shown());
		// MoreGames, opened from Info, goes back to Info and not to Main.
		Keys("MenuDown", "Fire1");
		Assert.Equal("MoreGames", Shown());
		Keys("MenuDown", "Fire1");
		Assert.Equal("Info", Shown());
		Keys("MenuUp", "Fire1");
		Assert.Equal("Main", Shown());
		// An unknown "Menu_" ID logs an error and leaves the current menu showing.
		string log = Capture(() => Menu("Main").ButtonRelease("Menu_Nowhere", null));
		Assert.Contains("ERROR: Menu not found: Menu_Nowhere", log);
		Assert.Equal("Main", Shown());
	}

	[Fact]
	public void MenuIds_KeyboardMapReturnsToOptionsWhichStillGoesBackToMain()
	{
		Boot();
		Keys("MenuDown", "Fire1", "MenuUp", "MenuUp", "Fire1");
		Assert.Equal("KeyboardMap", Shown());
		// Leaving the keyboard map returns to Options without changing where Options itself goes
		// back to.
		Keys("Fire1");
		Assert.Equal("Options", Shown());
		Keys("MenuUp", "Fire1");
		Assert.Equal("Main", Shown());
	}

	[Fact]
	public void Keys_MoveSkipsHiddenNewAdventureAndTimeAttackSavesItsMode()
	{
		Boot();
		Keys("Fire1", "Fire1");
		SMW_MenuMode mode = Menu<SMW_MenuMode>("Mode");
		Assert.Equal("Adventure", mode.advText.text);
		Assert.False(mode.newAdvButton.gameObject.activeSelf);
		// New Adventure is hidden at level 1, so one press down lands on TimeAttack.
		Keys("MenuDown");
		Assert.True(mode.transform.FindChild("TimeAttack").GetComponent<FigButton>().highlighted);
		Keys("Fire1");
		Assert.Equal("SMW_Main", Engine.CurrentScene);
		Assert.Equal((int)SMW_GameMode.TimeAttack, PlayerPrefs.GetInt("GameMode"));
		Assert.Equal("Standard_TimeAttack", PlayerPrefs.GetString("ProgressionName"));
	}

	[Fact]
	public void Keys_LevelAboveOneShowsContinueAndStageSelectLeadsToModes()
	{
		PlayerPrefs.SetInt("Level", 3);
		Boot();
		// Two lefts from Options reach the stage select.
		Keys("MenuDown", "MenuLeft", "MenuLeft", "Fire1");
		Assert.Equal("Level", Shown());
		Keys("MenuDown", "Fire1");
		Assert.Equal("Main", Shown());
		// On stage select, MenuRight picks stage 2 and Fire1 goes on to the mode screen.
		Keys("MenuDown", "MenuLeft", "MenuLeft", "Fire1", "MenuRight", "Fire1");
		Assert.Equal("Mode", Shown());
		Assert.Equal(2, SMW_DataManager.instance.stage);
		SMW_MenuMode mode = Menu<SMW_MenuMode>("Mode");
		Assert.Equal("Continue", mode.advText.text);
		// With a saved level of 3, New Adventure is visible and takes the first move down.
		Keys("MenuDown");
		Assert.True(mode.newAdvButton.highlighted);
	}

	// ---- Save keys and defaults ----

	[Fact]
	public void Save_FreshInstallHasTheDocumentedDefaults()
	{
		Boot();
		SMW_DataManager d = SMW_DataManager.instance;
		Assert.Equal(SMW_GameMode.Adventure, d.gameMode);
		Assert.Equal(WormType.Wojira, d.wormType);
		Assert.Equal(1, d.stage);
		Assert.Equal(1, d.level);
		Assert.True(d.showIntro);
		Assert.False(d.isDemoMode);
		Assert.Equal(1f, d.musicVol);
		Assert.Equal(1f, d.sfxVol);
		Assert.Equal(SMW_ControlMode.Dpad, d.controlMode);
		Assert.False(MechaUnlocked());
		Assert.Equal(0, FigSync.instance.GetLeadboardScoreWithName("SMW_MAIN_Time"));
	}

	// ---- Demo and purchase gates ----

	[Fact]
	public void Demo_MechaAndStageOneAreLockedAdventureUsesTheDemoProgressionAndNoSignIn()
	{
		PlayerPrefs.SetInt("DemoMode", 1);
		PlayerPrefs.SetInt("DLC_" + Mecha, 1);
		Boot();
		Assert.False(GameServices.IsSignedIn);
		Keys("Fire1", "MenuRight", "Fire1");
		SMW_MenuWormSelect worm = Menu<SMW_MenuWormSelect>("WormSelect");
		Assert.Equal("WormSelect", Shown());
		// Demo mode dims the Mecha egg to a quarter alpha even though the unlock key is set, and
		// picking it leaves WormSelect showing.
		Assert.Equal(0.25f, worm.mechaEgg.color.a, 3);
		// Back to Main, then into stage select; accepting stage 1 does not leave it.
		Keys("MenuDown", "Fire1", "MenuDown", "MenuLeft", "MenuLeft", "Fire1", "Fire1");
		Assert.Equal("Level", Shown());
		// Stage 2 is accepted, then Adventure, and that stage is saved.
		Keys("MenuRight", "Fire1", "Fire1");
		Assert.Equal("SMW_Main", Engine.CurrentScene);
		Assert.Equal("Standard_Demo", PlayerPrefs.GetString("ProgressionName"));
		Assert.Equal(2, PlayerPrefs.GetInt("Stage"));
	}

	[Fact]
	public void Demo_SalesFinishExitReloadsTheMenuUnpaused()
	{
		PlayerPrefs.SetInt("DemoMode", 1);
		Boot();
		Keys("MenuDown", "MenuLeft", "Fire1");
		Engine.RunFrames(60);
		Keys("Fire1", "Fire1");
		Engine.RunFrames(40);
		Keys("Fire1");
		Assert.Equal("SalesPageFinish", Shown());
		Assert.True(FigGame.paused);
		// On the finish page, up and accept leave the sales pages.
		Keys("MenuUp", "Fire1");
		Assert.Equal("Main", Shown());
		Assert.False(FigGame.paused);
	}

	[Fact]
	public void Store_RefundCancelAndAmazonUpdatesSetTheMechaItemAndTheFullGame()
	{
		PlayerPrefs.SetInt("DLC_" + Mecha, 1);
		PlayerPrefs.SetInt("Level", 4);
		Boot();
		Assert.True(MechaUnlocked());
		// A refund locks Mecha again and writes 0 to its key.
		Raise("purchaseRefundedEvent", Mecha, "");
		Assert.False(MechaUnlocked());
		Assert.Equal(0, PlayerPrefs.GetInt("DLC_" + Mecha));
		// A store update carrying a receipt for Mecha unlocks it again.
		Raise("purchaseUpdatesRequestSuccessfulEvent", new List<string>(), new List<AmazonReceipt> { new AmazonReceipt(Mecha) });
		Assert.True(MechaUnlocked());
		Assert.Equal(1, PlayerPrefs.GetInt("DLC_" + Mecha));
		Raise("purchaseCancelledEvent", Mecha, "");
		Assert.False(MechaUnlocked());
		// Refunding the full game turns demo mode on and resets the saved level from 4 to 1.
		Raise("purchaseRefundedEvent", "smw_unlockfullgame", "");
		Assert.True(SMW_DataManager.instance.isDemoMode);
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		// A receipt under a second full-game ID also clears demo mode.
		Raise("purchaseUpdatesRequestSuccessfulEvent", new List<string>(), new List<AmazonReceipt> { new AmazonReceipt("smwxmas2_unlockfullgame") });
		Assert.Equal(0, PlayerPrefs.GetInt("DemoMode"));
		FigMenu oldMain = Menu("Main");
		// Cancelling the full game reloads the menu scene, with demo mode back on.
		Raise("purchaseCancelledEvent", "smw_unlockfullgame", "");
		Engine.RunFrames(2);
		Assert.True(oldMain == null);
		Assert.True(SMW_DataManager.instance.isDemoMode);
		Assert.Equal("Main", Shown());
		// Finishing a restore unlocks Mecha again after the cancel above locked it.
		Raise("restoreTransactionsFinished");
		Engine.RunFrames(2);
		Assert.True(MechaUnlocked());
		Assert.Equal("Main", Shown());
	}

	[Fact]
	public void Purchase_PaidItemsUnlockMechaAndTheFullGameThenReloadTheMenu()
	{
		PlayerPrefs.SetInt("DemoMode", 1);
		PlayerPrefs.SetInt("Level", 4);
		Boot();
		FigMenu oldMain = Menu("Main");
		// The event carries the item ID and a price.
		Raise("purchaseSucceededEvent", Mecha, 0.99f);
		Engine.RunFrames(2);
		Assert.True(oldMain == null);
		Assert.True(MechaUnlocked());
		// Buying the full game turns demo off and resets the saved level from 4 to 1; the reloaded
		// Main hides its demo label.
		Raise("purchaseSucceededEvent", "smw_unlockfullgame", 0.99f);
		Engine.RunFrames(2);
		Assert.False(SMW_DataManager.instance.isDemoMode);
		Assert.Equal(1, SMW_DataManager.instance.level);
		Assert.False(Menu<SMW_MenuMain>("Main").demoText.gameObject.activeSelf);
	}

	[Fact]
	public void Purchase_FailScreenPausesInputForASecondThenHides()
	{
		Boot();
		// The fail screen is hidden at boot, so Menu's search of inactive objects is what finds
		// it.
		FigMenu fail = Menu("PurchasingFail");
		fail.Show();
		// The checks at 50 and 70 frames bracket the one-second hold.
		Engine.RunFrames(50);
		Assert.True(FigInputManager.instance.pauseInput);
		Assert.True(fail.gameObject.activeSelf);
		Engine.RunFrames(20);
		Assert.False(FigInputManager.instance.pauseInput);
		Assert.False(fail.gameObject.activeSelf);
	}

	// ---- Game services ----

	[Fact]
	public void GameServices_SignedOutBoardsAskToSignInAndTheLoginReachesThePluginManager()
	{
		// Demo mode boots without signing in to game services.
		PlayerPrefs.SetInt("DemoMode", 1);
		Boot();
		FigButton board = Menu<SMW_MenuMain>("Main").leaderboardButton.GetComponent<FigButton>();
		// The first press only asks for the login and turns game services on; the second then
		// opens the board.
		string log = Capture(() => board.Accept());
		Assert.Contains("Show Login Screen!", log);
		Assert.DoesNotContain("GameServices: show leaderboard", log);
		Assert.True(SMW_PluginManager.instance.isGameServicesActive);
		Assert.Contains("GameServices: show leaderboard", Capture(() => board.Accept()));
	}

	[Fact]
	public void GameServices_PauseMenuOpensTheLeaderboardOfTheModeAndWormAndTheAchievements()
	{
		PlayerPrefs.SetInt("GameMode", (int)SMW_GameMode.TimeAttack);
		PlayerPrefs.SetInt("DLC_" + Mecha, 1);
		PlayerPrefs.SetInt("WormType", (int)WormType.Mecha);
		Boot();
		// The game scene is loaded straight from the booted menu, so the saved mode, worm and
		// unlock are in effect.
		Engine.LoadScene("SMW_Main");
		Engine.RunFrames(5);
		Menu("Pause").ButtonRelease("PauseAndShow", null);
		Engine.RunFrames(2);
		Assert.Equal("Pause", Shown());
		// In the pause menu: down to the leaderboard, then down to the achievements.
		string log = Capture(() => Keys("MenuDown", "Fire1", "MenuDown", "Fire1"));
		// The board name is built from the mode ("Time") and the worm ("_Mecha").
		Assert.Contains("GameServices: show leaderboard SMW_MAIN_Time_Mecha", log);
		Assert.Contains("GameServices: show achievements", log);
	}
}
