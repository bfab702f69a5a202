/*
 * First page of the Mecha sales flow. Show restores time scale, stops audio, hides the HUD when
 * one exists, pauses the game and keeps the slider button hidden for buttonPressDelay seconds.
 * Releasing that button shows mainScreen and hides this page.
 */
using UnityEngine;

public class SMW_MenuSalesMechaPage : FigMenu
{
	
	public FigMenu salesPageFinish;
	public FigMenu mainScreen;
	public FigButton sliderButton;
	public int slideDir;
	public bool endPage;
	public float buttonPressDelay;
	public FigSpriteLabel titleText;
	
	public override void Show()
	{
		base.Show();
		Time.timeScale = 1;
		titleText.text = "Finish Adventure Mode";
		sliderButton.gameObject.SetActive(false);
		// Invoke finds the method by its name string, so renaming SetButtonOn would leave the
		// button hidden for good.
		Invoke("SetButtonOn",buttonPressDelay);
		if (MonoSingleton<SMW_HUDManager>.instance != null)
		{
			MonoSingleton<SMW_HUDManager>.instance.HideControls();
			MonoSingleton<SMW_HUDManager>.instance.HideGameplayHUD();
		}
		SoundManager.instance.StopAll(1.5f);
		SoundManager.instance.StopMusic();
        FigGame.paused = true;
		endPage = false;
		slideDir = 1;
	}
	
	void SetButtonOn()
	{
		sliderButton.gameObject.SetActive(true);
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		switch (inID) 
		{
		case "Option_Screen00":
			
			Debug.Log("Screen01");
			slideDir = 1;
			mainScreen.Show();
			Hide();
			break;
		}
	}
	
	public override void ButtonHighlight(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - Carousel");
	}
}
