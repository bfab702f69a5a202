using UnityEngine;

public class SMW_Projectile_Spit : SMW_WrapTransform 
{
	/// <summary>
	/// FX when the spit explodes
	/// </summary>
	public string spitExplodeFXID;
	/// <summary>
	/// trail quad
	/// </summary>
	public string quadDebrisTrailType;
	/// <summary>
	/// destroy quad
	/// </summary>
	public string quadDebrisType;
	/// <summary>
	/// Destroy on any contact?
	/// </summary>
	public bool destroyOnContact = true;
	/// <summary>
	/// lifetime of the spit
	/// </summary>
	float life;
	
	/// <summary>
	/// Method is called once a frame to act as the update method.
	/// </summary>
	public override void PumpUpdate (float deltaTime)
	{
		// base logic
		base.PumpUpdate(deltaTime);
		
		// update life
		life += FigGame.instance.speedPercent;
		
		// Spawn some fx if on high quality
		if(currentQuality >= SMW_GraphicsQuality.High && isOnCamera && (int)life%2 == 0)
		{	
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( 
				transform.position,
				1,
				quadDebrisTrailType);
		}
	}

	/// <summary>
	/// Method is called as the Projectile passes over a collider.
	/// </summary>
	/// <param name="inCollider">collider</param>
	void OnTriggerEnter( Collider inCollider )
	{
		// Mark Destroy Frame
		bool shouldDestroy = false;
		
		// Destroy on Contact
		if(destroyOnContact)
		{
			// destroy me
			shouldDestroy = true;
		}
		else  // Destroy on ground
		{
			// Check ground
			if(inCollider.tag == "Ground")
			{
				// destroy me
				shouldDestroy = true;
			}
			else
			{
				// get component
				SMW_ActorBase _actor = inCollider.gameObject.GetComponent<SMW_ActorBase>();
				
				// Check it
				if(_actor != null)
				{
					// vehicles
					if(_actor.actorType == SMW_ActorBaseType.Vehicle)
					{
						// destroy me
						shouldDestroy = true;
					}
				}
			}
		}
		
		// do i need to destroy?
		if(shouldDestroy)
		{
			// Destroy Spit
			DestroyWithFX();
		}
	}
	
	/// <summary>
	/// Called to add FX to a SMW_ActorBase after Destroy is hit
	/// </summary>
	public override void DestroyFX()
	{
		// Spawn Explosion
		MonoSingleton<SMW_FXManager>.instance.Play(spitExplodeFXID, transform.position);
		
		// Add 15 Quad Debris
		FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(transform.position, 15, quadDebrisType);
	}
}
