/*
 * Finds the scene's FigHUDCamera and its Camera through static properties and caches both. At
 * start, sets the camera's orthographic size from the screen height and zoom.
 */
using UnityEngine;

public class FigHUDCamera : MonoBehaviour
{
	private static FigHUDCamera _instance;
	private static Camera _camInstance;
	
	private Camera myCam;
	
	public float zoom = 1.0f;
	
	public static FigHUDCamera instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (FigHUDCamera)GameObject.FindObjectOfType(typeof(FigHUDCamera));
				if(_instance == null)
				{
					Debug.Log("No FigHUDCamera found!");
					return null;
				}
			}
			return _instance;
		}
	}
	
	public static Camera camInstance
	{
		get
		{
			if(_camInstance == null)
			{
				_camInstance = instance != null ? instance.GetComponent<Camera>() : null;
				if(_camInstance == null)
				{
					Debug.Log("No FigHUDCamera found!");
					return null;
				}
			}
			return _camInstance;
		}
	}
	
	public void Start ()
	{
		myCam = GetComponent<Camera>();	
		
		UpdateZoom();
	}
	
	public void UpdateZoom()
	{
		// Height 600 with zoom 1 gives size 300, one world unit per pixel; zoom 2 gives 150,
		// doubling the apparent size.
		myCam.orthographicSize = Screen.height / (2 * zoom);
	}
}
