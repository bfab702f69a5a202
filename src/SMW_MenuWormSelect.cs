/*
 * Worm picker between the start menu and the mode menu. Show moves the back arrow on TV. In demo
 * mode it dims the Mecha egg to 25% alpha and gives its button an ID no case handles; otherwise
 * the egg is opaque and the button works. Picking a worm stores its type, saves and opens mode
 * selection. Picking Mecha without the unlock opens the sales page instead. Hide always saves.
 */
using UnityEngine;

public class SMW_MenuWormSelect : FigMenu
{
	public FigMenu loadingScreen;
	public FigMenu modeMenu;
    public FigMenu startMenu;
    public FigMenu salePageMenu;
    public Transform backArrow;
    public FigButton mechaButton;
    public FigSprite mechaEgg;
    
    public override void Show()
    {
       base.Show();

        if (FigPlatformManager.instance.isTV)
        {
            backArrow.localPosition = new Vector3(48, -48, backArrow.localPosition.z);
        }

        if (SMW_DataManager.instance.isDemoMode)
        {
            mechaButton.gameID = "Option_";
            mechaEgg.color = new Color(
                mechaEgg.color.r,
                mechaEgg.color.g,
                mechaEgg.color.b,
                0.25f);
        }
        else
        {
            mechaButton.gameID = "Option_Mecha";
            mechaEgg.color = new Color(
                mechaEgg.color.r,
                mechaEgg.color.g,
                mechaEgg.color.b,
                1f);
        }
    }

	public override void Hide()
	{
		base.Hide();
		SMW_DataManager.instance.Save();
	}
	
    public override void ButtonHighlight(string inID, FigButton inButton)
    {
        SoundManager.instance.PlaySFX("Menu - Carousel");
    }

	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		switch (inID) 
		{
		case "Option_Wojira":
			SMW_DataManager.instance.wormType = WormType.Standard;
			// Save runs again in Hide, so the type is saved twice on this path.
			SMW_DataManager.instance.Save();
			modeMenu.Show();
			Hide();
			break;
		case "Option_Mecha":

                // Both branches fall through to Hide below, so this menu closes whether the sales
                // page or the mode menu opened.
                if (!FigSync.instance.IsItemUnlockedWithID("com.torsavia.megaworm.mechawojira"))
                {
                    //unlock mecha purchase option
                    salePageMenu.Show();
                }
                else
                {
                    SMW_DataManager.instance.wormType = WormType.Mecha;
                    SMW_DataManager.instance.Save();
                    modeMenu.Show();
                }
                
			
			Hide();
			break;
		case "Option_Back":
			startMenu.Show();
            Hide();
			break;
		}
	}
	
}
