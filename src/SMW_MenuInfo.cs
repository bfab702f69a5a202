/*
 * Drives the info screen, whose buttons open external links, only log, or return to the main menu.
 * Show moves the back arrow on TV, swaps in the mobile highlight set with its first entry
 * selected, reveals the social buttons and prints the version as "Ver." followed by verNum.
 */
using UnityEngine;

public class SMW_MenuInfo : FigMenu 
{	
	public FigSpriteLabel versionText;
	public FigMenu mainMenu;
	public string verNum;
	
	public Transform backArrow;
	
	public GameObject socialNav;
	public GameObject moreGames;
	
	public FigMenuHighlight[] mobileSetButton;
	public FigMenuHighlight[] setTopButton;	
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show()
	{
		if(FigPlatformManager.instance.isTV)
		{
			// On TV the back arrow moves to local (48, -48) and keeps its own depth.
			backArrow.localPosition = new Vector3(48, -48, backArrow.localPosition.z);
		}
		
		base.Show();
		
		// Replaces the inherited highlight set; mobileSetButton needs at least one entry, or index
		// 0 throws.
		highlightButtons = mobileSetButton;
		highlightButtons[0].button.highlighted = true;
		
		socialNav.SetActive(true);
		
		
		versionText.text = "Ver."+verNum;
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
		SoundManager.instance.PlaySFX("Menu - SelectItem");
		
		// More Games and Credits only log; Back shows mainMenu before hiding this one.
		switch(inID)
		{
			case "Option_MoreGames":

			Debug.Log("More Games");
			
			break;
			
			case "Option_Credits":
			
			Debug.Log("Credits");
			
			break;
			
			case "Option_Support":
			
			Debug.Log("Support");
			Application.OpenURL("mailto:support@torsavia.com?subject=Support&body=");
			
			break;
			
			case "Option_Website":
			
			Debug.Log("Webisite!");
			Application.OpenURL("http://torsavia.com/");
			
			break;
			
			case "Option_Facebook":
			
			Debug.Log("Facebook");
			Application.OpenURL("https://www.facebook.com/pages/TorsaVia/126012137446122");
			
			break;
			
			case "Option_Twitter":
			
			Debug.Log("Twitter");
			Application.OpenURL("https://twitter.com/TorsaVia");
			
			break;
			
			case "Option_Back":
			
			mainMenu.Show();
			
			Hide();
			
			break;
		}				
	}
}
