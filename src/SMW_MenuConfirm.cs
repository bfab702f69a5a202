/*
 * A yes-or-no prompt for callingMenu, which SetConfirmMenu must set before a button is pressed.
 * "No" shows that menu again, and "Yes" reactivates it and sends it "ConfirmYes".
 */
using UnityEngine;

public class SMW_MenuConfirm : FigMenu
{
	public FigSpriteLabel confirmText;
	public FigMenu pauseScreen;
	
	public GameObject loadingScreen;
	
	
	public override void Show ()
	{
		base.Show();
	}
	
	public void SetConfirmMenu(string text, FigMenu inCallingMenu)
	{
		confirmText.text = text;
		callingMenu = inCallingMenu;
	}
	
	public override void MenuButtonRelease (string inID, FigButton inButton)
	{
		switch(inID)
		{
		case "Option_No":
			callingMenu.Show();
			Hide();
			break;
		case "Option_Yes":
			callingMenu.active = true;
			// SendMessage calls ConfirmYes on the caller's GameObject, so the calling menu must
			// provide that method.
			callingMenu.gameObject.SendMessage("ConfirmYes");
			Hide();
			break;
		}
	}
}
