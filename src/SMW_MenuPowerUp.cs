using UnityEngine;

public class SMW_MenuPowerUp : FigMenu 
{
	private bool buttonPressed = false;
	
	public FigSpriteLabel labelName;
	public FigSpriteLabel labelDescription;
	public FigSpriteLabel labelInstructions;
	
	public FigButton bgButton;
	
	public float buttonPressDelay;
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show()
	{
		base.Show();
		
		buttonPressed = false;
		
		bgButton.gameObject.SetActive(false);
		Invoke("SetButtonOn", buttonPressDelay);
		
		if(!FigGame.paused)
		{
			SoundManager.instance.PauseMusic();
			
			MonoSingleton<SMW_HUDManager>.instance.HideControls();
			
			SMW_DataManager.instance.Save();
			FigSync.instance.Save();
			
			FigGame.paused = true;
		}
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
			//Achievements
			case "Option_Achievements":
			
			break;
			
			case "PauseAndShow":
			
			Show();
			
			break;
			
			//Back
			case "UnpauseAndHide":
			
			//Resume Music
			SoundManager.instance.ResumeMusic();
			
			MonoSingleton<SMW_HUDManager>.instance.ShowControls();
			
			//Unpause Game
			FigGame.instance.UnpauseGame();
			
			Hide();
			
			break;			
		}
	}
}
