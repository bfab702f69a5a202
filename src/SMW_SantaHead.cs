/*
 * Implements a head projectile that steers by its z rotation like the missiles. It plays an
 * Explosion2 effect whenever its accumulated life has a whole part divisible by 3. At spawn it
 * plays sounds and an explosion, and when it despawns it shows the end screen.
 */
using UnityEngine;

public class SMW_SantaHead : SMW_WrapTransform 
{
	private bool	hitWorm = false;
	public int		damageAmount = 1;
	
	private float life = 0;
	
	public override void PumpUpdate(float deltaTime)
	{
		life += FigGame.instance.speedPercent;
		float angle = this.transform.eulerAngles.z * Mathf.Deg2Rad;
		vX = Mathf.Cos( angle ) * speed;
		vY = Mathf.Sin( angle ) * speed;
		base.PumpUpdate(deltaTime);
					
		if(( int )life%3 == 0 )
		{
			// Both branches play the same Explosion2 effect, so the random roll does not change
			// what is seen.
			if(UnityEngine.Random.Range ( 1, 100 ) < 50 )
				MonoSingleton<SMW_FXManager>.instance.Play("Explosion2", this.transform.position );
			else
				MonoSingleton<SMW_FXManager>.instance.Play("Explosion2", this.transform.position );
		}
	}
	
	public override void OnSpawned()
	{
		base.OnSpawned();
		hitWorm	= false;
		SoundManager.instance.PlaySFX ( "Obj - Rocket Idle", this.transform.position );
		SoundManager.instance.PlaySFX ( "Obj - Rocket Explosion", this.transform.position );
		MonoSingleton<SMW_FXManager>.instance.Play ( "Explosion", this.transform.position );
		SoundManager.instance.PlaySFX ( "Giant Robot - Talk" );
	}
	
	public override void Despawn ()
	{
		// The end screen is shown before the base despawn runs.
		MonoSingleton<SMW_HUDManager>.instance.endScreen.Show ();
		base.Despawn ();
	}
}
