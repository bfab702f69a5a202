using UnityEngine;

public class SMW_Projectile_Homing_Rocket : SMW_WrapTransform 
{
	/// <summary>
	/// The Sounds made by the rocket.
	/// </summary>
	public string fireSound;
	public string loopSound;
	public string explodeSound;
	public AudioObject audioLoop;
	
	/// <summary>
	/// Lifetime of the rocket
	/// </summary>
	float life;
	/// <summary>
	/// After this much time, start Homing
	/// </summary>
	public float noHomeTime = 3.0f;
	/// <summary>
	/// How much damage this does
	/// </summary>
	public int damageAmount = 1;
	/// <summary>
	/// How fast does it pickup speed for homing
	/// </summary>
	public float homeDamping = 1.0f;
	/// <summary>
	/// Damping once its pick up speed for homing
	/// </summary>
	public float homeSpeed = 15.0f;
	/// <summary>
	/// Does this fire at Start?
	/// </summary>
	public bool fireAtStart = true;
	/// <summary>
	/// Whenever the rocket hits a valid target,
	/// toss these into a local var to keep the worm from
	/// being hit multiple times.
	/// </summary>
	bool hitWorm;
	/// <summary>
	/// Is this rocket an underground rocket?
	/// </summary>
	public bool underground;
	
	/// <summary>
	/// Override update to add functional behaviour for rocket
	/// </summary>
	public override void PumpUpdate (float deltaTime)
	{
		// should we fire at start?
		if(fireAtStart)
		{
			// Update life
			life += FigGame.instance.speedPercent;
			
			// Only face the player with a small delay
			if(life > noHomeTime)
			{
				// Get Worm Target
				Transform target = SMW_Player.instance.transform;
				
				// Direction from rocket to worm
				float targetX = target.position.x - transform.position.x;
				float targetY = target.position.y - transform.position.y;
				
				// Direction angle in rads
				float radAngle = Mathf.Atan2(targetY, targetX);
				
				// Keep angle in rads
				float targetDir = (radAngle);
				
				// current direction;
				float targetRot = direction;
				
				// Convert rad to deg in order to do the lerp properly
				float angle = targetDir * Mathf.Rad2Deg;
				//Make the value from 0 to 360
				if(targetRot < 0)
				{
					targetRot += 360;
				}
				
				//Find the difference between the target angle and the thisrot angle
				float angleDif = angle - targetRot;
				
				//Make sure that the difference is within the range of -180 to 180
				if(angleDif > 180)
				{
					angleDif -= 360;
				}
				if(angleDif < -180)
				{
					angleDif += 360;
				}
				
				//Change the this rotation by a portion of the difference
				targetRot += angleDif / 20;
				
				// Update The Direction
				direction = targetRot;
				
				// Update Rotation
				transform.eulerAngles = new Vector3(0f, 0f, direction);
			}
			
			// should we add fx to rocket?
			if(((int)life)%3 == 0)
			{
				if(Random.Range(1, 100) < 50)
				{
					// Add Quad Debris
					FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( 
								transform.position,
								1,
								"RocketTrail1");
				}
				else
				{
					// Add Quad Debris
					FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( 
								transform.position,
								1,
								"RocketTrail2");
				}
			}
		}
		
		// check for object death here / lifetime / etc here
		if(underground)
		{
			// Did we go above the ground?
			if(transform.position.y >= 0)
			{
				// Destroy it
				DestroyWithFX();
			}
		}
		else
		{
			// Did we go below the ground?
			if(transform.position.y <= 0)
			{
				// Destroy it
				DestroyWithFX();
			}
		}
		
		// now call base and do wrap checks, will also apply movement
		base.PumpUpdate(deltaTime);
	}
	
	
	/// <summary>
	/// Method is called when the Projectile is being spawned.
	/// </summary>
	public override void OnSpawned()
	{
		// base logic
		base.OnSpawned();
		
		// Should we play a specific sound?
		if(fireSound != string.Empty)
		{
			// Play SFX
			SoundManager.instance.PlaySFX(fireSound, transform.position);
		}
		else
		{
			// Play SFX
			SoundManager.instance.PlaySFX("Obj - Rocket Fire", transform.position);
		}
		
		// Should we play a specific sound?
		if(loopSound != string.Empty)
		{
			// Create audio object for fx loop
			audioLoop = SoundManager.instance.PlaySFX(loopSound, 0.5f, transform);
		}
		else
		{
			// Create audio object for fx loop
			audioLoop = SoundManager.instance.PlaySFX("Obj - Rocket Idle", 0.5f, transform);
		}
	}
	
	/// <summary>
	/// Called as the Projectile passes over a collider
	/// </summary>
	/// <param name="inCollider">collider</param>
	void OnTriggerEnter( Collider inCollider )
	{
		// Is it the Wojira Mouth or the Player, not hit yet?
		if(!hitWorm && (inCollider.tag == "WojiraMouth" || inCollider.tag == "Player"))
		{
			hitWorm = true;
			// Subtract Health from the Player
			SMW_Player.instance.SubHealth(damageAmount);
			// Add Quad Debris to the scene
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( 
								transform.position,
								15,
								"Blood");
		}
		
		// See if it hit the ground - add slight worm fx
		if(inCollider.tag == "Ground")
		{
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( 
								transform.position,
								10,
								"Grass");
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( 
								transform.position,
								10,
								"Dirt");
		}
		
		// Destroy
		DestroyWithFX();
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
	/// Wrap Transform: This allows us to clean up tasks when the object is despawned
	/// </summary>
	public override void OnDespawned()
	{
		// Clean
		life = 0;
		hitWorm = false;
		
		// Stop sound if need to
		if(audioLoop != null)
		{
			// Clean up loop
			audioLoop.transform.parent = null;
			audioLoop.Stop(1.0f);
		}
		
		// Now remove from the pump
		base.OnDespawned();
	}
}
