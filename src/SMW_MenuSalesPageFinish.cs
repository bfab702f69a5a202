/*
 * End page of the sales flow; every button plays a select sound. Buy and More Info open the same
 * web page. Exit resets the saved level to 1 when a spawner exists, shows the loading overlay,
 * loads the menu scene and hides, which unpauses the game.
 */
using UnityEngine;

public class SMW_MenuSalesPageFinish : FigMenu
{
	public FigSpriteLabel titleText;
	public GameObject loadingScreen;
	public bool winTryToPurchase;
	public string winReciept ="NONE";
	
	public override void Show()
	{
		base.Show();
	}
	
	public override void Hide()
	{
		base.Hide();
		FigGame.instance.UnpauseGame();
	}
	
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
        SoundManager.instance.PlaySFX("Menu - SelectItem");
		switch (inID) 
		{
		case "Option_Buy":
			Debug.Log("Buy");
			Application.OpenURL("http://torsavia.com/supermegaworm");
			break;
		case "Option_MoreInfo":
			Debug.Log("More Info");
			Application.OpenURL("http://torsavia.com/supermegaworm");
			break;
		case "Option_Exit":
			Debug.Log("Back");
				if(SMW_Spawner.instance != null)
				{
					SMW_DataManager.instance.level = 1;
			SMW_DataManager.instance.Save();
		}
			loadingScreen.active = true;
			Application.LoadLevel("SMW_Menu");
			
			Hide();
			break;
		}
	}
	
	
	public override void ButtonHighlight(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - Carousel");
	}

    public override void Update()
    {
        base.Update();
    }
}
