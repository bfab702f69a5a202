/*
 * On start it moves the back arrow to (48, -48) on TV and hides the extra art.
 */
using UnityEngine;

public class SMW_MenuCredits : FigMenu
{
	public GameObject additionArt;
	
	public Transform backArrow;

	void Start ()
	{
		if(FigPlatformManager.instance.isTV)
		{
			backArrow.localPosition = new Vector3(48, -48, backArrow.localPosition.z);
		}
		
		additionArt.SetActive(false);
	}
}
