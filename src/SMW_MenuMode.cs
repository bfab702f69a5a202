/*
 * Mode select screen shown after a worm is chosen. Show displays the saved adventure and
 * time-attack scores for the current worm type, shows its egg, and switches between a fresh start
 * and a continue state by the saved level. Every path into gameplay stops the music over one
 * second, hides the debris and stores the game mode and progression name in SMW_DataManager. It
 * then saves, unpauses and loads the SMW_Main scene behind the loading screen. A new adventure
 * goes through the confirm menu first, and only ConfirmYes resets the level to 1.
 */
using UnityEngine;

public class SMW_MenuMode : FigMenu 
{
	//Text
	public FigButton newAdvButton;
	
	public FigSpriteLabel advText;
	public FigSpriteLabel advScore;
	public FigSpriteLabel timeScore;
		
	//Menu
	public FigMenu confirmMenu;
	public FigMenu startMenu;

	public FigMenu levelSelectMenu;
	public FigMenu wormSelectMenu;
	
	public FigMenu loadingScreen;
	
	public GameObject quadDebrisManager;
	
	//Egg
	public GameObject wojiraEgg;
	public GameObject mechaEgg;
	public GameObject eggBG;
	
	
	//Arrow
	public Transform backArrow;
	
	public bool moveOnce;
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show()
	{
		base.Show();
		
		if(FigPlatformManager.instance.isTV)
		{
			backArrow.localPosition = new Vector3(48, -48, backArrow.localPosition.z);
		}
		
		//Set Egg
		eggBG.SetActive(true);
		if(SMW_DataManager.instance.wormType == WormType.Wojira)
		{		
			// Best scores are read from the leaderboard store by worm type, e.g. a Mecha player
			// sees the _Mecha boards.
			advScore.text = FigSync.instance.GetLeadboardScoreWithName("SMW_MAIN_Adv").ToString();
			timeScore.text = FigSync.instance.GetLeadboardScoreWithName("SMW_MAIN_Time").ToString();
			
			wojiraEgg.SetActive(true);
			mechaEgg.SetActive(false);
		}
		else if(SMW_DataManager.instance.wormType == WormType.Mecha)
		{
			advScore.text = FigSync.instance.GetLeadboardScoreWithName("SMW_MAIN_Adv_Mecha").ToString();
			timeScore.text = FigSync.instance.GetLeadboardScoreWithName("SMW_MAIN_Time_Mecha").ToString();
			
			wojiraEgg.SetActive(false);
			mechaEgg.SetActive(true);
		}
	
		
		//Continue
		if(SMW_DataManager.instance.level > 1)
		{
			// A saved level above 1 means a run is in progress, so the adventure button reads
			// Continue and the separate new-adventure button appears.
			advText.text = "Continue";
			
			newAdvButton.gameObject.SetActive(true);

			if(FigPlatformManager.instance.isTablet && !moveOnce)
			{
				moveOnce = true;
				
				// On tablets the button shifts 14 units right only once; moveOnce keeps later Show
				// calls from moving it further.
				newAdvButton.transform.position = new Vector3(newAdvButton.transform.position.x + 14 , newAdvButton.transform.position.y, newAdvButton.transform.position.z);
			}
		}
		else
		{
			advText.text = "Adventure";

			// At level 1 the intro is flagged to play, and with nothing to restart the
			// new-adventure button stays hidden.
			SMW_DataManager.instance.showIntro = true;
			
			newAdvButton.gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Picks the progression by demo flag; both adventure paths call this before saving.
	/// </summary>
	private void SetAdventureMode()
	{
		if(SMW_DataManager.instance.isDemoMode)
		{
			SMW_DataManager.instance.progressionName = "Standard_Demo";
		}
		else
		{
			SMW_DataManager.instance.progressionName = "Standard_Adventure";
		}		
	}
	
	/// <summary>
	/// Confirms the yes.
	/// </summary>
	public void ConfirmYes()
	{
		//Stop Music
		SoundManager.instance.StopMusic(1f);

		
		SMW_DataManager.instance.gameMode = SMW_GameMode.Adventure;
		SetAdventureMode();
		// Setting level 1 before Save is what makes this a new adventure rather than a continue.
		SMW_DataManager.instance.level = 1;
		SMW_DataManager.instance.Save();

		FigGame.instance.UnpauseGame();
		
		// Hides the menu debris before the scene change.
		quadDebrisManager.active = false;
		
		//Fade Out
		loadingScreen.Show();

		Application.LoadLevel("SMW_Main");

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
		switch(inID)
		{
			//ADVENTURE
			case "Option_NewAdv":
			
			//Confirm
			confirmMenu.GetComponent<SMW_MenuConfirm>().SetConfirmMenu("Start a new Adventure?", this);
			confirmMenu.Show();
			
			Hide();
			break;
			
			//ADVENTURE
			case "Option_Adventure":

			SoundManager.instance.StopMusic(1f);
			
			quadDebrisManager.active = false;
			//Fade Out
			loadingScreen.Show();

			SMW_DataManager.instance.gameMode = SMW_GameMode.Adventure;
			SetAdventureMode();
			SMW_DataManager.instance.Save();

			FigGame.instance.UnpauseGame();
			
			//Fade Out
			loadingScreen.Show();
			
			Application.LoadLevel("SMW_Main");
				
			Hide();
			
			break;
			
			//TIME ATTACK
			case "Option_TimeAttack":
			
			SoundManager.instance.StopMusic(1f);
			
			quadDebrisManager.active = false;
			//Fade Out
			loadingScreen.Show();

			SMW_DataManager.instance.gameMode = SMW_GameMode.TimeAttack;
			// Time attack uses one fixed progression whether or not demo mode is on.
			SMW_DataManager.instance.progressionName = "Standard_TimeAttack";
			SMW_DataManager.instance.Save();
			
			FigGame.instance.UnpauseGame();
			
			//Fade Out
			loadingScreen.Show();
			Application.LoadLevel("SMW_Main");
				
			Hide();
			
			break;
			
			//Back
			case "Option_Back":
			
			wormSelectMenu.Show();
			
			Hide();
			
			break;
		}			
	}
}
