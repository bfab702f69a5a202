/*
 * Handles a finished store purchase. For either full-game unlock ID, or the Mecha unlock ID, it
 * saves player data, clears the game pause flag, reloads the main menu scene and hides itself.
 * Show puts time back at normal speed.
 */
using UnityEngine;

public class SMW_MenuPurchasingComplete : FigMenu
{
	public GameObject loadingScreen;
	
	public override void Show()
	{
		base.Show();
		Time.timeScale = 1;
	}
	
	public override void Hide()
	{
		base.Hide();
		FigInputManager.instance.pauseInput = false;
	}
	
	public override void ProductPurchased(string inName, float inPrice)
	{
		Debug.Log("SOLD! "+inName);
		// Input stays paused from here until Hide runs; an ID that matches no case leaves it
		// paused.
		FigInputManager.instance.pauseInput = true;
		switch(inName)
		{
            case "smw_mechawojira":
				Debug.Log("Unlocked Mecha Wojira!");
				SMW_DataManager.instance.Save();
				FigGame.paused = false;
                Application.LoadLevel("SMW_Menu");
                Hide();
				break;
            case "smwxmas2_unlockfullgame":
			case "smw_unlockfullgame":
				Debug.Log("Unlocked Full Game!");
				SMW_DataManager.instance.level = 1;
				SMW_DataManager.instance.isDemoMode = false;
				SMW_DataManager.instance.Save();
				FigGame.paused = false;
				Application.LoadLevel("SMW_Menu");
				Hide();
				break;
		}
	}
	
}
