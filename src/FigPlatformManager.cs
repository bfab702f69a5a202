/*
 * Chooses the control layout for the running platform at Awake and hands out the matching object
 * for each ID. Awake registers the static instance and sets the tablet and wide-screen flags. It
 * then either takes the first entry's keyboard object or, failing that, keeps the phone or tablet
 * object of each entry and destroys the rest. GetObject relies on the flags that Awake sets.
 */
using System;
using Flicker;
using UnityEngine;

public class FigPlatformManager : MonoBehaviour
{
	[System.Serializable]
	public class FigPlatformObject
	{
		public string objectID;

		public GameObject phoneObject;
		public GameObject tabletObject;
		public GameObject keyboardObject;
	}
	
	public bool debugForceNoKeyboard = false;

	public bool isTablet = false;
	public bool isWide = false;
	public bool isKeyboard = false;
	public bool isTV = false;
	
	public bool isController = false;
	
	public FigPlatformObject[]	platformObjects;
	
	public GameObject cControls;
	
	public static FigPlatformManager instance;
	
	/// <summary>
	/// Returns the keyboard object when isKeyboard is set, else the tablet object when isTablet is
	/// set, else the phone object; an unknown ID is logged and gives null.
	/// </summary>
	public GameObject GetObject(string inId)
	{
		foreach (FigPlatformObject platObj in platformObjects)
		{
			if (platObj.objectID == inId)
			{
				if (isKeyboard)
					return platObj.keyboardObject;
				else if (isTablet)
					return platObj.tabletObject;
				else
					return platObj.phoneObject;
			}
		}
		
		Debug.Log("ERROR: Platform Object Not Found: " + inId);
		return null;
	}
	
	void OnDisable()
	{
		instance = null;
	}
	
	public void DebugGUI()
	{
	}

	public void Awake()
	{
		instance = this;
		
		this.cControls = null;
		
		this.isTablet = IsTablet();
		Debug.Log("PLATFORMMANAGER: Platform: " + (this.isTablet ? "Tablet" : "Phone"));
		
		// Check for wide aspect screens
		if ( (Screen.width == 1136) || (Screen.width == 852) )
		{
			// Only these two exact widths set isWide, and nothing here clears it.
			FigPlatformManager.instance.isWide = true;
			
			Debug.Log("PLATFORMMANAGER: Screen Format is: " + (this.isWide ? "Wide" : "Normal"));
		}
		
	
		// Handle Keyboard Specifics here
		if(!debugForceNoKeyboard)
		{
			// Unless debugForceNoKeyboard is set, the first entry's keyboard object becomes
			// cControls, so platformObjects needs at least one entry.
			this.cControls = this.platformObjects[0].keyboardObject;
			
			Destroy(this.platformObjects[0].phoneObject);
			Destroy(this.platformObjects[0].tabletObject);
			
			this.isKeyboard = true;
			this.isTV = true;
		}
		
		bool hasControls = (this.cControls != null);
		
		// Handle iPhone/iPad here
		if(!hasControls)
		{
			foreach(FigPlatformObject platObject in this.platformObjects)
			{
				if (!this.isTablet) // Phone
				{
					if(platObject.tabletObject != null)
					{
						this.cControls = platObject.phoneObject;
						
						Destroy(platObject.tabletObject);
						Destroy(platObject.keyboardObject);
						
						platObject.tabletObject = null;
						platObject.keyboardObject = null;
					}
				}
				else // Tablet
				{
					if(platObject.phoneObject != null)
					{
						this.cControls = platObject.tabletObject;
		
						Destroy(platObject.phoneObject);
						Destroy(platObject.keyboardObject);
						
						platObject.phoneObject = null;
						platObject.keyboardObject = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true in every case, so Awake takes the tablet branch.
	/// </summary>
	public bool IsTablet()
	{
		return true;
	}
}
