/*
 * Runs the end-of-adventure screen as a timed three-page sequence. Show records the finished run,
 * marks a DLC item owned, resets the saved level to 1, saves and syncs, then schedules Page2 after
 * 6 seconds. Page2 schedules Page3 after 8 seconds, and Page3 schedules SetButtonOn after 4, so
 * the exit button appears about 18 seconds after Show. The three labels are reused and faded in
 * again on each page.
 */
using UnityEngine;

public class SMW_MenuEnd : FigMenu 
{
	bool buttonPressed = false;
	
	public FigSpriteLabel endText1;
	public FigSpriteLabel endText2;
	public FigSpriteLabel endText3;
	
	public FigButton bgButton;
	
	public GameObject loadingScreen;
	
	public GameObject debrisSpawner;
	
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// The exit button stays hidden until SetButtonOn, so it cannot be pressed before the pages
		// finish; the debris spawner waits for Page2.
		bgButton.gameObject.SetActive(false);
		debrisSpawner.gameObject.SetActive(false);
		
		endText1.text = "Conglaturation!!!";
		endText2.text = "You Destroyed the";
		endText3.text = "Human Infestion!";
	}
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show()
	{
		base.Show();
		
		// Clears the shared pause flag; the pause and power-up menus only pause when this flag is
		// false.
		FigGame.paused = false;
		
		SoundManager.instance.PlayMusic("BGM - Ending");
		
		buttonPressed = false;
		
		if(SMW_PluginManager.instance.analytics)
		{
			GA.API.Design.NewEvent("Adventure Complete", SMW_Player.instance.cScore, Vector3.zero);
		}
		
		//Register Score
		if(SMW_DataManager.instance.wormType == WormType.Wojira)
		{
			// Only Wojira and Mecha submit a score; any other worm type skips the leaderboard.
			FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Adv", SMW_Player.instance.cScore);
		}
		else if(SMW_DataManager.instance.wormType == WormType.Mecha)
		{
			FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Adv_Mecha", SMW_Player.instance.cScore);
		}
		
		FigSync.instance.SetAchievementPercentWithName("SMW_MAIN_BeatGame", 100, false);
		
		//Show Texts
		endText1.GetComponent<FigTween>().PlayEvent("Fade");
		endText2.GetComponent<FigTween>().PlayEvent("Fade");
		endText3.GetComponent<FigTween>().PlayEvent("Fade");
		
		//Earn Skin
		Debug.Log ("EARNED: Mecha Wojira!");
		
		FigSyncDLCItem Item1 = null;
		
		Item1 = FigSync.instance.GetDLCItemWithAppleID("com.torsavia.megaworm.mechawojira");
		
		// Marks the item owned locally before the saves below run.
		Item1.purchased = true;
		
		//Reset game progress
		SMW_DataManager.instance.level = 1;
		
		//Save Data
		SMW_DataManager.instance.Save();
		FigSync.instance.Save();

		FigSync.instance.Sync();
		
		//Schedule Next Page
		Invoke("Page2", 6);
	}
	
	/// <summary>
	/// Second page: blanks the first label, starts the debris spawner and shows the final score,
	/// e.g. a cScore of 12500 appears as "12500".
	/// </summary>
	void Page2()
	{
		endText1.text = string.Empty;
		
		debrisSpawner.gameObject.SetActive(true);
		
		endText2.text = "FINAL SCORE";
		endText3.text = SMW_Player.instance.cScore.ToString();
		
		//Show Texts
		endText1.GetComponent<FigTween>().PlayEvent("Fade");
		endText2.GetComponent<FigTween>().PlayEvent("Fade");
		endText3.GetComponent<FigTween>().PlayEvent("Fade");
		
		Invoke("Page3", 8);
	}
	
	/// <summary>
	/// Last page: hides the first and third labels, leaving only the second for the closing text.
	/// </summary>
	void Page3()
	{
		endText1.gameObject.SetActive(false);
		endText3.gameObject.SetActive(false);
		
		endText2.text = "Fin.";
		
		endText2.GetComponent<FigTween>().PlayEvent("Fade");
		
		Invoke("SetButtonOn",4);
	}

	void SetButtonOn()
	{
		bgButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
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
			case "Option_Exit":
				
			loadingScreen.SetActive(true);
			// The loading screen is activated before the scene load so it covers the switch.
			Application.LoadLevel("SMW_Menu");			
			
			Hide();
			
			break;
		}	
	}
}
