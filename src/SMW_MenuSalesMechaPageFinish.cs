/*
 * Purchase page for the Mecha worm. Show makes the iOS button set the highlight set, highlights
 * its first entry and reveals Restore. Buy starts the DLC purchase, More Info opens a web page,
 * Restore asks the store to restore purchases, and Back returns to worm selection; Hide unpauses
 * the game.
 */
using UnityEngine;

public class SMW_MenuSalesMechaPageFinish : FigMenu
{
	public FigSpriteLabel titleText;
	public GameObject loadingScreen;
    public FigMenu wormSelectScreen;
    public GameObject restoreButton;
    public FigMenuHighlight[] iOSbuttons;
    public FigMenuHighlight[] normalButtons;
	
	public override void Show()
	{
        base.Show();
        highlightButtons = iOSbuttons;
        // Needs at least one entry in iOSbuttons, or index 0 throws.
        highlightButtons[0].button.highlighted = true;
		restoreButton.SetActive(true);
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
            FigSync.instance.PurchaseDLCWithName("smw_mechawojira");
            break;
		case "Option_MoreInfo":
			Debug.Log("More Info");
			Application.OpenURL("https://www.youtube.com/watch?v=sE_S8RUavpY");
			break;
		case "Option_Restore":
			Debug.Log("Restore");
			FigSync.instance.RestorePurchases();
			break;
		case "Option_Back":
			Debug.Log("Back");
            wormSelectScreen.Show();
			Hide();
			break;
		}
	}
	
	public override void ButtonHighlight(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - Carousel");
	}
}
