using UnityEngine;

public class SMW_Projectile_Bullet : SMW_WrapTransform 
{
	/// <summary>
	/// The sound the projectile makes when it is spawned
	/// </summary>
	public string fireSound;
	/// <summary>
	/// How much damage does this projectile do
	/// </summary>
	public int damageAmount = 1;
	/// <summary>
	/// Whenever the projectile hits a valid target,
	/// toss these into a local var to keep the worm from
	/// being hit multiple times.
	/// </summary>
	bool hitWorm;
	
	/// <summary>
	/// Called once a frame to act as the update method
	/// </summary>
	public override void PumpUpdate (float deltaTime)
	{
		// Call base update
		base.PumpUpdate(deltaTime);
	}
	
	/// <summary>
	/// Called whenever a projectile is spawned
	/// </summary>
	public override void OnSpawned()
	{
		// base logic
		base.OnSpawned();
		
		// Mark Hit as false;
		hitWorm = false;
		
		// Should we play a specific sound?
		if(fireSound != string.Empty)
		{
			// Play SFX
			SoundManager.instance.PlaySFX(fireSound, transform.position);
		}
		else
		{
			// Play SFX
			SoundManager.instance.PlaySFX("Obj - Gun Fire", transform.position);
		}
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
								5,
								"Blood");
		}
		
		// See if it hit the ground - add slight worm fx
		if(inCollider.tag == "Ground")
		{
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( 
								transform.position,
								5,
								"Grass");
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( 
								transform.position,
								5,
								"Dirt");
		}
		
		// Destroy now we have hit something
		DestroyWithFX();
	}
}
