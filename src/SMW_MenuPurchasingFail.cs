/*
 * Shows a purchase-failed notice that blocks input for one second, then a coroutine unblocks input
 * and hides the notice.
 */
using UnityEngine;
using System.Collections;

public class SMW_MenuPurchasingFail : FigMenu
{
	
	public override void Show()
	{
		base.Show();
		FigInputManager.instance.pauseInput = true;
		Time.timeScale = 1;
		StartCoroutine(StayOnFailPurchaseScreen());
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	IEnumerator StayOnFailPurchaseScreen()
	{
		yield return new WaitForSeconds(1f);
		FigInputManager.instance.pauseInput = false;
		Hide();
	}
}
