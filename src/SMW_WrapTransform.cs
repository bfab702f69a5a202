using UnityEngine;

// Moves an object each pump by xSpeed/ySpeed (also named vX/vY) in pixels per 30fps frame, scaled by
// FigGame's speedPercent, with gravity, ground bounces and spin, and keeps it within half the
// 2560-wide world of the worm so it wraps round with it. A spawned object flies along direction
// (degrees, taken from its spawn rotation) at speed; setting either afterwards re-aims it.
public class SMW_WrapTransform : FigPumpObject
{
	public float xSpeed;
	public float ySpeed;
	public float gravity;
	public float bounciness;
	public float spin;
	public bool pauseMovement;
	public bool animateWalk;
	public bool isOnCamera;
	
	[SerializeField]
	private float cSpeed;
	[SerializeField]
	private float cDirection;
	private bool spawned;
	private FigSprite walkSprite;
	
	public float vX
	{
		get { return xSpeed; }
		set { xSpeed = value; }
	}
	
	public float vY
	{
		get { return ySpeed; }
		set { ySpeed = value; }
	}
	
	public float speed
	{
		get { return cSpeed; }
		set { cSpeed = value; AimVelocity(); }
	}
	
	public float direction
	{
		get { return cDirection; }
		set { cDirection = value; AimVelocity(); }
	}
	
	public SMW_GraphicsQuality currentQuality
	{
		get { return (SMW_GraphicsQuality)FigQualityManager.instance.currentQuality; }
	}
	
	void AimVelocity()
	{
		if(spawned)
		{
			xSpeed = Mathf.Cos(cDirection * Mathf.Deg2Rad) * cSpeed;
			ySpeed = Mathf.Sin(cDirection * Mathf.Deg2Rad) * cSpeed;
		}
	}
	
	public virtual void Start()
	{
		walkSprite = GetComponent<FigSprite>();
		PumpRegister();
	}
	
	public override void PumpUpdate(float deltaTime)
	{
		// Despawned earlier in this pump
		if(!gameObject.active)
		{
			return;
		}
		
		float cSpeedPercent = FigGame.instance.speedPercent;
		Vector3 cPos = transform.position;
		
		// Objects with a non-kinematic rigidbody are moved by physics.
		if(!pauseMovement && (rigidbody == null || rigidbody.isKinematic))
		{
			ySpeed += gravity * cSpeedPercent;
			cPos.x += xSpeed * cSpeedPercent;
			cPos.y += ySpeed * cSpeedPercent;
			
			if(bounciness > 0 && cPos.y < 0 && ySpeed < 0)
			{
				cPos.y = 0;
				ySpeed *= -bounciness;
				xSpeed *= bounciness;
				spin *= bounciness;
			}
			
			if(spin != 0)
			{
				transform.eulerAngles += new Vector3(0, 0, spin * cSpeedPercent);
			}
			
			if(animateWalk && walkSprite != null)
			{
				if(xSpeed != 0)
				{
					walkSprite.flippedX = xSpeed > 0;
				}
				walkSprite.SetAnimWithName(xSpeed != 0 ? "Walk" : "Idle");
			}
		}
		
		if(SMW_Player.instance != null)
		{
			float cDistX = cPos.x - SMW_Player.instance.posX;
			if(cDistX > 1280)
			{
				cPos.x -= 2560;
			}
			else if(cDistX < -1280)
			{
				cPos.x += 2560;
			}
		}
		
		transform.position = cPos;
		
		Vector3 cViewPos = Camera.main.WorldToViewportPoint(cPos);
		isOnCamera = cViewPos.x >= -0.1f && cViewPos.x <= 1.1f;
		
		// Above twice the space level or below the core it has left the world.
		if(cPos.y > SMW_Player.SPACELEVEL * 2 || cPos.y < -768)
		{
			Despawn();
		}
	}
	
	public virtual void OnSpawned()
	{
		spawned = true;
		pauseMovement = false;
		direction = transform.eulerAngles.z;
	}
	
	public virtual void OnDespawned()
	{
	}
	
	public virtual void OnEMPHit()
	{
	}
	
	public virtual void DestroyFX()
	{
	}
	
	public void DestroyWithFX()
	{
		if(!gameObject.active)
		{
			return;
		}
		
		DestroyFX();
		Despawn();
	}
	
	// Back to the pool it came from, else destroyed.
	public virtual void Despawn()
	{
		foreach(SpawnPool cPool in PoolManager.Pools.Values)
		{
			if(cPool.IsSpawned(transform))
			{
				cPool.Despawn(transform);
				return;
			}
		}
		
		Destroy(gameObject);
	}
}
