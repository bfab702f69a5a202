/*
 * Multi-page sales carousel. Show resets time scale, hides the slider button for buttonPressDelay
 * seconds, stops audio, hides the HUD when present and pauses. Highlighting a page sets its title
 * and text and swaps the Christmas background for the main one. Releasing page 0 or 1 shifts the
 * carousel forward. Releasing page 2 or highlighting page 3 opens the finish page and hides this
 * one.
 */
using UnityEngine;

public class SMW_MenuSalesPage : FigMenu
{	
	public FigSpriteLabel titleText;
	public FigSpriteLabel page0Text;
	public FigSpriteLabel page1Text;
	public FigSpriteLabel page2Text;
	public FigSpriteLabel page2bText;
	public GameObject xmas2BG0;
	public GameObject xmas2BG1;
	public GameObject xmas2BG2;
	public GameObject mainBG0;
	public GameObject mainBG1;
	public GameObject mainBG2;
	public FigMenu salesPageFinish;
	public FigButton sliderButton;
	/// <summary>
	/// Step passed to ShiftCarousel; Show and the page-0 release set it to 1.
	/// </summary>
	public int slideDir;
	public bool endPage;
	public float buttonPressDelay;
	
	public override void Show()
	{
		base.Show();
		Time.timeScale = 1;
		sliderButton.gameObject.SetActive(false);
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
			sliderButton.ShiftCarousel(slideDir);
			
			break;
		case "Option_Screen01":
			
			Debug.Log("Screen01");
			// Uses whatever slideDir holds; nothing in this class sets it to anything but 1.
			sliderButton.ShiftCarousel(slideDir);
			
			break;
		case "Option_Screen02":
			
				Debug.Log("Screen02");
				salesPageFinish.Show();
				Hide();
				break;
		}
	}
	
	public override void ButtonHighlight(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - Carousel");
		switch (inID) 
		{
		case "Option_Screen00":
			
			Debug.Log("Screen00");
			titleText.text = "THANK YOU FOR PLAYING";
			page0Text.text = "Full Version Includes:\n" +
				"- 24 Action Packed Levels\n"+
				"- 2 Game Modes\n" +
				"- Extended Time Attack Mode\n" +
				"- Leaderboards and Achievements";
			// Every page turns on only the main background, so the Christmas variants stay hidden
			// whatever state they were in before.
			xmas2BG0.SetActive(false);
			mainBG0.SetActive(true);
			break;
		case "Option_Screen01":
			
			Debug.Log("Screen01");
			titleText.text = "SUPER MEGA WORM!";
			xmas2BG1.SetActive(false);
			mainBG1.SetActive(true);
			break;
		case "Option_Screen02":
			
			page2bText.active = false;
			titleText.text = "ALSO AVAILABLE ON";
			xmas2BG2.SetActive(false);
			mainBG2.SetActive(true);
			break;
		case "Option_Screen03":
			
                endPage = true;
                salesPageFinish.Show();
                Hide();
			
            break;
		}
	}
}
