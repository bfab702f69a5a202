/*
 * Showing this menu hides the keyboard controls and alternate background, turns on the black
 * background, and centres the loading label at z -12.
 */
using UnityEngine;

public class SMW_Loading : FigMenu
{
	public GameObject blackBG;
	public GameObject mogaBG;
	
	public Transform loadingLabel;
	
	public GameObject keyboardControls;
	
	public override void Show ()
	{
		base.Show ();
		
		keyboardControls.SetActive(false);
		mogaBG.SetActive(false);
		
		blackBG.SetActive(true);
		mogaBG.SetActive(false);
		loadingLabel.localPosition = new Vector3(0, 0, -12);
	}
}
