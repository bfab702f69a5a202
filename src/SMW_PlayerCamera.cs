using UnityEngine;

public class SMW_PlayerCamera : FigPumpObject 
{
	/// <summary>
	/// Static instance
	/// </summary>
	public static SMW_PlayerCamera instance;
	/// <summary>
	/// Object to follow
	/// </summary>
	public Transform targetObj;
	/// <summary>
	/// Has a smooth follow?
	/// </summary>
	public bool smoothFollow = false;
	/// <summary>
	/// Local Player Obj
	/// </summary>
	private SMW_Player player;
	/// <summary>
	/// Local Camera Component
	/// </summary>
	public Camera childCamera;
	/// <summary>
	/// Camera Zoom
	/// </summary>
	public float zoom = 1.0f;
	/// <summary>
	/// Going to a certain Zoom
	/// </summary>
	public float zoomTo = 1.0f;
	/// <summary>
	/// Speed to zoom
	/// </summary>
	public float zoomToSpeed = 1.0f;
	/// <summary>
	/// SineWave for ShakeScreen
	/// </summary>
	public int screenShakeSin = 1;
	/// <summary>
	/// Value of SineWave for ShakeScreen
	/// </summary>
	public float screenShake;
	/// <summary>
	/// MAX Value of SineWave for ShakeScreen
	/// </summary>
	public int screenShakeMax = 10;
	/// <summary>
	/// How much we subtract per frame
	/// </summary>
	public float screenShakeSubtract = 0.05f;
	
	/// <summary>
	/// For Pump instantiating
	/// </summary>
	public void Awake()
	{
		// Keep ref
		instance = this;
	}
	
	/// <summary>
	/// Init local vars
	/// </summary>
	public void Start()
	{
		// Register with pump
		PumpRegister(UpdateType.Update, 1);
		// Get comp
		player = targetObj.GetComponent<SMW_Player>();
	}
	
	/// <summary>
	/// Destroyed, lets clean up.
	/// </summary>
	public void OnDestroy()
	{
		// Clean ref
		instance = null;
	}
	
	/// <summary>
	/// Shake the screen.
	/// </summary>
	/// <param name="inShake"></param>
	public void ScreenShake(float inShake)
	{
		// set it
		this.screenShake = inShake;
	}
	
	/// <summary>
	/// This is the pump method
	/// </summary>
	/// <param name="deltaTime">float time passed since frame</param>
	public override void PumpUpdate (float deltaTime)
	{
		// If Camera is zooming
		if(zoom < zoomTo)
		{
			// Lets make it smooth.
			zoom += zoomToSpeed * Time.deltaTime;
			if(zoom > zoomTo)
			{
				zoom = zoomTo;
			}
		}
		else if(zoom > zoomTo)
		{
			// Lets make it smooth.
			zoom -= zoomToSpeed * Time.deltaTime;
			if(zoom < zoomTo)
			{
				zoom = zoomTo;
			}
		}
			
		// Get Size based on Zoom
		float newSize = (160 / zoom);
		// If it is different
		if(this.childCamera.orthographicSize != newSize)
		{
			// resize
			this.childCamera.orthographicSize = newSize;
		}
		
		// use the snow?
		if ( SMW_SkinManager.instance.activeSkinItem.useSnow )
		{
			// Where is top of camera?
			Vector3 cameraPos = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, 1.0f));
			// We need to get the correct top Y
			if (cameraPos.y <= 800.0f)
			{
				// Get Width
				Vector3 width = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 1.0f));
				// Width needed
				float vW = width.x - cameraPos.x;
				vW += 300;
				vW /= 2;
				float rW = UnityEngine.Random.value * vW;
				rW *= (UnityEngine.Random.value >= 0.5f ? 1 : -1);
				
				// Add Quad
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( 
						new Vector3( transform.position.x + (rW), cameraPos.y, 0 ),
						1,
						"SnowFall");
			}
		}
		
		// Do we have a target
		if(targetObj != null)
		{
			// Should we follow smoothly?
			if(smoothFollow)
			{
				float cameraDistX = targetObj.position.x - transform.position.x;
				float cameraDistY = targetObj.position.y - transform.position.y;
				transform.position = new Vector3(transform.position.x + (cameraDistX / 20), transform.position.y + (cameraDistY / 20), (targetObj.position.z - 200));
			}
			else
			{
				// Lets lock it down.
				transform.position = targetObj.position - new Vector3(0, 0, 200);
			}
		}
		
		// Lets wiggle the Camera A LOT
		childCamera.transform.localPosition = new Vector3(0,  screenShakeSin * screenShake * screenShakeMax, 0);
		// Make it smaller
		if(screenShake > 0)
		{	
			// Lets subtract
			screenShake -= screenShakeSubtract * FigGame.instance.speedPercent;
		}
		// Went below zero?
		if(screenShake < 0)
		{	
			// okay stop it.
			screenShake = 0;
		}
		// Lets flip it.
		screenShakeSin *= -1;
	}
}
