using UnityEngine;

public class SMW_Projectile_Mine : SMW_WrapTransform 
{
	/// <summary>
	/// First class object.
	/// </summary>
	Transform myTransform;
	FigSprite sprite;
	/// <summary>
	/// sine for parachute
	/// </summary>
	public float CSin;
	
	/// <summary>
	/// SMW_Pickup Data - Is this object being used?
	/// </summary>
	public bool isFalling;
	
	/// <summary>
	/// SMW_Pickup Data - Is this object used a parachute
	/// </summary>
	public bool isParachute;
	
	/// <summary>
	/// Should this object explode on land
	/// </summary>
	public bool explodeOnLand;
	
	/// <summary>
	/// What will happen when this object lands?
	/// </summary>
	public string landSound;
	public string landAnim;
	/// <summary>
	/// The sounds made by the rocket.
	/// </summary>
	public string explodeSound;

	/// <summary>
	/// How much damage this does
	/// </summary>
	public int damageAmount = 1;
	/// <summary>
	/// Whenever the warhead hits a valid target,
	/// toss these into a local var to keep the worm from
	/// being hit multiple times.
	/// </summary>
	bool hitWorm;

	/// <summary>
	/// start
	/// </summary>
	public override void Start()
	{
		// Call Base Start
		base.Start();
		
		// Set local transform
		this.myTransform = transform;
		
		// Set sprite
		this.sprite = GetComponent<FigSprite>();
		
		// Check if its falling on start
		if(myTransform.position.y > 0)
		{
			// Mark
			this.isFalling = true;
			// Add falling anim
			this.sprite.SetAnimWithName("Fall", false, 1);
		}
	}
	
	/// <summary>
	/// Override update to add functional behaviour
	/// </summary>
	public override void PumpUpdate (float deltaTime)
	{
		// Should we drop
		if(isFalling)
		{
			// Allow movement
			pauseMovement = false;
			
			// Falling type
			if(isParachute)
			{
				int swaySpeed = 1;
				
				// This makes it sway due to parachute
				CSin += 1.5f * FigGame.instance.speedPercent * deltaTime;
				if(CSin > Mathf.PI * 2)
				{
					CSin -= Mathf.PI * 2;
				}
		
				// Set Rot
				myTransform.eulerAngles = new Vector3(0f, 0f, Mathf.Sin(CSin) * 35);
						
				// Sway with vX
				vX += Mathf.Sin(CSin) * (FigGame.instance.speedPercent * swaySpeed * deltaTime);
			}
			
			// See if we've hit the ground.
			if(myTransform.position.y <= 0)
			{
				// Stop Falling
				isFalling = false;
				
				// Stop movement
				gravity = 0;
				ySpeed = 0;
				vY = 0;
					
				// Reset Pos
				myTransform.position = new Vector3(myTransform.position.x, 16, myTransform.position.z);
						
				// On Land
				Land();
			}
		}		
		
		// Do base
		base.PumpUpdate(deltaTime);
	}
	
	/// <summary>
	/// Lets land.
	/// </summary>
	void Land()
	{
		// Check if we should explode on land
		if(explodeOnLand)
		{
			// Destroy with FX
			DestroyWithFX();
		}
		
		// Play SFX?
		if(landSound != string.Empty)
		{
			// Play SFX
			SoundManager.instance.PlaySFX(landSound);
		}
			
		// Play anim?
		if(landAnim != string.Empty)
		{
			// Play anim
			sprite.SetAnimWithName(landAnim, false, 1);
		}
		else
		{
			// Play normal anim
			sprite.SetAnimWithName("Idle", false, 1);
		}
	}

	/// <summary>
	/// Called when the projectile is spawning
	/// </summary>
	public override void OnSpawned()
	{
		// base
		base.OnSpawned();
		
		// Mark that we havn't done anything yet
		hitWorm = false;
	}
	
	/// <summary>
	/// SMW_ActorBase Interface method: Destroy it when EMP's are fired.
	/// </summary>
	public override void OnEMPHit ()
	{
		// Destroy with fx
		DestroyWithFX();
	}

	/// <summary>
	/// Called to add FX to a SMW_ActorBase after Destroy is hit
	/// </summary>
	public override void DestroyFX()
	{
		// Has an override sound?
		if(explodeSound != string.Empty)
		{
			// Play SFX
			SoundManager.instance.PlaySFX(explodeSound, transform.position);
		}
		else
		{
			// Play SFX
			SoundManager.instance.PlaySFX("Obj - Rocket Explosion", transform.position);
		}
		
		// Spawn Explosion
		MonoSingleton<SMW_FXManager>.instance.Play("Explosion", transform.position);
	}
	
	/// <summary>
	/// Called as the Projectile passes over a collider
	/// </summary>
	/// <param name="inCollider">collider</param>
	void OnTriggerEnter( Collider inCollider )
	{
		// If we already hit a valid target
		if(hitWorm)
		{
			// then return and don't check the rest
			return;
		}
		
		// Mark that we have done something then
		hitWorm = true;
		
		// Is it the Wojira Mouth or the Player?
		if(inCollider.tag == "WojiraMouth" || inCollider.tag == "Player")
		{
			// Subtract Health from the Player
			SMW_Player.instance.SubHealth(damageAmount);
			// Add Quad Debris to the scene
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( 
								transform.position,
								15,
								"Blood");
		}
		
		// Destroy
		DestroyWithFX();
	}
}
