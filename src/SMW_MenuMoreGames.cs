using UnityEngine;

public class SMW_MenuMoreGames : FigMenu {
	
	public GameObject xmas2Banner;
	public GameObject smwBanner;
	
	public bool isXmas2;
	
	//Arrow
	public Transform backArrow;
	
	void Start()
	{
		if(FigPlatformManager.instance.isTV)
		{
			backArrow.localPosition = new Vector3(48, -48, backArrow.localPosition.z);
		}
		
		xmas2Banner.SetActive(true);
		smwBanner.SetActive(false);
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
		Debug.Log("Menu item: "+inID);
		switch(inID)
		{
			//Santa Smash
			case "Option_SMW":
				
			Debug.Log("SMW!");
			Application.OpenURL("http://torsavia.com/supermegaworm-vs-santa");
				
			break;
			
			//Recess Riot
			case "Option_RR":
				
			Debug.Log("RR!");
			Application.OpenURL("http://torsavia.com/recess-riot");
				
			break;
		}
	}
}
