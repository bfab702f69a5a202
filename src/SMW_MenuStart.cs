/*
 * Main-menu startup. On Start it shows the main menu, syncs with the game service if
 * authenticated, applies the saved SFX and music volumes, starts menu music and re-enables input.
 */
using UnityEngine;

public class SMW_MenuStart : MonoBehaviour
{
	public FigMenu mainMenu;
	
	// Use this for initialization
	void Start () 
	{
		mainMenu.Show();
		if(SMW_PluginManager.instance.IsGameServiceAuthenicated())
		{
			Debug.Log("Syncing Game Social");
			FigSync.instance.Sync();
		}
		SoundManager.instance.SetSFXVol(SMW_DataManager.instance.sfxVol);
		SoundManager.instance.SetMusicVol(SMW_DataManager.instance.musicVol);
		AudioController.PlayMusic("BGM - MainMenu - Main");
		FigInputManager.instance.pauseInput = false;
    }
	
	void CreateStars()
	{
	}
	
	public void Update()
	{
    }
}
