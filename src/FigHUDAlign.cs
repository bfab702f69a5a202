using UnityEngine;

public class FigHUDAlign : MonoBehaviour
{		
	public Camera myCam;
	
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
				worldToScreenScaleMult = myCam.orthographicSize / (currentScreenHeight/2);
			}
			
			foreach(Transform array in transform)
			{
				foreach(Transform obj in array)
				{
					if(obj.name == "LeftBottom")
						obj.localPosition = new Vector3(-currentScreenWidth/2 * worldToScreenScaleMult, -currentScreenHeight/2 * worldToScreenScaleMult, obj.localPosition.z);
					if(obj.name == "LeftTop")
						obj.localPosition = new Vector3(-currentScreenWidth/2 * worldToScreenScaleMult, +currentScreenHeight/2 * worldToScreenScaleMult, obj.localPosition.z);
					if(obj.name == "RightBottom")
						obj.localPosition = new Vector3(+currentScreenWidth/2 * worldToScreenScaleMult, -currentScreenHeight/2 * worldToScreenScaleMult, obj.localPosition.z);
					if(obj.name == "RightTop")
						obj.localPosition = new Vector3(+currentScreenWidth/2 * worldToScreenScaleMult, +currentScreenHeight/2 * worldToScreenScaleMult, obj.localPosition.z);
					
					if(obj.name == "Center")
						obj.localPosition = new Vector3(0, 0, obj.localPosition.z);

					if(obj.name == "Center_NoScale")
						obj.localPosition = new Vector3(0, 0, obj.localPosition.z);
					
					if(obj.name == "CenterBottom")						
						obj.localPosition = new Vector3(0, -currentScreenHeight/2 * worldToScreenScaleMult, obj.localPosition.z);
					if(obj.name == "CenterTop")						
						obj.localPosition = new Vector3(0, +currentScreenHeight/2 * worldToScreenScaleMult, obj.localPosition.z);
				}
			}
		}
	}
}
