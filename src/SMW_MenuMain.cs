/*
 * Controls the main menu. Show resets the logo and background sprites, scales the logos for TV or
 * tablet and sets up the bottom row by the demo flag. Demo builds show the demo label and the
 * unlock button. Full builds relabel that same button "Exit" and change its gameID to Option_Exit.
 * MenuButtonRelease sends Start to worm select, Unlock to the sales page, and achievements and
 * leaderboards to game services or their login. Exit goes to the shared confirm screen, and
 * ConfirmYes saves and quits.
 */
using UnityEngine;

public class SMW_MenuMain : FigMenu 
{	
	public FigMenu confirmScreen;
	
	public FigSprite logoSpriteMain;
	public FigSprite logoSpriteXmas2;
	public FigSprite bgSprite;
	
	public FigSpriteLabel demoText;
	public FigSpriteLabel unlockText;
	
	public FigMenu salesPage;
	public FigMenu levelSelect;
	public FigMenu wormSelect;
	public FigMenu modeSelect;
	
	public GameObject unlockButton;
	public GameObject leaderboardButton;
	public GameObject achievementButton;
	public GameObject exitButton;
	
	public FigSprite leaderboardSprite;
	public FigSprite achievementSprite;
	public FigSprite unlockButtonSprite;
	
	public GameObject gSignIn;
		
	
	public FigButton[] lockSetButton;
	public FigButton[] unlockSetButton;	
	public FigButton[] noGameServiceSetButton;
		
	
	public override void Show()
	{
		base.Show();
		
		Debug.Log("MAIN VERSION!");
		
		//Holidays!
		logoSpriteXmas2.gameObject.SetActive(false);
		logoSpriteMain.gameObject.SetActive(true);
		bgSprite.gameObject.SetActive(false);
		
		//Old Tablets!
		if(FigPlatformManager.instance.isTV)
		{
			// TV logos grow to 1.1 and tablet logos shrink to 0.9; TV is checked first, so a
			// device reporting both gets 1.1.
			logoSpriteMain.scale = new Vector2(1.1f, 1.1f);
			logoSpriteXmas2.scale = new Vector2(1.1f, 1.1f);
		}
		else if(FigPlatformManager.instance.isTablet)
		{
			logoSpriteMain.scale = new Vector2(0.9f, 0.9f);
			logoSpriteXmas2.scale = new Vector2(0.9f, 0.9f);
		}
			
	
		//Demo Mode
		Debug.Log("DEMO MODE: "+SMW_DataManager.instance.isDemoMode);
			
		if(SMW_DataManager.instance.isDemoMode)
		{
			// Both branches give the second highlight row the lockSetButton array, so
			// highlightButtons must have at least two entries.
			this.highlightButtons[1].horizButtons = lockSetButton;
			
			
			demoText.gameObject.SetActive(true);
			
			unlockButton.SetActive(true);
			
			leaderboardButton.SetActive(false);
			achievementButton.SetActive(false);
			
			gSignIn.SetActive(false);
		}
		else //Full Version
		{	
			this.highlightButtons[1].horizButtons = lockSetButton;

			unlockText.text = "Exit";
			
			//Show Buttons
			unlockButton.SetActive(true);
			// With the gameID changed, a release on this button reaches the Option_Exit case
			// instead of Option_Unlock.
			unlockButton.GetComponent<FigButton>().gameID = "Option_Exit";
			
			demoText.gameObject.SetActive(false);
			
			leaderboardButton.SetActive(false);
			achievementButton.SetActive(false);
			
			gSignIn.SetActive(false);
		}
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	/// <summary>
	/// Raises the carousel event.
	/// </summary>
	/// <param name="inID">In I.</param>
	/// <param name="inButton">In button.</param>
	public override void ButtonHighlight(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - Carousel");
		
		switch(inID)
		{
			case "Menu_":
			
			break;
		}
	}
	
	/// <summary>
	/// Raises the menu button release event.
	/// </summary>
	/// <param name="inID">In I.</param>
	/// <param name="inButton">In button.</param>
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		Debug.Log("Menu item pressed: " + inID);
		
		switch(inID)
		{
			case "Option_Start":
			
			wormSelect.Show();
				
			Hide();
			
			break;
			
			case "Option_Unlock":
			
			Debug.Log("Unlock!");
			
			salesPage.Show();
				
			Hide();
			
			break;

			case "Option_Achievements":
			
			// Without an authenticated session, both the achievement and the leaderboard button
			// start the login flow instead of opening a board.
			if(SMW_PluginManager.instance.IsGameServiceAuthenicated())
			{
				Debug.Log("Show Achievements!");
				
				FigSync.instance.ShowAchievementBoard();
			}
			else
			{
				Debug.Log("Show Login Screen!");
				
				FigSync.instance.LoginToGameServices();
			}
			
			break;
			
			case "Option_Leaderboard":

			if(SMW_PluginManager.instance.IsGameServiceAuthenicated())
			{		
				Debug.Log("Show Leaderboard!");
				
				FigSync.instance.ShowLeaderboard();
			}
			else
			{
				Debug.Log("Show Login Screen!");
				
				FigSync.instance.LoginToGameServices();
			}
			
			
			break;
			
			//Exit!
			case "Option_Exit":
			
			Debug.Log("Exit!");
			
			// The menu hides itself, then the confirm screen gets the prompt and this menu as its
			// caller before it is shown.
			Hide();
			
			confirmScreen.GetComponent<SMW_MenuConfirm>().SetConfirmMenu("Are you sure you want to exit?", this);
			confirmScreen.Show();
			break;
		}
	}
	
	/// <summary>
	/// Confirms the yes.
	/// </summary>
	public void ConfirmYes()
	{	
		//Save Data
		SMW_DataManager.instance.Save();
		// Game data and sync data are both saved before Application.Quit, which closes the app in
		// a built player and does nothing in the editor.
		FigSync.instance.Save();
		
		//Exit!
		Application.Quit();
	}
}
