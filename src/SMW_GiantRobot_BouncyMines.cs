/*
 * Implements a mine that receives one impulse along its local right axis at spawn and leaves a
 * random rocket trail as it moves. On its first trigger contact it takes damageAmount health from
 * the player, plays an explosion sound and effect, and destroys itself.
 */
using UnityEngine;

public class SMW_GiantRobot_BouncyMines : SMW_WrapTransform 
{
	private bool	hitWorm = false;
	public int		damageAmount = 1;
	
	private float life = 0;
	
	public override void PumpUpdate(float deltaTime)
	{
		life += FigGame.instance.speedPercent;
		base.PumpUpdate(deltaTime);
				
		// life grows by the game's speed percent on each update, and trail debris is added
		// whenever its whole part is a multiple of 3, e.g. on every third update at a speed
		// percent of 1.
		if(( int )life%3 == 0 )
		{
			// With integer arguments, Range(1, 100) gives 1 to 99, so RocketTrail1 is chosen for
			// 49 of the 99 values.
			if(UnityEngine.Random.Range ( 1, 100 ) < 50 )
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType ( this.transform.position, 1, "RocketTrail1" );
			else
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType ( this.transform.position, 1, "RocketTrail2" );
		}
	}
	
	void OnTriggerEnter ( Collider inCollider )
	{
		// The flag counts only the first contact even if more triggers fire before destruction,
		// and OnSpawned clears it for the next spawn.
		if ( hitWorm )
			return;
		hitWorm	= true;
		SMW_Player.instance.SubHealth ( damageAmount );
		SoundManager.instance.PlaySFX ( "Obj - Rocket Explosion", this.transform.position );
		MonoSingleton<SMW_FXManager>.instance.Play ( "Explosion", this.transform.position );
		DestroyWithFX();
	}
	
	
	public override void OnSpawned()
	{
		base.OnSpawned();
		hitWorm	= false;
		this.rigidbody.AddForce ( transform.right * speed, ForceMode.Impulse );
	}
}
