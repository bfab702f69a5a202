/*
 * Implements a present bomb that, when spawned above y = 0, falls until it reaches the ground,
 * snaps to y = 16 and lands. Landing starts a countdown, plays the fireball animation, sound and
 * explosion, and raises a column of fireball children, with the box collider resized to cover
 * them. Any trigger contact also raises the column if it does not exist yet. A Player or
 * WojiraMouth contact hurts and deflects the player once and destroys the bomb. When the countdown
 * runs out, the bomb is destroyed and DestroyFX explodes every fireball in the column.
 */
using UnityEngine;

public class SMW_Santa_PresentBomb : SMW_WrapTransform
{
	private Transform myTransform;
	private FigSprite sprite;
	private bool hitWorm = false;
	public GameObject fireball;
	public BoxCollider bCollider;
	public bool superBomb = false;
	/// <summary>
	/// Set by Land; while it is true, PumpUpdate counts lifeTime down.
	/// </summary>
	public bool startTimer = false;
	/// <summary>
	/// Seconds left after landing. If this is left at 0, the bomb is destroyed in the same update
	/// it lands, because Land runs before the countdown check.
	/// </summary>
	public float lifeTime = 0;
	/// <summary>
	/// True once the fireball column exists; Land and OnTriggerEnter both check it so the column is
	/// built only once a spawn.
	/// </summary>
	public bool spawnFireball = false;
	public GameObject[] fireballs;

	public string landSound;
	public string landAnim;
	public string explodeSound;
	public bool isFalling = false;
	public bool isParachute = false;
	public bool explodeOnLand = false;
	public float CSin = 0f;
	public int		damageAmount = 1;
	// What Start found, for a bomb that a pool hands out again after its column was raised.
	private float startLifeTime;
	private float startGravity;
	private Vector3 startColliderSize;
	private Vector3 startColliderCenter;
	
	public override void Start()
	{
		base.Start();
		myTransform = transform;
		sprite = GetComponent<FigSprite>();
		// Replaces any collider assigned in the inspector with the one on this object.
		bCollider = GetComponent<BoxCollider>();
		startLifeTime = lifeTime;
		startGravity = gravity;
		startColliderSize = bCollider.size;
		startColliderCenter = bCollider.center;

		// Only bombs that start above ground fall, so one spawned at or below 0 never lands
		// through PumpUpdate.
		if(myTransform.position.y > 0)
		{
			isFalling = true;
			sprite.SetAnimWithName("Fall",false);
		}
	}
	public override void PumpUpdate ( float deltaTime )
	{
		if(isFalling)
		{
			pauseMovement = false; 
			if(myTransform.position.y <= 0) 
			{
				isFalling = false;
				gravity = 0;
				ySpeed = 0;
				vY = 0;
				// Gravity and all vertical speed are zeroed first, and then y is set to 16 however
				// far below 0 the bomb went.
				myTransform.position = new Vector3(myTransform.position.x,16f,myTransform.position.z);
				Land();
			}
		}

		if(startTimer)
		{
			if(lifeTime <= 0)
			{
				DestroyWithFX();
			}
			else
			{
				lifeTime -= deltaTime;
			}
		}
		base.PumpUpdate ( deltaTime );
	}

	private void SpawnFireball()
	{

		if(superBomb)
		{
			// Super column: 8 tiles of 32 centred on the bomb. Ycalc is 128, so the fireballs run
			// from y+128 down to y-96, and the collider becomes 32 by 256 by 32 with its centre
			// unchanged.
			int tiles = 8;
			float Ycalc = 32 * tiles/2;
			fireballs = new GameObject[tiles];
			Vector3 startPos = new Vector3(myTransform.position.x,myTransform.position.y + Ycalc,myTransform.position.z);
			for(int i = 0; i < tiles; i++)
			{
				Vector3 newPos = new Vector3(startPos.x,startPos.y - (32 * i),startPos.z);
				GameObject fire = (GameObject)Instantiate(fireball,newPos, Quaternion.identity);
				// Parented to the bomb so the fireballs move with it.
				fire.transform.parent = myTransform;
				fireballs[i] = fire;
				bCollider.size = new Vector3(32,32*tiles,32);
			}
		}
		else
		{
			int tiles = 4;
			float Ycalc = 32 * tiles;
			fireballs = new GameObject[tiles];
			for(int i = 1; i < tiles+1; i++)
			{
				// Normal column: 4 tiles stacked above the bomb at y+32 to y+128. The collider
				// becomes 32 by 128 by 32, and its centre is raised by 64 so it spans the column.
				Vector3 newPos = new Vector3(myTransform.position.x,myTransform.position.y + (32*i),myTransform.position.z);
				GameObject fire = (GameObject)Instantiate(fireball,newPos, Quaternion.identity);
				fire.transform.parent = myTransform;
				fireballs[i-1] = fire;
				bCollider.size = new Vector3(32,Ycalc,32);
				bCollider.center = new Vector3(0,Ycalc/2,0);
			}
		}
		spawnFireball = true;
	}

	private void Land ()
	{

		startTimer = true;
		sprite.SetAnimWithName("Fireball",false);
		// An empty landSound plays nothing, whereas DestroyFX falls back to the rocket explosion
		// sound when explodeSound is empty.
		if(landSound != "")
		{
			SoundManager.instance.PlaySFX( landSound );
		}
		MonoSingleton<SMW_FXManager>.instance.Play( "Explosion", this.transform.position );
		if(!spawnFireball)
		{
			SpawnFireball();
		}
	}

	public override void OnSpawned()
	{
		base.OnSpawned();
		hitWorm	= false;
		// Reused after its column was raised: the old column goes, and the bomb falls and lands anew.
		if(spawnFireball)
		{
			for(int i = 0; i < fireballs.Length; i++)
			{
				Destroy(fireballs[i]);
			}
			spawnFireball = false;
			startTimer = false;
			lifeTime = startLifeTime;
			gravity = startGravity;
			bCollider.size = startColliderSize;
			bCollider.center = startColliderCenter;
			if(myTransform.position.y > 0)
			{
				isFalling = true;
				sprite.SetAnimWithName("Fall",false);
			}
		}
	}

	/// <summary>
	/// Empty override, so EMP hits leave this bomb untouched.
	/// </summary>
	public override void OnEMPHit ()
	{

	}
	public override void DestroyFX ()
	{
		if(explodeSound != "")
		{
			SoundManager.instance.PlaySFX( explodeSound, this.transform.position );
		}
		else
		{
			SoundManager.instance.PlaySFX( "Obj - Rocket Explosion", this.transform.position );
		}

		for(int i = 0; i < fireballs.Length; i++)
		{
			// Plays one Explosion2 for each fireball in the column, then one at the bomb itself.
			MonoSingleton<SMW_FXManager>.instance.Play( "Explosion2", fireballs[i].transform.position );
		}
		MonoSingleton<SMW_FXManager>.instance.Play( "Explosion2", this.transform.position );
	}

	void	OnTriggerEnter	( Collider inCollider  )
	{	
		// Any trigger contact, whatever its tag, raises the column if landing has not already done
		// so.
		if(!spawnFireball)
		{
			SpawnFireball();
		}

		if(inCollider.tag == "WojiraMouth" || inCollider.tag == "Player"  )
		{
			if ( hitWorm )
				return;
			hitWorm	= true;
			SMW_Player.instance.SubHealth ( superBomb ? damageAmount * 2 : damageAmount );
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType ( this.transform.position, 15, "Blood" );
			SMW_Player.instance.HorizDeflectWithSpeed ( 0.75f );
			DestroyWithFX();
		}
	}
}
