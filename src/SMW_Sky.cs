using UnityEngine;

public class SMW_Sky : FigPumpObject 
{
	/// <summary>
	/// The player we are following.
	/// </summary>
	Transform playerTrans;
	/// <summary>
	/// group of stars.
	/// </summary>
	public GameObject starsGroup;
	/// <summary>
	/// The ground offset of the sky.
	/// </summary>
	public float groundYOffset;
	/// <summary>
	/// The actual height we need to start following our ground.
	/// </summary>
	public float startFollowingAtYPos;
	/// <summary>
	/// The actual offset we need when we are following.
	/// </summary>
	public float followingYOffset = 50.0f;
	
	/// <summary>
	/// Called when all objects have been initilialized
	/// </summary>
	public void Start()
	{
		// Get comp
		playerTrans = SMW_PlayerCamera.instance.transform;
		// Register With Pump
		PumpRegister(UpdateType.Update, 2);
	}
	
	/// <summary>
	/// pump update
	/// </summary>
	public override void PumpUpdate (float deltaTime)
	{
		// Calc it
		Vector3 skyPos = new Vector3();
		skyPos.x = playerTrans.position.x;
		skyPos.y = transform.position.y;
		// get height of player
		if(playerTrans.position.y >= 800)
		{
			if(!starsGroup.active)
			{
				starsGroup.SetActive(true);
			}
		}
		else
		{
			// Start off
			if(starsGroup.active)
			{
				starsGroup.SetActive(false);
			}
		}
		
		if(playerTrans.position.y >= 1142)
		{
			skyPos.y = playerTrans.position.y - 668;
		}
	
		skyPos.z = transform.position.z;
				
		// Apply the sky position.
		transform.position = skyPos;
	}	
}
