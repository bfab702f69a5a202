using UnityEngine;

public class SMW_Projectile_IceSpike : SMW_WrapTransform 
{
	/// <summary>
	/// Called once a frame to act as an update method
	/// </summary>
	public override void PumpUpdate (float deltaTime)
	{
		base.PumpUpdate(deltaTime);
	}

	/// <summary>
	/// Called when the object collides with another collider
	/// </summary>
	/// <param name="inCollider">Collider</param>
	void OnTriggerEnter( Collider inCollider )
	{
		// Destroy
		DestroyWithFX();
	}
	
	/// <summary>
	/// Called to add FX to a SMW_ActorBase after Destroy is hit
	/// </summary>
	public override void DestroyFX()
	{
		// Spawn Explosion
		MonoSingleton<SMW_FXManager>.instance.Play("IceExplosion", transform.position);
		
		// Add 15 Quad Debris of type ice
		FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(transform.position, 15, "IceExplosion");
	}
}
