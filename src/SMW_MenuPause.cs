/*
 * In-game pause menu. Show pauses only when the game isn't already paused: it pauses sounds, hides
 * the HUD and controls, and saves. It then always refreshes the high score and level labels from
 * the leaderboard that fits the game mode and worm type. UnpauseAndHide reverses the pause. Retry
 * clears the pause flag and hides without restoring the HUD. Exit goes through the confirm screen,
 * and its yes path saves adventure progress and loads the menu scene. The leaderboard button opens
 * currentLeaderBoard, which is set when the score is shown.
 */
using UnityEngine;

public class SMW_MenuPause : FigMenu 
{
	private bool musicMute = false;
	private bool sfxMute = false;
	private bool exit = false;
	
	public FigMenu confirmScreen;
	
	
	public GameObject mobileControlObject;
	public GameObject LevelObject;
	
	//High Score
	public FigSpriteLabel highScore;
	public FigSpriteLabel currentLevel;
	
	public FigSpriteLabel highScoreText;
	
	long hScore = 0;
	
	//Fader
	public GameObject Fader;
	public AudioSource exitSound;
	
	//Pause
	public GameObject pauseMenu;
	public GameObject eggObj;
	
	public bool buttonPressed;
	
	public string currentLeaderBoard;
	
	//Loading Screen
	public FigMenu loadingScreen;
	
	void Start()
	{
	}
	
	public override void Show()
	{
		base.Show ();
		
		// Re-arms the Retry guard each time the menu opens.
		buttonPressed = false;
		
		// Only acts when FigGame.paused is false, so an already paused game isn't paused or saved
		// again.
		if(!FigGame.paused)
		{
			SoundManager.instance.PauseAllSounds();
			
			FigGame.instance.PauseGame();
			
			MonoSingleton<SMW_HUDManager>.instance.HideControls();
			MonoSingleton<SMW_HUDManager>.instance.HideGameplayHUD();
			
			SMW_DataManager.instance.Save();
		}
		//Show High Scores
		ShowHighScore();
		
	}
	
	public override void Hide()
	{
		base.Hide ();
	}
	
	private void ShowHighScore()
	{
		//ShowScore
		string leaderboardName = "SMW_";
		string level = "00";
		
		//Adventure
		if(SMW_DataManager.instance.gameMode == SMW_GameMode.Adventure)
		{	
			if(SMW_DataManager.instance.wormType == WormType.Wojira)
			{
				leaderboardName = "SMW_MAIN_Adv";
			}
			else if(SMW_DataManager.instance.wormType == WormType.Mecha)
			{
				leaderboardName = "SMW_MAIN_Adv_Mecha";
			}
			
			// Adventure shows the saved level number, e.g. level 3 displays "3".
			level = SMW_DataManager.instance.level.ToString();
		}
		//Time Attack
		else if(SMW_DataManager.instance.gameMode == SMW_GameMode.TimeAttack)
		{	
			if(SMW_DataManager.instance.wormType == WormType.Wojira)
			{
				leaderboardName = "SMW_MAIN_Time";
			}
			else if(SMW_DataManager.instance.wormType == WormType.Mecha)
			{
				leaderboardName = "SMW_MAIN_Time_Mecha";
			}
			
			level = "Time";
			// Time attack has no level, so the level display is hidden and the text reads Time.
			LevelObject.SetActive(false);
		}
		
		Debug.Log("Showing Leaderboard for: "+leaderboardName);
		currentLeaderBoard = leaderboardName;
		
		highScore.text	= FigSync.instance.GetLeadboardScoreWithName(leaderboardName).ToString();
		currentLevel.text = level;
	}

	
	/// <summary>
	/// Confirms the yes.
	/// </summary>
	public void ConfirmYes()
	{
		// Unpauses before the scene change.
		FigGame.instance.UnpauseGame();
		
		//Save Data
		if(SMW_Spawner.instance != null)
		{
			if(SMW_DataManager.instance.gameMode == SMW_GameMode.Adventure)
			{
				// Only in adventure, and only when a spawner exists, the spawner's current level
				// is copied into the save; Mode then offers Continue for any level above 1.
				SMW_DataManager.instance.level = SMW_Spawner.instance.cLevel;
			}
		}
		
		SMW_DataManager.instance.Save();
		FigSync.instance.Save();
		
		//Fade Out
		loadingScreen.Show();
		Application.LoadLevel("SMW_Menu");
	}
	
	/// <summary>
	/// Raises the carousel event.
	/// </summary>
	/// <param name="inID">In I.</param>
	/// <param name="inButton">In button.</param>
	public override void ButtonHighlight(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - Carousel");
	}
	
	/// <summary>
	/// Raises the menu button release event.
	/// </summary>
	/// <param name="inID">In I.</param>
	/// <param name="inButton">In button.</param>
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - SelectItem");
	
		switch(inID)
		{
			//Achievements
			case "Option_Achievements":
			
			Debug.Log("Show Achievements!");
			
			if(FigSync.instance.IsGameServicesAuthorized())
			{
				FigSync.instance.ShowAchievementBoard();
			}
			else
			{
				FigSync.instance.LoginToGameServices();
			}
			
			break;
			
			//Leaderboard
			case "Option_Leaderboard":
			
			Debug.Log("Show Leaderboard!");
			
			if(FigSync.instance.IsGameServicesAuthorized())
			{
				FigSync.instance.ShowLeaderboardWithName(currentLeaderBoard);
			}
			else
			{
				FigSync.instance.LoginToGameServices();
			}
			
			break;
			
			//Notification Center
			case "Option_Notification":
			
			Debug.Log("Show Notification!");
			
			break;
			
			case "Option_Help":
			
			print("Help!");
				
			break;

			
			case "Option_Retry":
			
			// buttonPressed blocks repeated Retry presses until the next Show resets it.
			if(!buttonPressed)
			{
				buttonPressed = true;
				
				FigGame.paused = false;
				
				Hide();
			}
			
			break;
			
			case "PauseAndShow":
			
			Show();
			
			break;
			
			//Back
			case "UnpauseAndHide":
			
			//Unpause Game
			FigGame.instance.UnpauseGame();
			
			// With no egg object, music resumes unless slow motion is still running, and the
			// gameplay HUD returns; the controls come back either way.
			if(eggObj == null)
			{
				//Check if SLOW MOTION
				if(SMW_Player.instance.slowMoTimer <= 0)
				{
					//Resume Music
					SoundManager.instance.ResumeMusic();
				}

				MonoSingleton<SMW_HUDManager>.instance.ShowGameplayHUD();
			}
			
			MonoSingleton<SMW_HUDManager>.instance.ShowControls();
			
			Hide();
			
			break;	
			
			//Exit		
			case "Option_Exit":
			
			// The confirm screen gets the prompt and this menu as its caller before it is shown.
			confirmScreen.GetComponent<SMW_MenuConfirm>().SetConfirmMenu("Are you sure you want to quit?", this);
			confirmScreen.Show();
			Hide();
			
			break;
		}
	}
	
	public override void Update()
	{
		base.Update();
	}
}
