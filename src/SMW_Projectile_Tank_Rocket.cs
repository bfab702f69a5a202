using UnityEngine;

public class SMW_Projectile_Tank_Rocket : SMW_WrapTransform 
{	
	/// <summary>
	/// The sounds made by the rocket.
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
	/// How much damage this does
	/// </summary>
	public int damageAmount = 1;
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
	/// Override update to add functional behaviour for rocket
	/// </summary>
	public override void PumpUpdate (float deltaTime)
	{
		// should we fire at start?
		if(fireAtStart)
		{
			// Update life
			life += FigGame.instance.speedPercent;
			
			// Did we go below the ground?
			if(transform.position.y <= 0)
			{
				// Stop Update
				pauseMovement = true;
				// Put back on ground
				transform.position = new Vector3(transform.position.x, 0, transform.position.z);
				// Destroy it
				DestroyWithFX();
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
