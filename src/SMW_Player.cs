/*
 * Runs the player worm: input callbacks record intent, PumpUpdate turns it into motion, and the
 * tail follows the head's recent path. ButtonPress, ButtonRelease and InputMovement only set
 * gasDown, directionHeld or toDirection, or fire attacks at once. PumpUpdate then steers,
 * integrates speed one way below sea level and another way above it, and writes the head position
 * into the history buffer. Each tail segment is then placed at a fixed arc length back along that
 * buffer. Start must run first because it allocates the history, tail segments and position log.
 * The class shares state through its static instance, the HUD manager and
 * FigGame.instance.slowMoMult.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SMW_Player : FigPumpObject
{
	/// <summary>
	/// Number of head positions kept in history. Tail placement can only reach as far back as the
	/// summed distances across these entries, so a segment whose target distance lies beyond them
	/// keeps its previous position.
	/// </summary>
	private const int HISTORYMAX = 600;

	/// <summary>
	/// Set in OnEnable and cleared in OnDestroy, so it points at whichever worm was enabled last.
	/// </summary>
	public static SMW_Player instance;

	public FigSpriteAnimationSet mechaHeadAnimSet;
	public FigSpriteAnimationSet mechaBodyAnimSet;

	/// <summary>
	/// Size of lastPosHistory, which Start allocates once. PumpUpdate indexes up to maxPosHistory -
	/// 1, so this must not grow after Start.
	/// </summary>
	public int maxPosHistory = 10;
	public Vector3[] lastPosHistory;

	/// <summary>
	/// Horizontal wrap offset applied during the current PumpUpdate: 0, -2560 or +2560. It is reset
	/// to 0 before the wrap checks each frame.
	/// </summary>
	public float shiftX = 0;
	/// <summary>
	/// Counts scaled frames of red head tint. SubHealth sets it to 20, and PumpUpdate blends the
	/// head colour back to white as it falls.
	/// </summary>
	float hurtTimer = 0;

	bool beamActive = false;
	AudioObject audioGroundLoop;

	public Rigidbody mouthRigidbody;
	public RigidBodyFollow mouthRigidbodyFollow;

	Vector3 inputMovement;

	public FigSprite headSprite;
	public FigSprite tailSegmentPrefab;
	public GameObject highlightSegmentPrefab;
	public GameObject trailPrefab;
	public GameObject spitFireballPrefab;
	public GameObject spitAcidPrefab;
	public GameObject spitFirePrefab;
	public GameObject spitIcePrefab;
	public GameObject iceSpikePrefab;
	public GameObject mechaMissilePrefab;
	public GameObject pileDriverFlameSprite;
	public TimeTrailRenderer tunnelRenderer;
	public bool foodDetected = false;

	public GameObject tailGemPrefab;
	public List<SMW_TailGem> tailGems = new List<SMW_TailGem>();

	public SMW_Beam freezeBeam;
	public SMW_Beam mechaBeam;

	public float convertedDirection = 0;

	public bool godMode = false;
	public bool invincible = false;
	public bool useHighlights = false;
	public bool pileDriverMode = false;
	bool canEngagePileDriver;
	float pileDriverSpeed = 40;
	float pileDriverEngageSpeed = 8;
	float pileDriverEngageHeight = 128;
	/// <summary>
	/// Current pile-driver fall speed. PileDriver starts it at pileDriverSpeed, and each airborne
	/// frame in pile-driver mode adds 10, unscaled by frame rate.
	/// </summary>
	float cPileDriverSpeed = 0;

	/// <summary>
	/// True while the head is above the surface. PumpUpdate flips it when posY crosses SEALEVEL -
	/// launchBoostPadding in either direction.
	/// </summary>
	public bool airborne = true;

	[System.NonSerialized]
	public int humansBeforeGrow;
	[System.NonSerialized]
	public int humansCurrent = 0;

	[System.NonSerialized]
	public float visualScale = 1;

	float acceleration = .4f;
	float groundFriction = .4f;
	float topSpeed = 15;
	float lowSpeed = 6;

	float topSegmentThatAffectsSpeed = 23;
	float launchBoost = 3;
	float dashAdd;
	float dashTopSpeed = 14;
	int dashDelay = 45;
	float dashDecrement;
	float dashCounter;
	int dashLength = 15;
	float dashLowSpeed = 9;
	float landTopSpeed = 20;
	float turnAcceleration = 5;
	float turnMax = 10;
	float jumpTurnMax = 4;
	float jumpTurnAcceleration = .2f;
	int spitSpeed = 12;
	float tweakRange = 75;
	float gravity = .35f;
	/// <summary>
	/// Never assigned here, so it stays 0 and cLengthMult reduces to min(length, 23) / lengthMax.
	/// </summary>
	int lengthMin;
	[System.NonSerialized]
	public int length = 5;
	public float cLengthMult;
	[System.NonSerialized]
	public int lengthMax = 30;
	float crustThickness = 15;
	float downwardForceMax = 3;
	float downwardForceAccel = .1f;
	float downwardTopSpeed = 40;
	float minBounceSpeed = 10;
	float maxBounceSpeed = 35;
	int choppiness = 20;
	int choppinessHeight = 50;
	int choppinessAngleRange = 20;
	float startSegmentDistanceMax = 8;
	float segmentDistanceMax;
	float segmentDistanceMaxStretchSpeed = 25;
	float startSegmentDistanceMaxStretch = 11;
	float segmentDistanceMaxStretch;
	float minVisualScale = 1.5f;
	float maxVisualScale = 3f;
	float aftertouchMult = 1;
	int launchBoostPadding = 0;
	public int healthMaxStart = 100;
	public int healthMax;
	int healthPerSegment = 4;
	int heartBeatSpeed = 45;
	int heartBeatDamage = 4;
	int heartBeatDamageSpace = 20;
	float screenShakeMinSpeed = 8;
	float screenShakeMaxSpeed = 24;
	int headSizeAgainstTail = 5;
	int nextHealthMax = 0;

	float pileDriverAOEDist;
	bool pileDriverBurst = false;
	public float empDist = 128;
	public float direction = -90;
	public float toDirection = 180;
	bool wormTime = false;
	float localSpeedPercent;
	float spaceLevelSlowMoOffset = 150;
	[System.NonSerialized]
	public bool inSpace = false;

	public float xSpeed;
	public float ySpeed;
	public float speed;
	public float turnSpeed;
	bool dPadActive = false;

	bool gotToSpaceOnce = false;

	public int health = 100;

	float bounceSpeed = 0;

	public float lastPosX;
	public float lastPosY;
	public float posX;
	public float posY;

	float downwardForce = 0;

	public float directionHeld;

	/// <summary>
	/// Head path, newest at index 0. Each entry's distance is the gap from that point to the next
	/// older entry. The tail walks these gaps to find positions at a given arc length behind the
	/// head.
	/// </summary>
	Segment[] history;

	public FigSprite[] tailSegments;

	GameObject[] highlightSegments;

	public Transform empSpriteGroup;
	int actorsHitByEMP = 0;

	float lastSpeedTotal = 0;

	int controlMode = 0;

	float cHeartBeatFrames;
	float headTipX;
	float headTipY;

	bool empActive = false;
	float empActiveMaxTime = 5;
	float empActiveTime = 0;
	bool empBurst = false;

	int empSegments;
	int empCharges;
	int empOverCharges;
	bool empWormTimeEarned = false;
	bool empJumpEarned = false;

	public float styleMaxBuildupForMult = 100;

	public float slowMoTimer;

	/// <summary>
	/// SPACELEVEL is the height that triggers slow motion, CORELEVEL is the floor that bounces the
	/// worm back, and SEALEVEL is the surface that separates airborne from underground.
	/// </summary>
	public static int SPACELEVEL = 1120;
	static int CORELEVEL = -768;
	static int SEALEVEL = 0;

	public void OnEnable(){
		instance = this;
	}

	public void OnDestroy(){
		instance = null;
	}

	/// <summary>
	/// Only accumulates. The grow check that consumes humansCurrent happens in PumpUpdate.
	/// </summary>
	public void AddHumanPoints(int inHumanPoints)
	{
		humansCurrent += inHumanPoints;
		SMW_HUDManager.instance.UpdateHumanCount();
	}

	/// <summary>
	/// Health is capped at healthMax. With inBiteDown the head shows its bite frame for 3 scaled
	/// frames through headBiteHold.
	/// </summary>
	public void AddHealth(int inHealth, bool inBiteDown = true)
	{
		health = Mathf.Min(healthMax, health + inHealth);
		SMW_HUDManager.instance.UpdateHealthBar();
		if(inBiteDown)
			headBiteHold = 3;
	}

	/// <summary>
	/// Zero or negative amounts do nothing. The red tint starts only if the worm survives; death is
	/// detected later in PumpUpdate once health &lt;= 0.
	/// </summary>
	public void SubHealth(int inHealth)
	{
		if(inHealth > 0)
		{
			health -= inHealth;
			SMW_HUDManager.instance.UpdateHealthBar();
			if(health > 0)
			{
				hurtTimer = 20;
			}
		}
	}

	int multiplier;
	[System.NonSerialized]
	public int numberEatenInAir = 0;
	public void AddMultiplier()
	{
		// A combo counts while airborne, or underground while heading up (45 to 135 degrees).
		if(airborne || (!airborne && direction >= 45 && direction <= 135))
		{
			numberEatenInAir++;
			if(numberEatenInAir >= 3)
			{
				SMW_HUDManager.instance.AddNotification("COMBO X" + (numberEatenInAir) + "!!!", false);

				// Only the highest threshold reached is set on this call. A count of 12, for
				// example, sets only the ComboX10 achievement.
				if(numberEatenInAir >= 20)
				{
					FigSync.instance.SetAchievementPercentWithName("SMW_MAIN_ComboX20", 100, false);
				}
				else if(numberEatenInAir >= 15)
				{
					FigSync.instance.SetAchievementPercentWithName("SMW_MAIN_ComboX15", 100, false);
				}
				else if(numberEatenInAir >= 10)
				{
					FigSync.instance.SetAchievementPercentWithName("SMW_MAIN_ComboX10", 100, false);
				}
				else if(numberEatenInAir >= 5)
				{
					FigSync.instance.SetAchievementPercentWithName("SMW_MAIN_ComboX5", 100, false);
				}
			}
		}
	}

	[System.NonSerialized]
	public int cScore;
	[System.NonSerialized]
	public int scoreBuildup = 0;

	[System.NonSerialized]
	public int styleBuildup = 0;
	float styleTimer = 0;
	public void AddScorePoints(int inScorePoints, bool inShowsAsBonus)
	{
		// Airborne points, and non-bonus points eaten underground while heading up, go into
		// scoreBuildup. PumpUpdate banks that buildup on submerging, multiplied by
		// numberEatenInAir. Anything else goes straight to cScore and breaks the combo, so a bonus
		// earned underground always resets numberEatenInAir.
		if(airborne || (!airborne && direction >= 45 && direction <= 135 && !inShowsAsBonus))
		{
			scoreBuildup += inScorePoints;
		}
		else
		{
			cScore += inScorePoints;
			numberEatenInAir = 0;
		}

		if(inShowsAsBonus)
		{
			SMW_HUDManager.instance.FloatingText("+" + inScorePoints + " BONUS!", transform.position);
		}
	}

	public void AddStylePoints(int inPoints)
	{
	}

	bool startDying = false;
	bool dying = false;
	bool finishedDying = false;
	int lastSegExplodeTime = 0;

	int iLifeTime;
	float lifeTime=0;

	int pacManSkip = 0;
	int biteHold = 0;
	float headShootHold = 0;
	float headBiteHold = 0;
	float headOpenHold = 0;

	bool horizFlip = false;
	bool vertFlip = false;
	int gasDown = 0;
	int lastGasDown = 0;

	private void Start()
	{
		Debug.Log("INIT WORM");
		lastPosHistory = new Vector3[maxPosHistory];
		PumpRegister();

		posX = transform.position.x;
		posY = transform.position.y;
		AdjustHealthMax();
		if(SMW_DataManager.instance.wormType == WormType.Mecha){
			headSprite.cAnimSet = mechaHeadAnimSet;
			headSprite.SetAnimWithName("Idle");
			length = 25;
		}
		visualScale = (float) length / (float) lengthMax * (maxVisualScale - minVisualScale) + minVisualScale;
		segmentDistanceMax = startSegmentDistanceMax * visualScale;
		segmentDistanceMaxStretch = startSegmentDistanceMaxStretch * visualScale;
		headSprite.transform.localScale = new Vector3(visualScale, visualScale, visualScale);

		tailSegments = new FigSprite[lengthMax];
		if(useHighlights)
		{
			highlightSegments = new GameObject[lengthMax];
		}
		// A segment is pooled for every possible length up front. Those at or beyond the current
		// length start inactive, and PumpUpdate reactivates one each time the worm grows.
		for(int i = 0; i < lengthMax; i++)
		{
			Transform tempTail = PoolManager.Pools["Wojira"].Spawn(tailSegmentPrefab.transform, transform.position + new Vector3(0, 0, 5), Quaternion.identity);
			tailSegments[i] = tempTail.GetComponent<FigSprite>();
			if(SMW_DataManager.instance.wormType == WormType.Mecha){
				tailSegments[i].cAnimSet = mechaBodyAnimSet;
				tailSegments[i].SetAnimWithName("Idle");
				tailSegments[i].anchorOffset = new Vector3(0, -7, 0);
			}
			if(useHighlights)
			{
				Transform tempHighlight = PoolManager.Pools["Wojira"].Spawn(highlightSegmentPrefab.transform);
				highlightSegments[i] = tempHighlight.gameObject;
			}
			tailSegments[i].transform.localScale = new Vector3(visualScale, visualScale, visualScale);

			if(i >= length)
			{
				tailSegments[i].gameObject.active = false;
			}
		}
		
		history = new Segment[HISTORYMAX];
		// Every history entry starts at the spawn point with zero distance. No interval matches a
		// segment's target distance until the head has moved far enough, so the tail stays put at
		// first.
		for(int i = 0; i < HISTORYMAX; i++)
		{
			history[i] = new Segment();
			history[i].xPos = posX;
			history[i].yPos = posY;
			history[i].distance = 0;
		}
		// Segment 0 is hidden. PumpUpdate pins it to the head every frame and it serves only as
		// the anchor for segment 1's angle.
		tailSegments[0].gameObject.active = false;
		if(SMW_DataManager.instance.wormType == WormType.Mecha){
			for(int i = 0; i < 3; i++){
				IncreaseEMPSegments();
			}
		}
		headSprite.renderer.sharedMaterial.SetColor("_Color", Color.white);
		SMW_HUDManager.instance.UpdateHealthBar();
		
		if(godMode)
		{
			topSpeed = 50;
		}
	}

	public override void ButtonPress(string inID, FigButton inButton)
	{
		switch(inID)
		{
		case "A":
			gasDown = 1;

			// Meteor strike needs four things at once: airborne, speed at least 8, heading steeply
			// down (225 to 315 degrees), and at least 128 above sea level. Otherwise, while
			// airborne, A fires the Mecha beam or a spit. Underground, A only sets gasDown.
			if(airborne && speed >= pileDriverEngageSpeed && direction >= 225 && direction <= 315 && posY >= SEALEVEL + pileDriverEngageHeight)
			{
				PileDriver();
			}
			else if(airborne)
			{
				if(SMW_DataManager.instance.wormType == WormType.Mecha){
					mechaBeam.Activate();
					headShootHold = 1;
					headSprite.SetAnimWithName("Shoot", false);
				}
				else{
					Spit();
				}
			}
			break;
			
		case "B":
			// B searches from the last gem backwards. The first overcharged gem wins. For a
			// Generic worm it opens the freeze beam, which PumpUpdate then drains. For Mecha it is
			// an upward bounce that clears every overcharged gem.
			if(tailGems.Count > 0){
				bool shot = false;
				for(int i = tailGems.Count - 1; i >= 0; i--)
				{
					SMW_TailGem tailGem = tailGems[i];
					if(tailGem.isOverCharged)
					{
						if(SMW_DataManager.instance.wormType == WormType.Generic){
							freezeBeam.Activate();
							headShootHold = 1;
							headSprite.SetAnimWithName("Shoot", false);
						}
						else if(SMW_DataManager.instance.wormType == WormType.Mecha){
							BounceWithSpeed(25);
							SoundManager.instance.PlaySFX("Worm - Ice Spit");
							for(int b = tailGems.Count - 1; b >= 0; b--)
							{
								SMW_TailGem tailGem2 = tailGems[b];
								if(tailGem2.isOverCharged)
								{
									tailGem2.isOverCharged = false;
									tailGem2.isCharged = false;
								}
							}
						}
						shot = true;
						break;
					}
				}

				if(!shot)
				{
					// With no overcharged gem, the last charged gem fires whichever attack applies
					// and is spent. In godMode the first gem checked always fires and stays
					// charged.
					for(int i = tailGems.Count - 1; i >= 0; i--)
					{
						SMW_TailGem tailGem = tailGems[i];
						if(tailGem.isCharged || godMode)
						{
							if(SMW_DataManager.instance.wormType == WormType.Mecha){
								ShootMechaMissile();
							}
							else if(airborne && SMW_DataManager.instance.GetIceSpikeLevel() > 0)
							{
								ShootIceSpike();
							}
							else if(SMW_DataManager.instance.GetEMPLevel() > 0)
							{
								ShootEMP();
							}
							if(!godMode)
								tailGem.isCharged = false;
							break;
						}
					}
				}
			}

			break;
		}
	}
	
	public override void ButtonRelease(string inID, FigButton inButton)
	{
		switch(inID)
		{
		case "A":
			// Releasing A stops gas, so underground speed starts to decay. It also closes a
			// running Mecha beam.
			gasDown = 0;
			if(SMW_DataManager.instance.wormType == WormType.Mecha && mechaBeam.gameObject.active){
				mechaBeam.Deactivate();
			}
			break;
		case "B":
			if(freezeBeam.gameObject.active)
				freezeBeam.Deactivate();
			break;
		}
	}
	
	public override void InputMovement(Vector3 inInputMovement, bool inActivated)
	{
		inputMovement = inInputMovement;
		dPadActive = inActivated;

		// With the D-pad the horizontal axis is negated into directionHeld, so positive x turns
		// toward smaller angles. In the other mode the z component is taken as the target heading
		// in degrees.
		if(SMW_DataManager.instance.controlMode == SMW_ControlMode.DPAD)
		{
			directionHeld = -inputMovement.x;
		}
		else
		{
			toDirection = inInputMovement.z;
		}
	}

	void Beam()
	{
		if(!beamActive)
		{
			beamActive = true;
		}
	}

	public void HorizReverseBump()
	{
		// Mirrors the heading horizontally by negating the x component before atan2. For example,
		// direction 30 becomes 150. Only airborne motion rewrites the speed components;
		// underground, PumpUpdate rebuilds them from direction each frame.
		float tSpeedX = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
		tSpeedX *= -1;
		float tSpeedY = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
		
		float cx = posX + tSpeedX - posX; 
		float cy = posY + tSpeedY - posY; 
		
		float dir =  Mathf.Atan2(cy, cx);
		
		direction = dir * Mathf.Rad2Deg;
		
		if(airborne)
		{
			xSpeed = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
			ySpeed = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
		}
		
		SoundManager.instance.PlaySFX("Worm - Hit");

		horizFlip = true;
	}
	
	public void VertReverseBump()
	{
		// Mirrors the heading vertically (30 becomes -30) and drops speed to lowSpeed. The
		// vertFlip flag set below makes the next airborne PumpUpdate reverse and halve ySpeed.
		float tSpeedX = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
		
		float tSpeedY = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
		tSpeedY *= -1;
		
		float cx = posX + tSpeedX - posX; 
		float cy = posY + tSpeedY - posY; 
		
		float dir =  Mathf.Atan2(cy, cx);
		
		direction = dir * Mathf.Rad2Deg;		
		speed = lowSpeed;
		
		if(airborne)
		{
			ySpeed *= 1f;
		}
		
		SoundManager.instance.PlaySFX("Worm - Hit");

		vertFlip = true;
	}

	public void HorizDeflectWithSpeed(float inSpeed)
	{
		// A zero inSpeed is ignored. The heading snaps to face against the current horizontal
		// motion. Airborne xSpeed is scaled by -inSpeed, so xSpeed 10 with inSpeed 0.5 becomes -5
		// and vertical motion stops.
		if(inSpeed != 0)
		{
			if(xSpeed > 0)
			{
				direction = 180;
				toDirection = 180;
			}
			else
			{
				direction = 0;
				toDirection = 0;
			}
			speed = lowSpeed;
			
			if(airborne)
			{
				xSpeed *= -inSpeed;
				ySpeed = 0;
			}

			horizFlip = true;
		}
	}

	public void AutoBumpHorizDeflect()
	{
		// Same as HorizDeflectWithSpeed with a factor of 1: the heading snaps opposite to xSpeed,
		// and airborne xSpeed is simply negated.
		if(xSpeed > 0)
		{
			direction = 180;
			toDirection = 180;
		}
		else
		{
			direction = 0;
			toDirection = 0;
		}
		speed = lowSpeed;
		
		if(airborne)
		{
			xSpeed *= -1;
			ySpeed = 0;
		}
		
		horizFlip = true;
	}

	public void BounceWithSpeed(float inSpeed)
	{
		// Deferred. The next airborne PumpUpdate launches the worm upward at this speed and clears
		// it. Underground frames discard it.
		bounceSpeed = inSpeed;	
	}

	public void PileDriver()
	{
		// Only starts once. Submerging in PumpUpdate clears pileDriverMode, applies the impact
		// toss and hides the flame.
		if(!pileDriverMode)
		{
			SoundManager.instance.PlaySFX("Worm - MeteorStrike");
			pileDriverMode = true;
			pileDriverFlameSprite.active = true;
			cPileDriverSpeed = pileDriverSpeed;
		}
	}

	public void Spit()
	{
		// The first unlocked spit in this order wins: triple fireball, fireball, ice, fire, acid.
		// The triple fans out at -15, 0 and +15 degrees. Every projectile starts at the head tip
		// with the worm's speed plus 12.
		if(SMW_DataManager.instance.GetSpitFireballX3())
		{
			Transform outSpit;
			SMW_Projectile_Spit spitScript;
			headShootHold = 5;
			SoundManager.instance.PlaySFX("Worm - Fireball Spit");
			for(int i = -1; i <= 1; i++)
			{
				outSpit = PoolManager.Pools["Spit"].Spawn(
					spitFireballPrefab.transform, new Vector3(headTipX, headTipY, 0), Quaternion.Euler(0, 0, direction + (15 * i)));
				spitScript = outSpit.gameObject.GetComponent<SMW_Projectile_Spit>();
				spitScript.speed = speed + spitSpeed;
			}				
		}
		else if(SMW_DataManager.instance.GetSpitFireball())
		{
			Transform outSpit = PoolManager.Pools["Spit"].Spawn(
				spitFireballPrefab.transform, new Vector3(headTipX, headTipY, 0), Quaternion.Euler(0, 0, direction));
			SMW_Projectile_Spit spitScript = outSpit.gameObject.GetComponent<SMW_Projectile_Spit>();
			spitScript.speed = speed + spitSpeed;
			headShootHold = 5;
			
			SoundManager.instance.PlaySFX("Worm - Fireball Spit");
		}
		else if(SMW_DataManager.instance.GetSpitIce())
		{
			Transform outSpit = PoolManager.Pools["Spit"].Spawn(
				spitIcePrefab.transform, new Vector3(headTipX, headTipY, 0), Quaternion.Euler(0, 0, direction));
			SMW_Projectile_Spit spitScript = outSpit.gameObject.GetComponent<SMW_Projectile_Spit>();
			spitScript.speed = speed + spitSpeed;
			headShootHold = 5;
			
			SoundManager.instance.PlaySFX("Worm - Ice Spit");
		}
		else if(SMW_DataManager.instance.GetSpitFire())
		{
			Transform outSpit = PoolManager.Pools["Spit"].Spawn(
				spitFirePrefab.transform, new Vector3(headTipX, headTipY, 0), Quaternion.Euler(0, 0, direction));
			SMW_Projectile_Spit spitScript = outSpit.gameObject.GetComponent<SMW_Projectile_Spit>();
			spitScript.speed = speed + spitSpeed;
			headShootHold = 5;
			
			SoundManager.instance.PlaySFX("Worm - Fire Spit");
		}
		else if(SMW_DataManager.instance.GetSpitAcid())
		{
			Transform outSpit = PoolManager.Pools["Spit"].Spawn(
				spitAcidPrefab.transform, new Vector3(headTipX, headTipY, 0), Quaternion.Euler(0, 0, direction));
			SMW_Projectile_Spit spitScript = outSpit.gameObject.GetComponent<SMW_Projectile_Spit>();
			spitScript.speed = speed + spitSpeed;
			headShootHold = 5;
			
			SoundManager.instance.PlaySFX("Worm - Acid Spit");
		}
	}

	public void ShootIceSpike()
	{
		SoundManager.instance.PlaySFX("Worm - Ice Spit");
		SMW_Projectile_IceSpike spitScript;
		// Twelve spikes, one every 30 degrees around the heading. The four at multiples of 90
		// travel at 20 and the other eight at 10.
		for(int i = 0; i < 360; i += 30)
		{
			Transform spike = PoolManager.Pools["IceSpikes"].Spawn(iceSpikePrefab.transform, transform.position, Quaternion.Euler(0, 0, i + direction));
			spitScript = spike.gameObject.GetComponent<SMW_Projectile_IceSpike>();
			if(i % 90 == 0)
			{
				spitScript.speed = 20;
			}
			else
			{
				spitScript.speed = 10;
			}
		}
	}
	
	public void ShootMechaMissile()
	{
		SoundManager.instance.PlaySFX("Worm - Ice Spit");
		SMW_Projectile_MechaMissile spitScript;
		// Thirty-six missiles, one every 10 degrees. Six at multiples of 60 travel at 25, six more
		// at multiples of 30 travel at 20, and the remaining 24 travel at 15.
		for(int i = 0; i < 360; i += 10)
		{
			Transform spike = PoolManager.Pools["IceSpikes"].Spawn(mechaMissilePrefab.transform, transform.position, Quaternion.Euler(0, 0, i + direction));
			spitScript = spike.gameObject.GetComponent<SMW_Projectile_MechaMissile>();
			if(i % 60 == 0)
			{
				spitScript.speed = 25;
			}
			else if(i % 30 == 0)
			{
				spitScript.speed = 20;
			}
			else
			{
				spitScript.speed = 15;
			}
		}
	}

	public void ShootEMP()
	{
		if(SMW_DataManager.instance.GetEMPJump())
		{
			BounceWithSpeed(12);
		}
		else
		{
			BounceWithSpeed(5);
		}

		foreach(Transform critter in SMW_Spawner.instance.critterGroup)
		{
			// A cheap horizontal reject comes before the exact radius test. Actors inside empDist
			// are flagged to be tossed and counted. When empActiveTime runs out, PumpUpdate uses
			// that count to decide whether slow motion starts.
			float dX = posX - critter.position.x;
			if(Mathf.Abs(dX) <= empDist)
			{
				float dY = posY - critter.position.y;
				float dH = Mathf.Sqrt((dX * dX) + (dY * dY));
				if(dH <= empDist)
				{
					SMW_ActorBase actorBase = critter.GetComponent<SMW_ActorBase>();
					if(actorBase != null)
					{
						actorBase.tossFromPileDriver = true;
						actorsHitByEMP++;
					}
					else
					{
						SMW_WrapTransform wNode = critter.GetComponent<SMW_WrapTransform>();
						if(wNode != null)
						{
							wNode.OnEMPHit();
						}
					}
				}
			}
		}

		foreach(Transform bullet in SMW_Spawner.instance.bulletGroup)
		{
			float dX = posX - bullet.position.x;
			if(Mathf.Abs(dX) <= empDist)
			{
				float dY = posY - bullet.position.y;
				float dH = Mathf.Sqrt((dX * dX) + (dY * dY));
				if(dH <= empDist)
				{
					SMW_WrapTransform wNode = bullet.GetComponent<SMW_WrapTransform>();
					if(wNode != null)
					{
						wNode.OnEMPHit();
					}
				}
			}
		}

		//Add EMP Sprite at Center
		Instantiate (empSpriteGroup, transform.position, Quaternion.identity);

		// Starts the EMP window. PumpUpdate lowers empActiveTime by frameRateMult each frame and
		// resolves the slow-motion reward when it reaches zero.
		empActive = true;
		empActiveTime = empActiveMaxTime;

		SoundManager.instance.PlaySFX("Worm - EMP");
	}

	public void AdjustHealthMax()
	{
		// Mecha gets a fixed maximum. Others get 100 + 4 per segment - 5, so length 5 gives 115.
		// Health is refilled either way and the heartbeat drain restarts its count.
		if(SMW_DataManager.instance.wormType == WormType.Mecha){
			healthMax = 110;
		}
		else{
			healthMax = healthMaxStart + (healthPerSegment * length) - 5;
		}
		health = healthMax;
		cHeartBeatFrames = 0;
		SMW_HUDManager.instance.UpdateHealthBar();
	}

	public void Rescale()
	{
		// Same mapping as in Start. Only active segments are rescaled and made fully opaque. When
		// PumpUpdate calls this right after growing, the new segment's faded, shrunken start is
		// overwritten in the same frame.
		visualScale = (float) length / (float) lengthMax * (maxVisualScale - minVisualScale) + minVisualScale;
		segmentDistanceMax = startSegmentDistanceMax * visualScale;
		segmentDistanceMaxStretch = startSegmentDistanceMaxStretch * visualScale;
		headSprite.transform.localScale = new Vector3(visualScale, visualScale, visualScale);
		for(int i = 0; i < length; i++)
		{
			tailSegments[i].transform.localScale = new Vector3(visualScale, visualScale, visualScale);
			if(tailSegments[i].color.a != 1)
			{
				tailSegments[i].color = new Color(1, 1, 1, 1);
			}
		}
	}

	public void IncreaseEMPCharges()
	{
		bool addCharge = false;

		// Charges the first uncharged gem from the front. The search stops early at an overcharged
		// gem, so no charge is added past it.
		for(int i = 0; i < tailGems.Count; i++)
		{
			if(tailGems[i].isOverCharged)
			{
				break;
			}

			if(!tailGems[i].isCharged)
			{
				tailGems[i].isCharged = true;
				addCharge = true;

				empCharges++;
				break;
			}
		}

		// With nothing chargeable, a freeze-beam or Mecha worm overcharges every gem to a level of
		// 30, which the freeze beam then drains. Otherwise the charge turns into a 100-point
		// bonus.
		if(!addCharge)
		{
			if(SMW_DataManager.instance.GetFreezeBeam() || SMW_DataManager.instance.wormType == WormType.Mecha)
			{
				for(int i = 0; i < tailGems.Count; i++)
				{
					tailGems[i].isOverCharged = true;
					tailGems[i].chargeLevel= 30;
				}
			}
			else
			{
				AddScorePoints(100, true);
			}
		}
	}

	public void IncreaseEMPSegments()
	{
		// The gem is parented to tailSegments[Count] after it is added, so the first gem sits on
		// segment 1 and skips the hidden segment 0. The gem count must stay below lengthMax.
		GameObject newGem = (GameObject) Instantiate(tailGemPrefab);
		tailGems.Add(newGem.GetComponent<SMW_TailGem>());
		newGem.transform.parent = tailSegments[tailGems.Count].transform;
		newGem.transform.localPosition = new Vector3(0, 0, -2);
		newGem.transform.localScale = Vector3.one;
	}

	public override void PumpUpdate(float deltaTime)
	{
		// Shifts the position log by one each frame, dropping the oldest entry.
		for(int i = maxPosHistory - 1; i > 0; i--)
		{
			lastPosHistory[i] = lastPosHistory[i - 1];
		}
		lastPosHistory[0] = transform.position;

		// Equals deltaTime * 30, so tuning values are per thirtieth of a second. At 60 fps it is
		// 0.5, and slow motion scales it further.
		float frameRateMult = 30 / (1 / Time.deltaTime);
		frameRateMult *= FigGame.instance.slowMoMult;
		if(empActive)
		{
			// When the EMP window ends, slow motion lasts 90 frames if any actor was hit, or 300
			// in worm time. The hit count is cleared for the next EMP.
			if(empActiveTime <= 0)
			{
				if(!wormTime)
				{
					if(actorsHitByEMP >= 1)
					{
						SoundManager.instance.PauseMusic();

						slowMoTimer = 90;
					}
				}
				else
				{
					SoundManager.instance.PauseMusic();
					slowMoTimer = 300;
				}
				actorsHitByEMP = 0;
				empActive = false;
			}
			else
			{
				empActiveTime -= frameRateMult;
				if(!inSpace)
					SoundManager.instance.ResumeMusic();
			}
		}

		if(slowMoTimer > 0)
		{
			// slowMoMult is first eased down to 0.3. Only after that does the timer start counting
			// down.
			if(FigGame.instance.slowMoMult > .3f)
				FigGame.instance.slowMoMult -= .05f * FigGame.instance.frameRateMult;
			else
				slowMoTimer -= FigGame.instance.frameRateMult;
		}

		SoundManager.instance.SetSFXPitch(FigGame.instance.slowMoMult);

		// Above 970 (SPACELEVEL minus the 150 offset) the game slows toward 0.3 and music pauses.
		// The achievement is set once per worm.
		if(posY > SPACELEVEL - spaceLevelSlowMoOffset &&
		   FigGame.instance.slowMoMult > .3)
		{
			SoundManager.instance.PauseMusic();

			inSpace = true;
			FigGame.instance.slowMoMult -= .1f * FigGame.instance.frameRateMult;

			if(!gotToSpaceOnce)
			{
				gotToSpaceOnce = true;
				FigSync.instance.SetAchievementPercentWithName("SMW_MAIN_Space", 100, false);
			}
		}

		// Below that height and with no timer left, the slowdown eases back. It snaps to exactly 1
		// and ends worm time.
		if(FigGame.instance.slowMoMult < 1 &&
		   slowMoTimer <= 0 &&
		   posY < SPACELEVEL - spaceLevelSlowMoOffset)
		{
			SoundManager.instance.ResumeMusic();

			inSpace = false;
			FigGame.instance.slowMoMult += .1f * FigGame.instance.frameRateMult;

			if(FigGame.instance.slowMoMult >= 1)
			{
				FigGame.instance.slowMoMult = 1;
				wormTime = false;
			}
		}

		lifeTime += frameRateMult;

		// While dying, nothing else in the frame runs because of the return below.
		if(dying)
		{
			if(!startDying)
			{
				SoundManager.instance.PlaySFX("Worm - Death");
				startDying = true;
			}

			if(!finishedDying)
			{
				SMW_HUDManager.instance.HideControls();

				//Explode Segments
				lastSegExplodeTime--;
				// One segment explodes every 4 frames, counted unscaled. After the segments comes
				// the head, then the retry menu, and finishedDying stops further steps.
				if(lastSegExplodeTime <= 0)
				{
					if(length > 0)
					{
						// The guard covers a full-length worm, where tailSegments[length] would be
						// one past the end.
						if(length <= (tailSegments.Length - 1))
							tailSegments[length].gameObject.active = false;
						length--;
						SoundManager.instance.PlaySFX("Vehicle - Explosion", tailSegments[length].transform.position);
						if(SMW_DataManager.instance.wormType == WormType.Mecha){
							FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(tailSegments[length].transform.position, 80, "EMPCrystalExplode");
							SMW_FXManager.instance.Play("Explosion", tailSegments[length].transform.position);
						}
						else{
							FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(tailSegments[length].transform.position, 80, "BloodWojira");
							SMW_FXManager.instance.Play("BloodExplode", tailSegments[length].transform.position);
							SMW_FXManager.instance.Play("Explosion", tailSegments[length].transform.position);
						}
						lastSegExplodeTime = 4;
					}
					else if(headSprite.gameObject.active)
					{
						//Explode Head
						headSprite.gameObject.active = false;
						lastSegExplodeTime = 4;
					}
					else
					{
						//Spawn "Retry" Mode
						SMW_HUDManager.instance.ShowRetryMenu();
						finishedDying = true;
					}

				}
			}

			return;
		}

		// Adds gems until the count reaches the current upgrade maximum. Gems are never removed
		// here.
		while(tailGems.Count < SMW_DataManager.instance.GetTailGemsMax())
		{
			IncreaseEMPSegments();
		}

		if(mechaBeam.gameObject.active){
			headShootHold = 1;
		}
		
		// The freeze beam drains the last overcharged gem by frameRateMult per frame. It closes
		// itself once no overcharged gem remains.
		if(freezeBeam.gameObject.active)
		{
			bool shot = false;
			
			headShootHold = 1;
			
			for(int i = tailGems.Count - 1; i >= 0; i--)
			{
				SMW_TailGem tailGem = tailGems[i];
				if(tailGem.isOverCharged)
				{
					tailGem.chargeLevel -= frameRateMult;
					if(tailGem.chargeLevel <= 0)
					{
						tailGem.isOverCharged = false;
						tailGem.isCharged = false;
					}
					
					shot = true;
					
					break;
				}
			}
			
			if(!shot)
			{
				freezeBeam.Deactivate();
			}
		}
		
		if(styleTimer > 0)
		{
			if(!airborne)
			{
				//Zero Out
				styleTimer = 0;
			}
			else
			{
				styleTimer -= frameRateMult;
			}
			
			if(styleTimer <= 0)
			{
				Debug.LogError("STYLE RATING FINISHED: " + styleBuildup);

				//Assign Rating
				if(styleBuildup >= 1000)
				{
					// A buildup below 50 ends the rating with no notification. Any end resets the
					// buildup.
					SMW_HUDManager.instance.AddNotification("S RATING", true);
				}
				else if(styleBuildup >= 500)
				{
					SMW_HUDManager.instance.AddNotification("A RATING", true);
				}
				else if(styleBuildup >= 300)
				{
					SMW_HUDManager.instance.AddNotification("B RATING", true);
				}
				else if(styleBuildup >= 150)
				{
					SMW_HUDManager.instance.AddNotification("C RATING", true);
				}
				else if(styleBuildup >= 50)
				{
					SMW_HUDManager.instance.AddNotification("D RATING", true);
				}

				styleBuildup = 0;
			}
		}

		if(hurtTimer > 0){
			hurtTimer -= frameRateMult;
			if(hurtTimer < 0){
				hurtTimer = 0;
			}
			// The tint blends from white to red in proportion to hurtTimer / 20, so 10 frames left
			// gives a half-red head.
			Color color = Color.Lerp(Color.white, Color.red, hurtTimer / 20);
			headSprite.renderer.sharedMaterial.SetColor("_Color", color);
		}

		float actualLength = length;
		// Length beyond 23 no longer adds speed. For example, length 5 gives cLengthMult 5/30 ≈
		// 0.17, and the cap gives 23/30 ≈ 0.77.
		if(actualLength > topSegmentThatAffectsSpeed)
		{
			actualLength = topSegmentThatAffectsSpeed;
		}
		cLengthMult = (actualLength - lengthMin) / (lengthMax - lengthMin);

		if(pileDriverBurst)
		{
			pileDriverBurst = false;
		}

		// Head animation priority is shoot, then open mouth, then bite, then detected food, then
		// idle. The higher-priority holds clear the lower ones, and all three holds count down by
		// frameRateMult.
		if(headShootHold > 0)
		{
			headSprite.SetAnimWithName("Shoot", false);
			headOpenHold = 0;
			headBiteHold = 0;
		}
		else if(headOpenHold > 0)
		{
			headSprite.SetAnimWithName("Open Mouth", false);
			if(foodDetected)
				headOpenHold = 30;
			headShootHold = 0;
			headBiteHold = 0;
		}
		else if(headBiteHold > 0)
		{
			headSprite.SetAnimWithName("Idle", false);
			headOpenHold = 0;
			headShootHold = 0;
		}
		else if(foodDetected)
		{
			headSprite.SetAnimWithName("Open Mouth", false);
			headOpenHold = 30;
		}
		else
		{
			headSprite.SetAnimWithName("Idle", false);
		}
		headShootHold = Mathf.Max(0, headShootHold - frameRateMult);
		headOpenHold = Mathf.Max(0, headOpenHold - frameRateMult);
		headBiteHold = Mathf.Max(0, headBiteHold - frameRateMult);
		
		shiftX = 0;
		// The world wraps every 2560 units horizontally. The head, the whole history and every
		// tail segment shift together so the tail does not stretch across the seam.
		if(posX > 2560)
		{
			//Shift Left
			for(int i = 0; i < HISTORYMAX; i++)
			{
				history[i].xPos -= 2560;
				if(i < lengthMax)
					tailSegments[i].transform.position -= new Vector3(2560, 0, 0);
			}
			posX = posX - 2560;
			shiftX = -2560;
		}
		
		if(posX < 0)
		{
			//Shift Right
			for(int i = 0; i < HISTORYMAX; i++)
			{
				history[i].xPos += 2560;
				if(i < lengthMax)
					tailSegments[i].transform.position += new Vector3(2560, 0, 0);
			}
			posX = posX + 2560;
			shiftX = 2560;
		}
		
		cHeartBeatFrames += frameRateMult;
		// Health at or below zero starts the death sequence on the next frame. Otherwise, every 45
		// scaled frames, 4 health drains unless the worm is invincible or Mecha, with a heartbeat
		// sound at 40 or less.
		if(health <= 0)
		{
			health = 0;
			dying = true;
			finishedDying = false;
		}
		else if(!invincible && SMW_DataManager.instance.wormType != WormType.Mecha && cHeartBeatFrames >= heartBeatSpeed)
		{
			cHeartBeatFrames = 0;
			health -= heartBeatDamage;
			SMW_HUDManager.instance.UpdateHealthBar();
			if(health <= 40 && health > 0)
			{
				SoundManager.instance.PlaySFX("Worm - Heartbeat");
			}
		}

		if(posY < CORELEVEL)
		{
			// Hitting the core floor clamps the worm just above it and reflects the heading
			// upward.
			posY = CORELEVEL + 1;
			VertReverseBump();
		}

		if(humansCurrent >= humansBeforeGrow)
		{
			// The surplus carries over. The spawner progresses even when the worm is already at
			// lengthMax.
			humansCurrent -= humansBeforeGrow;
			if(length < lengthMax)
			{
				tailSegments[length].gameObject.active = true;
				tailSegments[length].color = new Color(1, 1, 1, 0);
				tailSegments[length].transform.localScale = new Vector3(.1f, .1f, .1f);
				length++;
				Rescale();
				AdjustHealthMax();
			}
			//Tell Spawner that you have grown one size
			SMW_Spawner.instance.IncreaseProgressionLevel();
		}

		float lastXSpeed = xSpeed;
		float lastYSpeed = ySpeed;
				
		lastPosX = posX;
		lastPosY = posY;

		//Determine Change in Direction due to input
		if(directionHeld != 0) //Turn
		{
			// Turn rate builds by 5 per frame while a direction is held and drops to 0 on release.
			// It is then clamped to 10 underground and 4 airborne.
			turnSpeed += directionHeld * turnAcceleration;
		}
		else //Brake
		{
			turnSpeed = 0;
		}
		//Clamp Turn Rate
		if(!airborne)
		{
			if(turnSpeed > turnMax)
			{ turnSpeed = turnMax; }
			if(turnSpeed < -turnMax)
			{ turnSpeed = -turnMax; }
		}
		else
		{
			if(turnSpeed > jumpTurnMax)
			{ turnSpeed = jumpTurnMax; }
			if(turnSpeed < -jumpTurnMax)
			{ turnSpeed = -jumpTurnMax; }
		}

		//Apply directionHeld to direction
		if(SMW_DataManager.instance.controlMode == SMW_ControlMode.DPAD)
		{
			// D-pad turns add the turn rate directly to direction. The analog branch below steps
			// toward toDirection instead.
			direction += turnSpeed * frameRateMult;
		}
		else
		{
			if(dPadActive)
			{
				// Steps turnMax * frameRateMult toward the target and snaps once within one step.
				// With a step of 10, heading 0 toward 25 goes to 10, then 20, then snaps to 25.
				float dif = Mathf.DeltaAngle(direction, toDirection);
				if(Mathf.Abs(dif) > turnMax * frameRateMult)
				{
					if(dif > 0)
					{
						direction += turnMax * frameRateMult;
					}
					else if(dif < 0)
					{
						direction -= turnMax * frameRateMult;
					}
					
					dif = Mathf.DeltaAngle(direction, toDirection);
					if(Mathf.Abs(dif) <= turnMax * frameRateMult)
					{
						direction = toDirection;
					}
				}
				else
				{
					direction = toDirection;
				}
			}
		}
		//Choppiness
		if(!airborne && posY >= SEALEVEL - choppinessHeight && ySpeed <= 0)
		{
			// Near the surface underground, a heading within 20 degrees of 0 or of 180 gets a
			// random nudge of 10 to 20 degrees. Near 0 it is pushed negative, near 180 positive,
			// and each direction reverses with a 20% chance.
			bool right = (direction >= 180 - choppinessAngleRange && direction <= 180 + choppinessAngleRange);
			bool left = (direction <= choppinessAngleRange && direction >= -choppinessAngleRange);
			
			if(right || left)
			{
				int dir = 0;
				if(left)
				{
					dir = -1;
					if(Random.value >= .8f)
						dir = 1;
					else
						dir = -1;
				}
				else
				{
					dir = 1;
					if(Random.value >= .8f)
						dir = -1;
					else
						dir = 1;
				}
				float amount = Mathf.Max(choppiness / 2, Random.value * choppiness);
				amount *= dir;
				direction += amount;
			}
		}
		
		//Accelerate or Decelerate
		float setSpeed = acceleration * gasDown;
		
		// Breaking the surface upward adds a launch boost scaled by how vertical the heading is.
		// Heading 90 gives 3, heading 45 gives 1.5, and heading 0 gives 0. The cap keeps headings
		// past 180 from exceeding 3.
		if(!airborne && posY >= SEALEVEL - launchBoostPadding)
		{
			if(audioGroundLoop != null)
			{
				audioGroundLoop.Stop();
				audioGroundLoop = null;
			}
			SoundManager.instance.PlaySFX("Worm - Submerge");
			
			airborne = true;
			tunnelRenderer.AddFlatPoint(true);

			if(SMW_SkinManager.instance.activeSkinItem.useSnow)
			{
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(headSprite.transform.position, 80, "Snow");
			}
			else
			{
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(headSprite.transform.position, 80, "Grass");
			}

			float tempBoost = launchBoost * Mathf.Abs(1 - (Mathf.Abs(90 - (Mathf.Abs(direction)))) / 90);
			if(tempBoost > launchBoost)
				tempBoost = launchBoost;
			setSpeed += tempBoost;
			xSpeed += Mathf.Cos(direction * Mathf.Deg2Rad) * setSpeed;
			ySpeed += Mathf.Sin(direction * Mathf.Deg2Rad) * setSpeed;
		}
		//Submerge
		else if(airborne && posY < SEALEVEL - launchBoostPadding)
		{
			// On re-entry the ground loop sound restarts. Any pile driver resolves, the airborne
			// score is banked, beams close, speed is capped to landTopSpeed * cLengthMult, and the
			// screen shakes by impact speed.
			if(audioGroundLoop != null)
			{
				audioGroundLoop.Stop();
				audioGroundLoop = null;
			}

			audioGroundLoop = SoundManager.instance.PlaySFX("Worm - Move Loop", .3f);

			if(pileDriverMode)
			{
				pileDriverMode = false;

				// The pile-driver impact flags every actor within 128 units to be tossed.
				foreach(Transform critter in SMW_Spawner.instance.critterGroup)
				{
					float dX = posX - critter.position.x;
					if(Mathf.Abs(dX) <= 128)
					{
						float dY = posY - critter.position.y;
						float dH = Mathf.Sqrt((dX * dX) + (dY * dY));
						if(dH <= 128)
						{
							SMW_ActorBase actorBase = critter.GetComponent<SMW_ActorBase>();
							if(actorBase != null)
							{
								actorBase.tossFromPileDriver = true;
							}
						}
					}
				}

				pileDriverFlameSprite.active = false;
				pileDriverBurst = true;
			}

			if(!wormTime)
			{
				// The buildup is multiplied by the airborne combo. For example, 300 points with 4
				// eaten banks 1200. In worm time the buildup and combo carry on instead.
				if(numberEatenInAir > 0)
				{
					cScore += scoreBuildup * (numberEatenInAir);
				}
				else
				{
					cScore += scoreBuildup;
				}
			}

			if(!wormTime)
			{
				numberEatenInAir = 0;
				multiplier = 1;
				scoreBuildup = 0;
			}

			airborne = false;

			if(freezeBeam.gameObject.active)
			{
				freezeBeam.Deactivate();
			}

			if(mechaBeam.gameObject.active)
			{
				mechaBeam.Deactivate();
			}
			
			tunnelRenderer.AddFlatPoint(false);

			if(SMW_SkinManager.instance.activeSkinItem.useSnow)
			{
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(headSprite.transform.position, 80, "Snow");
			}
			else
			{
				FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(headSprite.transform.position, 80, "Grass");
			}

			downwardForce = 0;

			if(speed > landTopSpeed * cLengthMult)
			{
				speed = landTopSpeed * cLengthMult;
			}

			float totalSpeed = Mathf.Sqrt(xSpeed * xSpeed + ySpeed * ySpeed);
			SoundManager.instance.PlaySFX("Worm - Submerge");

			// Shake strength is (speed - 8) / 24, capped at 1. An impact at speed 20 shakes at
			// 0.5.
			if(totalSpeed > screenShakeMinSpeed)
			{
				totalSpeed -= screenShakeMinSpeed;
				if(totalSpeed > screenShakeMaxSpeed)
					totalSpeed = screenShakeMaxSpeed;
				
				SMW_PlayerCamera.instance.ScreenShake(totalSpeed / screenShakeMaxSpeed);
			}
		}
		else if(airborne)
		{
			// Airborne speed is always derived from the velocity components, so only gravity and
			// steering change it.
			speed = Mathf.Sqrt(xSpeed * xSpeed + ySpeed * ySpeed);
		}
		else if(!airborne)
		{
			speed += setSpeed;
		}

		if(airborne)
		{
			// Heading down (210 to 330 degrees) builds extra downward pull by 0.1 per frame, up to
			// 3. Submerging or a bounce resets it.
			if(direction >= 210 && direction <= 330)
			{
				float setDownwardForce = downwardForceAccel;
				downwardForce += setDownwardForce;
				float setMaxDownwardForce = downwardForceMax; 
				if(downwardForce > setMaxDownwardForce)
				{
					downwardForce = setMaxDownwardForce;
				}

				ySpeed -= downwardForce * frameRateMult;
			}

			//Adjust for Gravity
			float gravityLocal = -1 * gravity;
			// Gravity and the terminal fall speed of 40 apply on every airborne frame.
			ySpeed += gravityLocal * frameRateMult;

			//Clamp Y Speed
			float setMaxDownwardSpeed = downwardTopSpeed;
			if(ySpeed < -1 * setMaxDownwardSpeed)
			{
				ySpeed = -1 * setMaxDownwardSpeed;
			}

			float directionSpeed = Mathf.Sqrt(xSpeed * xSpeed + ySpeed * ySpeed);
			
			float cx = posX + xSpeed - posX;
			
			float cy = posY + ySpeed - posY;
			
			float dir = Mathf.Atan2(cy, cx);
			
			float setTurnSpeed = turnSpeed * frameRateMult;

			float cPercent = Mathf.Abs(speed) / downwardTopSpeed;
			if(cPercent > 1)
				cPercent = 1;
			cPercent = 1 - cPercent;
			if(cPercent < .5)
				cPercent = .5f;
			setTurnSpeed *= cPercent;

			// Steering strength is fixed at turnMax / 5 for analog input. The D-pad uses the
			// accumulated turn rate.
			if(SMW_DataManager.instance.controlMode != SMW_ControlMode.DPAD)
			{
				setTurnSpeed = turnMax / 5;
			}
			else
			{
				setTurnSpeed = turnSpeed * frameRateMult;
			}

			// The velocity angle is folded into the lower half-plane. Steering authority is scaled
			// by closeness to vertical, from at least 0.1 up to 1; for example, -45 degrees gives
			// 0.6. Turning one way is also cut to 35% while moving downward, with the direction of
			// that cut depending on which side the velocity falls.
			float testDirection = dir * Mathf.Rad2Deg;

			bool inverse = false;
			if(testDirection >= 0 && testDirection <= 180)
			{
				inverse = true;
				testDirection *= -1;
			}
			if(testDirection >= -90)
			{
				float mod = Mathf.Abs(testDirection) / 90;
				mod += .1f;
				if(mod > 1)
					mod = 1;
				if(!inverse)
					if(setTurnSpeed < 0)
						setTurnSpeed *= .35f;

				setTurnSpeed *= mod;
			}
			else
			{
				//Inverse Up/Down power
				float mod = (1 - (Mathf.Abs(testDirection) - 90) / 90);
				mod += .1f;
				if(mod > 1)
					mod = 1;
				if(!inverse)
					if(setTurnSpeed > 0)
						setTurnSpeed *= .35f;

				setTurnSpeed *= mod;
			}

			if(inverse)
				testDirection *= -1;

			// An overall steering boost, raised a further 20% above SPACELEVEL.
			setTurnSpeed *= 1.3f;

			if(posY > SPACELEVEL)
			{
				//Shortcut for space
				setTurnSpeed *= 1.2f;
			}

			if(SMW_DataManager.instance.controlMode != SMW_ControlMode.DPAD)
			{
				// In analog mode the velocity only turns while the stick is active and away from
				// the target heading, by setTurnSpeed toward it.
				if(dPadActive && direction != toDirection)
				{
					float dif = Mathf.DeltaAngle(direction, toDirection);
					if(dif > 0)
					{
						testDirection += setTurnSpeed;
					}
					else if(dif < 0)
					{
						testDirection -= setTurnSpeed;
					}
				}
			}
			else
			{
				testDirection += setTurnSpeed;
			}

			// The pile driver overrides steering, forcing a straight-down fall whose speed grows
			// by 10 each frame from 40.
			if(pileDriverMode)
			{
				cPileDriverSpeed += 10;
				
				directionSpeed = cPileDriverSpeed;
				
				direction = 270;
				testDirection = 270;
			}

			xSpeed = Mathf.Cos(testDirection * Mathf.Deg2Rad) * directionSpeed;
			ySpeed = Mathf.Sin(testDirection * Mathf.Deg2Rad) * directionSpeed;
			
			// Applies a pending VertReverseBump: ySpeed is reversed and halved. If the result
			// points down, it is at least 10.
			if(vertFlip)
			{
				vertFlip = false;
				ySpeed *= -1;
				
				ySpeed *= .5f;
				
				if(ySpeed < 0)
				{
					if(ySpeed > -minBounceSpeed)
					{
						ySpeed = -minBounceSpeed;
					}
				}
				
				downwardForce = 0;
			}

			// Applies a deferred bounce. The previous heading has its vertical part forced upward,
			// and the angle is clamped to 45 to 135 degrees, so the worm always leaves at least 45
			// degrees above horizontal at bounceSpeed.
			if(bounceSpeed > 0)
			{
				
				float tSpeedX = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
				
				float tSpeedY = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
				if(tSpeedY < 0)
					tSpeedY *= -1;
				
				float bcx = posX + tSpeedX - posX; 
				float bcy = posY + tSpeedY - posY; 
				
				float bdir =  Mathf.Atan2(bcy, bcx);
				
				direction = bdir * Mathf.Rad2Deg;
				
				if(direction < 0)
				{
					if(direction < -135)
						direction = -135;
					
					if(direction > -45)
						direction = -45;
				}
				else
				{
					if(direction > 135)
						direction = 135;
					
					if(direction < 45)
						direction = 45;
				}

				speed = bounceSpeed;
				xSpeed = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
				ySpeed = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
				
				downwardForce = 0;
				
				bounceSpeed = 0;
			}
		}

		// Top speed scales with length. For example, cLengthMult 0.5 gives (15 - 6) * 0.5 + 6 =
		// 10.5.
		float cTopSpeed = (topSpeed - lowSpeed) * cLengthMult + lowSpeed;
		float cSetLowSpeed = lowSpeed;

		//Move
		if(!airborne)
		{
			// Underground, any pending vertical flip or bounce is dropped.
			vertFlip = false;

			bounceSpeed = 0;

			if(dashCounter >= dashDelay - dashLength)
			{
				cTopSpeed = (dashTopSpeed - dashLowSpeed) * cLengthMult + dashLowSpeed;
				cSetLowSpeed = dashLowSpeed;
			}

			// Each fresh press of gas adds a one-off thrust of 2, capped at top speed. Holding gas
			// adds acceleration per frame earlier in the frame. With gas released, friction of 0.4
			// per frame slows the worm down to the low speed.
			if(gasDown == 1 &&
			   lastGasDown == 0 &&
			   speed < cTopSpeed)
			{
				speed += 2f;
				if(speed > cTopSpeed)
				{
					speed = cTopSpeed;
				}

				SoundManager.instance.PlaySFX("Worm - Thrust", .5f);
			}
			if(gasDown == 0)
			{
				speed -= groundFriction;
				if(speed < cSetLowSpeed)
				{
					speed = cSetLowSpeed;
				}
			}
			//Clamp Ground Speed
			if(speed > cTopSpeed)
			{
				// Speed above the cap, such as from a fast landing, bleeds off by friction instead
				// of being clamped at once.
				speed -= groundFriction;
				if(speed < cTopSpeed)
				{
					speed = cTopSpeed;
				}
			}
			
			//Adjust to Direction
			xSpeed = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
			// Underground velocity is always rebuilt from heading and speed.
			ySpeed = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
		}

		// Zoom eases from 1 at low speed to 0.75 at top speed. It only updates while the camera is
		// not zoomed in beyond 1.
		if(SMW_PlayerCamera.instance.zoom <= 1)
		{
			float normSpeed = (speed - cSetLowSpeed) / (cTopSpeed - cSetLowSpeed);

			float zoomRange = .25f;
			float createdZoom = normSpeed * zoomRange;
			SMW_PlayerCamera.instance.zoomTo = Mathf.Clamp(1 - createdZoom, 1 - zoomRange, 1);
			SMW_PlayerCamera.instance.zoomToSpeed = .2f;
		}
		
		lastGasDown = gasDown;

		if(dashCounter > 0)
		{
			dashCounter -= frameRateMult;

			if(dashCounter < 0)
				dashCounter = 0;
		}

		posX += xSpeed * frameRateMult;
		posY += ySpeed * frameRateMult;

		float moveCX = posX - lastPosX; 
		float moveCY = posY - lastPosY; 
		
		// The heading is taken from actual movement.
		float tempDirection =  Mathf.Atan2(moveCY, moveCX);

		lastSpeedTotal = speed;
		//Set Direction
		if(airborne)
		{
			// Airborne headings are truncated to whole degrees in 0 to 359. For example, -30.7
			// becomes 330. Underground headings are not normalised here.
			direction = tempDirection * Mathf.Rad2Deg;
			direction = ((int) direction + 360) % 360;
		}

		//Shift History & Save New
		for(int i = (HISTORYMAX - 1); i > 0; i--)
		{
			// Every entry shifts one place older each frame. The new head point records its
			// distance to the previous one.
			history[i].direction = history[i - 1].direction;
			history[i].xPos = history[i - 1].xPos;
			history[i].yPos =  history[i - 1].yPos;
			history[i].distance = history[i - 1].distance;
		}
		history[0].direction = direction;
		history[0].xPos = posX;
		history[0].yPos = posY;
		float dx = posX - history[1].xPos;
		float dy = posY - history[1].yPos;
		history[0].distance = (Mathf.Sqrt((dx * dx) + (dy * dy)));

		transform.position = new Vector3(posX, posY, transform.position.z);
		// Rotation is heading minus 90, so a heading of 90 (up) has zero sprite rotation.
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, direction - 90);

		// Segment 0 follows the head exactly and acts as the tail's anchor.
		tailSegments[0].transform.position = new Vector3(posX, posY, transform.position.z);
		tailSegments[0].transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, direction - 90);

		float healthPercent = 1 - (posY - SEALEVEL) / (CORELEVEL - SEALEVEL);
		float aHealthPercent = healthPercent + .3f;
		if(aHealthPercent > 1)
			aHealthPercent = 1;

		//Adjust Tail
		for(int i = 0; i < lengthMax; i++)
		{

			// Segments show their closed frame above the surface or while gas is held, and their
			// open frame otherwise.
			if(tailSegments[i].transform.position.y > SEALEVEL || gasDown == 1)
			{
				tailSegments[i].SetAnimWithName("Close", false);
			}
			else
			{
				tailSegments[i].SetAnimWithName("Open", false);
			}

			if(posY < SEALEVEL)
			{
				float segHealthPercent = 1 - (tailSegments[i].transform.position.y * -1 - SEALEVEL) / (CORELEVEL - SEALEVEL) + .3f;
				if(segHealthPercent > 1)
					segHealthPercent = 1;
			}

			// Segment spacing stretches with speed relative to 25 * cLengthMult + 10. At
			// visualScale 1.75, the spacing ranges from 14 when slow to 19.25 at full stretch.
			float setMaxSegmentVelocity = segmentDistanceMaxStretchSpeed * cLengthMult + 10;
			float percentOfMax = speed / setMaxSegmentVelocity;
			if(percentOfMax > 1)
				percentOfMax = 1;

			double adjustedSegmentDistanceMax = segmentDistanceMax + (percentOfMax * (segmentDistanceMaxStretch - segmentDistanceMax));
			// Target arc length behind the head for segment i, one spacing per segment minus a
			// small overlap scaled by visualScale.
			double when = adjustedSegmentDistanceMax * i + adjustedSegmentDistanceMax - 2 * visualScale;
			
			int won = 0;
			double total = 0;
			double last = 0;
			// Walks the cumulative path distances to find the history interval containing the
			// target. The segment is then placed by linear interpolation inside that interval. If
			// no interval matches, the segment keeps its last position.
			for(int ii = 1; ii < HISTORYMAX - 1; ii++)
			{
				last = total;
				total += history[ii - 1].distance;
				if(when >= last && when < total)
				{
					won = ii;
					break;
				}
			}
			
			if(won > 0)
			{
				double dt = when - last;
				double percent = dt / history[won - 1].distance;
				float newX = (float) (history[won - 1].xPos - percent * (history[won - 1].xPos - history[won].xPos));
				float newY = (float) (history[won - 1].yPos - percent * (history[won - 1].yPos - history[won].yPos));
				// The z value rises slightly with index, so the layering order stays stable along
				// the tail.
				tailSegments[i].transform.position = new Vector3(newX, newY, tailSegments[0].transform.position.z + (float)i / (float) lengthMax);
				
				if(useHighlights)
				{
					// The highlight is reflected vertically, so its y becomes 14 - newY.
					highlightSegments[i].transform.position = new Vector3(newX, newY * -1 + 14, tailSegments[i].transform.position.z);
				}
				
				// Each segment faces the one ahead of it, with segment 0 facing the head. Adding
				// 270 turns the atan2 angle into sprite rotation. lastAngle skips writing
				// eulerAngles when the angle has not changed.
				if(i > 0)
				{
					float cdx = tailSegments[i - 1].transform.position.x - tailSegments[i].transform.position.x; 
					float cdy = tailSegments[i - 1].transform.position.y - tailSegments[i].transform.position.y; 
					
					float cda =  Mathf.Atan2(cdy, cdx);
					
					float cdirection = (cda * Mathf.Rad2Deg) + 270;

					if(tailSegments[i].lastAngle != cdirection)
					{
						tailSegments[i].transform.eulerAngles = new Vector3(0, 0, cdirection);
						tailSegments[i].lastAngle = cdirection;
					}
				}
				else
				{
					float cdx = transform.position.x - tailSegments[i].transform.position.x; 
					float cdy = transform.position.y - tailSegments[i].transform.position.y; 
					
					float cda =  Mathf.Atan2(cdy, cdx);
					
					float cdirection = (cda * Mathf.Rad2Deg) + 270;

					if(tailSegments[i].lastAngle != cdirection)
					{
						tailSegments[i].transform.eulerAngles = new Vector3(0, 0, cdirection);
						tailSegments[i].lastAngle = cdirection;
					}
				}
			}
		}

		//Set Real Head
		headTipX = posX + Mathf.Cos(direction * Mathf.Deg2Rad) * 33;
		// The head tip sits 33 units ahead along the heading. Spit uses it as the spawn point on
		// the next button press.
		headTipY = posY + Mathf.Sin(direction * Mathf.Deg2Rad) * 33;
		
		iLifeTime = (int)lifeTime;

		// The tunnel trail width follows visualScale, and it only emits underground.
		tunnelRenderer.fullScale = 20 * visualScale;

		if(posY < SEALEVEL)
		{
			tunnelRenderer.emit = true;
		}
		else
		{
			tunnelRenderer.emit = false;
		}
		UpdateControlUI();
	}

	public void UpdateControlUI()
	{
		SMW_HUDManager.instance.ShowDPAD();
		SMW_HUDManager.instance.ShowButtonA();
		SMW_HUDManager.instance.ShowButtonB();

		if(airborne)
		{
			// Button A's label follows the same priority as ButtonPress: Meteor, then Beam for
			// Mecha, then Spit if any spit is unlocked, with Gas underground.
			if(speed >= pileDriverEngageSpeed && direction >= 225 && direction <= 315 && posY >= SEALEVEL + pileDriverEngageHeight)
			{
				SMW_HUDManager.instance.SetButtonALabel("Meteor");
				SMW_HUDManager.instance.EnableButtonA();
			}
			else if(SMW_DataManager.instance.wormType == WormType.Mecha){
				SMW_HUDManager.instance.SetButtonALabel("Beam");
				SMW_HUDManager.instance.EnableButtonA();
			}
			else if(SMW_DataManager.instance.GetSpitFire() ||
			        SMW_DataManager.instance.GetSpitFireball() || SMW_DataManager.instance.GetSpitFireballX3() ||
			        SMW_DataManager.instance.GetSpitAcid() ||
			        SMW_DataManager.instance.GetSpitIce())
			{
				SMW_HUDManager.instance.SetButtonALabel("Spit");
				SMW_HUDManager.instance.EnableButtonA();
			}
			else
			{
				SMW_HUDManager.instance.SetButtonALabel(string.Empty);
			}
		}
		else
		{
			SMW_HUDManager.instance.SetButtonALabel("Gas");
			SMW_HUDManager.instance.EnableButtonA();
		}
		
		if(SMW_DataManager.instance.GetTailGemsMax() > 0 || SMW_DataManager.instance.wormType == WormType.Mecha)
		{
			// godMode shows both states as available. Otherwise the last gem that is overcharged
			// or charged decides the label, and the scan stops there.
			bool overCharged = godMode;
			bool charged = godMode;
			for(int i = tailGems.Count - 1; i >= 0; i--)
			{
				SMW_TailGem tailGem = tailGems[i];
				if(tailGem.isOverCharged)
				{
					overCharged = true;
					break;
				}
				else if(!overCharged && tailGem.isCharged)
				{
					charged = true;
					break;
				}
			}
			
			if(SMW_DataManager.instance.wormType == WormType.Mecha)
			{
				if(overCharged && airborne)
				{
					SMW_HUDManager.instance.SetButtonBLabel("Space");
					SMW_HUDManager.instance.EnableButtonB();
				}
				else if(charged)
				{
					SMW_HUDManager.instance.SetButtonBLabel("Missile");
					SMW_HUDManager.instance.EnableButtonB();
				}
				else
				{
					SMW_HUDManager.instance.SetButtonBLabel(string.Empty);
					SMW_HUDManager.instance.DisableButtonB();
				}				
			}
			else
			{
				if(overCharged && airborne && SMW_DataManager.instance.GetFreezeBeam())
				{
					SMW_HUDManager.instance.SetButtonBLabel("Beam");
					SMW_HUDManager.instance.EnableButtonB();
				}
				else if(charged && airborne && SMW_DataManager.instance.GetIceSpikeLevel() > 0)
				{
					SMW_HUDManager.instance.SetButtonBLabel("Ice");
					SMW_HUDManager.instance.EnableButtonB();
				}
				else if(charged && SMW_DataManager.instance.GetEMPLevel() > 0)
				{
					SMW_HUDManager.instance.SetButtonBLabel("EMP");
					SMW_HUDManager.instance.EnableButtonB();
				}
				else
				{
					SMW_HUDManager.instance.SetButtonBLabel(string.Empty);
					SMW_HUDManager.instance.DisableButtonB();
				}					
			}
		}
		else
		{
			SMW_HUDManager.instance.SetButtonBLabel(string.Empty);
			SMW_HUDManager.instance.DisableButtonB();
		}
	}
}
