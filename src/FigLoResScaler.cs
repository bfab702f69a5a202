using UnityEngine;

// Renders the HUD at the screen size divided by pixelSize; when that virtual resolution changes the
// FigHUDAligns that use this scaler are aligned to it.
public class FigLoResScaler : MonoBehaviour
{
	public static Vector2 virtualResolution;
	
	public float pixelSize = 1f;
	public FigHUDAlign[] aligns = new FigHUDAlign[0];
	
	public void Update()
	{
		float width = Mathf.Floor(Screen.width / pixelSize);
		float height = Mathf.Floor(Screen.height / pixelSize);
		
		if(width != virtualResolution.x || height != virtualResolution.y)
		{
			virtualResolution = new Vector2(width, height);
			
			foreach(FigHUDAlign align in aligns)
			{
				align.Align();
			}
		}
	}
}
