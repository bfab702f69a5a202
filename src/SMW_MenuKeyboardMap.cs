using UnityEngine;

public class SMW_MenuKeyboardMap : FigMenu 
{
	public FigMenu optionMenu;
			
	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show()
	{
		base.Show();		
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
			case "Option_Back":
			
			optionMenu.Show();
			
			Hide();
			
			break;	
		}	
	}
}
