using UnityEngine;
using System.Collections.Generic;

public class SMW_Projectile_MechaMissile : SMW_WrapTransform 
{
	/// <summary>
	/// lifetime
	/// </summary>
	float life;
	/// <summary>
	/// target
	/// </summary>
	Transform target;
	
	void Retarget()
	{
		// Clean
		target = null;
		
		// Create list
		List<Transform> visibleTargets = new List<Transform>();
		
		// Loop through active targets, see which ones are visible
		foreach(Transform _trans in SMW_Spawner.instance.critterGroup) 
		{
        	float _tempDX = SMW_Player.instance.posX - _trans.position.x;
        	// is it worth doing more math to check the target - visibility cull
        	if( Mathf.Abs(_tempDX) <= 512 ) 
        	{
            	// Yeah it is
				visibleTargets.Add(_trans);
        	}	
		}
		
		// Check small count, fail already
		if(visibleTargets.Count == 0)
		{
			return;
		}	
		
		// Get Target
		target = visibleTargets[Random.Range(0, visibleTargets.Count)];
	}
	
	/// <summary>
	/// Projectile spawned
	/// </summary>
	public override void OnSpawned()
	{
		// base logic
		base.OnSpawned();
		
		// Retarget
		Retarget();
	}
	
	/// <summary>
	/// Pump Inteface update method
	/// </summary>
	public override void PumpUpdate (float deltaTime)
	{
		// Call Base logic
		base.PumpUpdate(deltaTime);
		life += FigGame.instance.speedPercent;
		
		// Do we have a target?
		if(target == null)
		{
			// Retarget
			Retarget();
			// Return
			return;
		}
		
		// Get Target
		Transform targetTransform = target;
		
		// Direction from missile to target
		float targetX = targetTransform.position.x - transform.position.x;
		float targetY = targetTransform.position.y - transform.position.y;
				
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

		// Should we add fx to trail?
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
		
		// Update The Direction
		direction = targetRot;	
				
		// Update Rotation
		transform.eulerAngles = new Vector3(0f, 0f, direction);
	}
	
	/// <summary>
	/// Called as the Projectile passes over a collider
	/// </summary>
	/// <param name="inCollider">collider</param>
	void OnTriggerEnter( Collider inCollider )
	{
		// Dont do sh1t with ground
		if(inCollider.tag == "Ground")
		{
			// Just return
			return;
		}

		// Destroy
		DestroyWithFX();
	}
	
	/// <summary>
	/// Called to add FX to a SMW_ActorBase after Destroy is hit
	/// </summary>
	public override void DestroyFX()
	{
		// Play SFX
		SoundManager.instance.PlaySFX("Obj - Rocket Explosion", transform.position);
		
		// Spawn Explosion
		MonoSingleton<SMW_FXManager>.instance.Play("Explosion", transform.position);
	}
}
