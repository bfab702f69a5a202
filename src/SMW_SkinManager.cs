/*
 * Picks the scene's look from a list of named skins. SetActiveSkinWithName takes the first entry
 * whose name matches, stores it as the active item, switches every ground sprite and the sky
 * sprite to the animation of that same name, and shows or hides four scenery groups from the
 * entry's flags. Start applies "Classic", and the player camera reads activeSkinItem.useSnow on
 * each update to decide whether to spawn snowfall.
 */
using UnityEngine;
using System.Collections.Generic;

public class SMW_SkinManager : MonoSingleton<SMW_SkinManager> 
{
	/// <summary>
	/// Serializable, so Unity stores the skins list with this object; each use flag except useSnow
	/// drives one scenery group below.
	/// </summary>
	[System.Serializable]
	public class SkinItem 
	{
		public string name;
		public bool useSnow;
		public bool useSnowStrip;
		public bool useGreenHill;
		public bool useCutTree;
		public bool useSnowTree;
	}

	// List View
	public List<SkinItem> skins = new List<SkinItem>();
	// Items
	[System.NonSerialized]
	public SkinItem activeSkinItem;
	public string activeSkinName = string.Empty;
	public List<FigSprite> groundSprites = new List<FigSprite>();
	public FigSprite skySprite;
	public GameObject snowStripGroup;
	public GameObject greenHillGroup;
	public GameObject cutTreeGroup;
	public GameObject snowTreeGroup;
	
	void Start()
	{
		string desiredSkin = "Classic";

		desiredSkin = "Classic";
				
		SetActiveSkinWithName(desiredSkin);
	}
	
	public void SetActiveSkinWithName(string inName)
	{
		// Update Active Skin
		foreach(SkinItem item in skins)
		{
			if(item.name == inName)
			{
				activeSkinName = inName;
				activeSkinItem = item;
				// Stops at the first match, so if two entries share a name the earlier one wins.
				break;
			}
		}
		
		// Validate
		if(activeSkinItem == null)
		{
			// Debug
			Debug.LogError("Can't find skin with name: " + inName);
			// Returning here leaves the sprites and groups as they were.
			return;
		}
		
		
		// Loop through Ground Sprites
		foreach(FigSprite sprite in groundSprites)
		{
			// Set Anim
			sprite.SetAnimWithName(inName, false, 1);
		}
				
		// Sky?
		skySprite.SetAnimWithName(inName, false, 1);

		// Snow Strip?
		snowStripGroup.SetActive(activeSkinItem.useSnowStrip);
		// Cut trees?
		cutTreeGroup.SetActive(activeSkinItem.useCutTree);
		// Green Hill?
		greenHillGroup.SetActive(activeSkinItem.useGreenHill);
		// Snow trees
		snowTreeGroup.SetActive(activeSkinItem.useSnowTree);
	}
	
	
}
