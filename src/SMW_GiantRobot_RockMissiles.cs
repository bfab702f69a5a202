/*
 * Implements a missile that flies along its own z rotation and leaves the same random rocket trail
 * as the mines. Its first trigger contact of any kind takes damageAmount health from the player
 * and destroys it, and its DestroyFX override plays the explosion effect.
 */
using UnityEngine;

public class SMW_GiantRobot_RockMissiles : SMW_WrapTransform 
{
	private bool	hitWorm = false;
	public int		damageAmount = 1;
	
	private float life = 0;
	
	public override void PumpUpdate(float deltaTime)
	{
		life += FigGame.instance.speedPercent;
		float angle = this.transform.eulerAngles.z * Mathf.Deg2Rad;
		// Velocity is recomputed from the z rotation on every update before the base move, so
		// turning the transform steers the missile; e.g. z = 90 gives a vX of 0 and a vY equal to
		// speed.
		vX = Mathf.Cos( angle ) * speed;
		vY = Mathf.Sin( angle ) * speed;
		base.PumpUpdate(deltaTime);
					
		if(( int )life%3 == 0 )
		{
			if(UnityEngine.Random.Range ( 1, 100 ) < 50 )
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType ( this.transform.position, 1, "RocketTrail1" );
			else
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType ( this.transform.position, 1, "RocketTrail2" );
		}
	}
	
	void OnTriggerEnter ( Collider inCollider )
	{
		if ( hitWorm )
			return;
		hitWorm	= true;
		SMW_Player.instance.SubHealth ( damageAmount );
		DestroyWithFX();
	}
	
	public override void OnSpawned()
	{
		base.OnSpawned();
		// direction is taken from the z rotation once, at spawn time.
		direction = transform.eulerAngles.z;
		hitWorm	= false;
	}
	
	public override void DestroyFX ()
	{
		MonoSingleton<SMW_FXManager>.instance.Play ( "Explosion", this.transform.position );
	}
}
