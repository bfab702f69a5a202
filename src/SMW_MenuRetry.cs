/*
 * Game-over screen. Show hides the gameplay HUD, switches to retry music and labels the outcome by
 * game mode. It posts the score to a leaderboard chosen by mode and worm type, sends analytics
 * when enabled, then saves, syncs and pauses the game. In demo Time Attack it counts plays and on
 * every third one swaps itself for the sale screen. Retry reloads the gameplay scene. Exit stores
 * the Adventure level that was reached and returns to the menu scene.
 */
using UnityEngine;

public class SMW_MenuRetry : FigMenu
{
    public FigSpriteLabel messageText;
    public FigSpriteLabel score;
    public GameObject loadingScreen;
    public FigMenu saleScreen;
    public override void Show()
	{
		base.Show();
		
        MonoSingleton<SMW_HUDManager>.instance.HideControls();
        MonoSingleton<SMW_HUDManager>.instance.HideGameplayHUD();

        SoundManager.instance.StopAll(1.5f);
        SoundManager.instance.StopMusic();
        SoundManager.instance.PlayMusic("BGM - Retry");

        if (SMW_DataManager.instance.gameMode == SMW_GameMode.Adventure)
        {
            messageText.text = "You Died!";
            if (SMW_DataManager.instance.wormType == WormType.Standard)
            {
                // Four leaderboard names cover the two modes and two worm types; any other worm
                // type posts nothing.
                FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Adv", SMW_Player.instance.cScore);
            }
            else if (SMW_DataManager.instance.wormType == WormType.Mecha)
            {
                FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Adv_Mecha", SMW_Player.instance.cScore);
            }
            if (SMW_PluginManager.instance.analytics)
            {
                GA.API.Design.NewEvent("Adventure Score", SMW_Player.instance.cScore, Vector3.zero);
                GA.API.Design.NewEvent("Adventure Level", SMW_Spawner.instance.cLevel, Vector3.zero);
            }
        }
        else if (SMW_DataManager.instance.gameMode == SMW_GameMode.TimeAttack)
        {
            messageText.text = "Game Over!";
            if (SMW_DataManager.instance.wormType == WormType.Standard)
            {
                FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Time", SMW_Player.instance.cScore);
            }
            else if (SMW_DataManager.instance.wormType == WormType.Mecha)
            {
                FigSync.instance.SetLeaderboardScoreWithName("SMW_MAIN_Time_Mecha", SMW_Player.instance.cScore);
            }
			
            if (SMW_PluginManager.instance.analytics)
            {
                GA.API.Design.NewEvent("Time Attack Score", SMW_Player.instance.cScore, Vector3.zero);
            }
        }
		
		score.text = SMW_Player.instance.cScore.ToString();
		
		FigSync.instance.Save();
		FigSync.instance.Sync();
		// Hide undoes this pause, so leaving through Hide resumes the game.
		FigGame.instance.PauseGame();
        
        if (SMW_DataManager.instance.isDemoMode && SMW_DataManager.instance.gameMode == SMW_GameMode.TimeAttack)
        {
            SMW_DataManager.instance.demoModeTimesPlayed += 1;
            // The counter climbs 1, 2, 3; at 3 it resets to 0 and the sale screen replaces this
            // one, so the save below stores either the raised count or the reset.
            if (SMW_DataManager.instance.demoModeTimesPlayed >= 3)
            {
                SMW_DataManager.instance.demoModeTimesPlayed = 0;
                Hide();
                saleScreen.Show();
            }
            SMW_DataManager.instance.Save();
        }
	}
	
	public override void Hide()
	{
		FigGame.instance.UnpauseGame();
		base.Hide();
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		switch (inID) 
		{
		case "Option_Retry":
                loadingScreen.SetActive(true);
			Hide();
			Application.LoadLevel("SMW_Main");
			break;
		case "Option_Exit":
			if (SMW_DataManager.instance.gameMode == SMW_GameMode.Adventure)
			{
				// Only Adventure keeps progress here: the spawner's current level becomes the
				// stored level before the save.
				SMW_DataManager.instance.level = SMW_Spawner.instance.cLevel;
			}
			SMW_DataManager.instance.Save();
            loadingScreen.SetActive(true);
			Hide();
			Application.LoadLevel("SMW_Menu");
			break;
		}
	}
}
