/*
 * Purchasing overlay that blocks game input while shown and resets time scale to 1.
 */
using UnityEngine;

public class SMW_MenuPurchasing : FigMenu 
{
	public override void Show()
	{
		base.Show();
		
		FigInputManager.instance.pauseInput = true;

		
		Time.timeScale = 1;
	}
	
	public override void Hide()
	{
		base.Hide();
	}	
}
