/*
 * Moves specially named anchor transforms to the screen corners, edge centers and center, in local
 * space. Align reads the resolution from FigLoResScaler.virtualResolution when a scaler is
 * assigned, and otherwise from Screen. It does any work only when the size differs from the last
 * one seen. Without a scaler, Start and Update call Align every frame and convert pixels to world
 * units through the camera's orthographic size. With a scaler, Start and Update do not call it,
 * and the sizes are used without scaling.
 */
using UnityEngine;

public class FigHUDAlign : MonoBehaviour
{		
	public Camera myCam;
	
	/// <summary>
	/// Starting at -1 makes the first Align always position the anchors.
	/// </summary>
	int lastScreenWidth = -1;
	int lastScreenHeight = -1;
	
	public FigLoResScaler myScaler;
	
	public void Start ()
	{
		if(myScaler == null)
			Align();
	}
	
	public void Update ()
	{
		if(myScaler == null)
			Align();
	}
	
	public void Align ()
	{
		float scaleMult = 1;
	
		int currentScreenWidth;
		int currentScreenHeight;
		if(myScaler != null)
		{
			currentScreenWidth = (int)FigLoResScaler.virtualResolution.x;
			currentScreenHeight = (int)FigLoResScaler.virtualResolution.y;
		}
		else
		{
			currentScreenWidth = Screen.width;
			currentScreenHeight = Screen.height;
		}

		
		if(currentScreenWidth != lastScreenWidth || currentScreenHeight != lastScreenHeight) // Only do this if resolution changed
		{
			lastScreenWidth = currentScreenWidth;
			lastScreenHeight = currentScreenHeight;
			
			float currentScreenDimension = currentScreenWidth;
			if(Screen.height > currentScreenDimension) currentScreenDimension = currentScreenHeight;
			
			float worldToScreenScaleMult = 1;
			if(myScaler != null)
			{
				worldToScreenScaleMult = 1;
			}
			else
			{
				// World units per pixel. With orthographicSize 5 and height 600 this is 5/300; an
				// 800-wide screen then puts the side anchors at about 6.67 units. height/2 is
				// integer division, so an odd height such as 601 uses 300.
				worldToScreenScaleMult = myCam.orthographicSize / (currentScreenHeight/2);
			}
			
			// Matches only grandchildren of this object, by exact name. Anchors with other names
			// are left untouched, and every move keeps the anchor's z.
			foreach(Transform child in transform)
			{
				foreach(Transform anchor in child)
				{
					if(anchor.name == "LeftBottom")
						anchor.localPosition = new Vector3(-currentScreenWidth/2 * worldToScreenScaleMult, -currentScreenHeight/2 * worldToScreenScaleMult, anchor.localPosition.z);
					if(anchor.name == "LeftTop")
						anchor.localPosition = new Vector3(-currentScreenWidth/2 * worldToScreenScaleMult, +currentScreenHeight/2 * worldToScreenScaleMult, anchor.localPosition.z);
					if(anchor.name == "RightBottom")
						anchor.localPosition = new Vector3(+currentScreenWidth/2 * worldToScreenScaleMult, -currentScreenHeight/2 * worldToScreenScaleMult, anchor.localPosition.z);
					if(anchor.name == "RightTop")
						anchor.localPosition = new Vector3(+currentScreenWidth/2 * worldToScreenScaleMult, +currentScreenHeight/2 * worldToScreenScaleMult, anchor.localPosition.z);
					
					// "Center" and "Center_NoScale" both go to the local origin.
					if(anchor.name == "Center")
						anchor.localPosition = new Vector3(0, 0, anchor.localPosition.z);

					if(anchor.name == "Center_NoScale")
						anchor.localPosition = new Vector3(0, 0, anchor.localPosition.z);
					
					if(anchor.name == "CenterBottom")						
						anchor.localPosition = new Vector3(0, -currentScreenHeight/2 * worldToScreenScaleMult, anchor.localPosition.z);
					if(anchor.name == "CenterTop")						
						anchor.localPosition = new Vector3(0, +currentScreenHeight/2 * worldToScreenScaleMult, anchor.localPosition.z);
				}
			}
		}
	}
}
