using UnityEngine;

public class SMW_MenuLevel : FigMenu
{	
	public FigMenu loadingScreen;
	public FigMenu modeMenu;
	public FigMenu startMenu;

	public Transform backArrow;
	
	public GameObject xmas1;
	public FigSprite xmas1Sprite;
	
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
		
		if(SMW_DataManager.instance.isDemoMode)
		{
			xmas1.GetComponent<FigButton>().gameID = "Option_";
			
			xmas1Sprite.color = new Color(xmas1Sprite.color.r, xmas1Sprite.color.g, xmas1Sprite.color.b, 0.25f);	
		}
		else
		{
			xmas1.GetComponent<FigButton>().gameID = "Option_Stage1";
			
			xmas1Sprite.color = new Color(xmas1Sprite.color.r, xmas1Sprite.color.g, xmas1Sprite.color.b, 1.00f);
		}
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
			case "Option_Stage1":
			
			//Set Level
			SMW_DataManager.instance.stage = 1;
			
			modeMenu.Show();
			
			Hide();
	
			break;
			
			case "Option_Stage2":
			
			//Set Level
			SMW_DataManager.instance.stage = 2;			
			
			modeMenu.Show();
			
			Hide();
			
			break;
			
			case "Option_Back":

			startMenu.Show();
				
			Hide();
			
			break;
		}
	}
}
