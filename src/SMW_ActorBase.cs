/*
 * Drives one game actor through a node state machine that it inherits from. OnTriggerEnter
 * collects the tags of colliders touched. The collision queries read that list, and PostFSMUpdate
 * clears it, so the queries only see tags gathered since the last clear. The methods ending in
 * _Query return conditions, and those ending in _Action, _Enter_Action or _Exit_Action change the
 * actor, the player or effects. Each matching _Vars method lists the typed variable names that its
 * partner reads through GetVar. Update decides whether the actor is on camera and pauses or
 * resumes the machine, sprite and movement. It also places a pooled indicator tag that points at
 * actors just above or below the screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SMW_ActorBase : FigNodeStateMachineActor
{
	/// <summary>
	/// Patrol_Action switches between Idle and Walk. ShootAtWorm_Exit_Action and
	/// RunFromWorm_Exit_Action put the actor back into Walk.
	/// </summary>
	private enum PatrolType
	{
		Idle,
		Walk,
		RunFromWorm
	}
	
	public SMW_WrapTransform wrapTrans;
	public FigSprite sprite;
	public FigNodeStateMachine machine;
	/// <summary>
	/// Pooled offscreen indicator, spawned in Init only for Human and Vehicle actors. It stays null
	/// for other types, which is why Update and DestroySelf_Action check it before use.
	/// </summary>
	private Transform spriteTag;
	/// <summary>
	/// Set in Init from the player singleton, so every worm-relative query and action depends on
	/// Init having run first.
	/// </summary>
	[NonSerialized] public Transform wormTrans;
	
	public SMW_ActorBaseType actorType;
	public bool useBounceTag;
	/// <summary>
	/// Number of "Break" animation stages that SubHP_Action chooses between as HP falls. Zero turns
	/// the staged animation off.
	/// </summary>
	public int damageStateNum;
	/// <summary>
	/// Animation name prefix for debris pieces. ShootDebris appends the index into debrisCounts, so
	/// for a prefix "X", index 2 gives "X2".
	/// </summary>
	public string debrisID;
	/// <summary>
	/// Number of debris pieces to spawn for each index. Init overwrites every entry with 1 below
	/// High quality.
	/// </summary>
	public int[] debrisCounts;
	
	public GameObject turret;
	public Transform turretFirePoint;
	private FigSprite turretSprite;
	
	/// <summary>
	/// Copied from HP in Init and used as the denominator when SubHP_Action works out the damage
	/// stage.
	/// </summary>
	private int maxHP;
	/// <summary>
	/// Set to 20 on a hit that HP survives, then counted down in PostFSMUpdate to fade the red hurt
	/// tint.
	/// </summary>
	private float hurtTimer;

	/// <summary>
	/// While true, Update pauses the actor whenever it leaves the camera. Toss, Fall_Action,
	/// Freeze_Enter_Action and DestroySelf_Action set it false so those motions keep running
	/// offscreen.
	/// </summary>
	public bool pauseOffscreen = true;
	public bool airborn;
	public bool dead;
	public bool isFalling;
	/// <summary>
	/// Incremented by each Toss, so WasTossed_Query turns true after the first toss.
	/// </summary>
	public int tossCount;
	public bool tossFromPileDriver;
	
	public int totalSpawnCount;
	public int currentSpawnCount;
	/// <summary>
	/// Written by TimedSpawnDrop_Action as SpawnTotalMax minus SpawnTotalCount. Spawn_Action uses
	/// it when SpawnCount is -1.
	/// </summary>
	public int remainingSpawnCount;
	
	public bool persistBetweenLevels;
	
	public int HP = 1;
	
	public string speechBubbleParentID = string.Empty;
	/// <summary>
	/// One-shot request that PreFSMUpdate consumes by switching to the "Toss" state.
	/// </summary>
	[NonSerialized] public bool tossAtInit;
	public bool isParachuter;

	/// <summary>
	/// Filled by OnTriggerEnter and emptied at the end of PostFSMUpdate. Tags can repeat, but the
	/// queries only use Contains, so duplicates do no harm.
	/// </summary>
	private List<string> collisionTagsThisFrame = new List<string>();
	/// <summary>
	/// Keyed by the FigVar instance. It remembers each Duration's starting value so
	/// SpriteAnimationFinished_Query can refill the countdown after it reaches zero.
	/// </summary>
	private Dictionary<FigVar, float> startDurations = new Dictionary<FigVar, float>();
	private System.Random patrolRandom = new System.Random();
	
	//Specific vars for destructibles
	public bool hasSpawned;
	/// <summary>
	/// Phase for the parachute sway. Parachute_Action wraps it back into the range 0 to 2π.
	/// </summary>
	private float CSin;
	
		
	public AudioObject currentSFX;
	/// <summary>
	/// Direction multiplier for Walk_Action, either +1 or -1. It starts at 1 and changes only when
	/// Walk_Enter_Action randomizes it.
	/// </summary>
	private int walkDirection = 1;

	/// <summary>
	/// Refreshed in Update with a 10% horizontal margin on either side of the screen. It gates the
	/// spit and freeze queries, debris and particle effects.
	/// </summary>
	bool isOnCamera;
	
	private float patrolTimer;
	private PatrolType cPatrolType;
	
	/// <summary>
	/// Countdown to the next shot in ShootAtWorm_Action. It starts at 0, so the first call fires at
	/// once.
	/// </summary>
	private float shootTimer;
	/// <summary>
	/// Set to 3 after each shot. While it is positive, the aiming animations are not replayed, and
	/// when it runs out the turret returns to its Idle animation.
	/// </summary>
	private float shootAnimTimer;
	
	/// <summary>
	/// Tags are only recorded while the machine is enabled, so touches that happen while the actor
	/// is paused offscreen are dropped.
	/// </summary>
	public void OnTriggerEnter(Collider inCollider)
	{
		if(machine.enabled)
		{
			collisionTagsThisFrame.Add(inCollider.tag);
		}
	}
	
	/// <summary>
	/// Builds a new list on each call, so callers may change it without affecting later calls.
	/// </summary>
	public override List<string> GetInjectableIDs()
	{
		return new List<string> {
			"Patroller",
			"Walker",
			"RunFromWorm",
			"ShootAtWorm",
			"CollideWithMouth",
			"CollideWithSpit",
			"Freezable",
			"IsCreature",
			"IsMachine",
			"IsHuman",
			"IsMine",
			"Bouncey",
			"Tossable",
			"BottomBump",
			"HorizBump",
			"IsCrushed",
			"AddsToMultiplier",
			"SpawnAtDeath",
			"SpawnWhenMoving",
			"CloseSpeech",
			"IsParachuter",
			"IsDriller",
			"IsHelicopter",
			"TossOnDeath",
			"FallOnSpit",
			"SpawnOnToss",
			"DamageOnEMP"
		};
	}
	
	/// <summary>
	/// Prepares runtime state. It captures maxHP before any damage, cuts debris at low quality,
	/// caches the worm and machine, and spawns the offscreen tag that fits the actor type.
	/// </summary>
	public override void Init()
	{
		maxHP = HP;
		
		// Below High quality, each debris type yields a single piece. For example, counts {3,5}
		// become {1,1}. The serialized array itself is changed.
		if(FigQualityManager.instance.currentQuality < FigQualityLevel.High)
		{
			for(int i = 0; i < debrisCounts.Length; i++)
			{
				debrisCounts[i] = 1;
			}
		}
		
		wormTrans = SMW_Player.instance.transform;
		// Replaces any value assigned in the inspector with the component found on this object.
		machine = GetComponent<FigNodeStateMachine>();
		if(turret != null)
		{
			turretSprite = turret.GetComponent<FigSprite>();
		}
		
		// Only Human and Vehicle actors get a tag. Vehicles pick the bounce tag when useBounceTag
		// is set. Every tag starts inactive, and Update shows it when needed.
		switch(actorType)
		{
			case SMW_ActorBaseType.Human:
				spriteTag = PoolManager.Pools["OffscreenTags"].Spawn(MonoSingleton<SMW_HUDManager>.instance.spriteTagHumanPrefab);
				spriteTag.active = false;
				break;
			case SMW_ActorBaseType.Vehicle:
				if(useBounceTag)
				{
					spriteTag = PoolManager.Pools["OffscreenTags"].Spawn(MonoSingleton<SMW_HUDManager>.instance.spriteTagBouncePrefab);
					spriteTag.active = false;
				}
				else
				{
					spriteTag = PoolManager.Pools["OffscreenTags"].Spawn(MonoSingleton<SMW_HUDManager>.instance.spriteTagMachinePrefab);
					spriteTag.active = false;
				}
				break;
		}
	}
	
	/// <summary>
	/// Runs the camera-based tag placement and culling. A viewport x of 0 to 1 is the visible
	/// width.
	/// </summary>
	void Update()
	{
		//Culling and tag stuffs
		Vector2 cPos = Camera.main.WorldToViewportPoint(transform.position);
		
		// The window is wider than the screen, so actors slightly past an edge keep running. For
		// example, x = 1.05 counts as on camera, while x = 1.2 does not.
		if(cPos.x >= -0.1f && cPos.x <= 1.1f)
		{
			isOnCamera = true;
		}
		else
		{
			isOnCamera = false;
		}
		
		// The tag shows only when the actor is within the screen's width but above or below it,
		// and less than one screen height above. For example, y = -0.3 shows a bottom tag, while y
		// = 2.5 hides it.
		if(spriteTag != null)
		{
			if(cPos.x >= 0 && cPos.x <= 1)
			{
				if(cPos.y < 0 || cPos.y > 1)
				{	
					if(cPos.x < 0 || cPos.x > 1)
					{
						if(cPos.y < 0 || cPos.y > 1)
						{
							spriteTag.active = false;
							return;
						}
					}
					
					if(cPos.y > 0 && cPos.y < 1)
					{
						spriteTag.active = false;
					}
					else if(cPos.y >= 2)
					{
						spriteTag.active = false;
					}
					else
					{
						// Clamping pins the tag to the nearest screen edge, so y = -0.3 becomes 0
						// and the tag sits on the bottom edge.
						cPos.x = Mathf.Clamp(cPos.x, 0, 1);
						cPos.y = Mathf.Clamp(cPos.y, 0, 1);
						
						if(cPos.y <= 0)
						{
							// A tag on the bottom edge is turned 180 degrees and a tag on the top
							// edge is left unrotated, so it points toward the actor.
							spriteTag.transform.eulerAngles = new Vector3(0,0,180);
						}
						else if(cPos.y >= 1)
						{
							spriteTag.transform.eulerAngles = new Vector3(0,0,0);
						}
						else if(cPos.x <= 0)
						{
							spriteTag.transform.eulerAngles = new Vector3(0,0,90);
						}
						else if(cPos.x >= 1)
						{
							spriteTag.transform.eulerAngles = new Vector3(0,0,-90);
						}
						
						spriteTag.active = true;
						// The clamped viewport point goes through the HUD camera at depth 20, so
						// the tag is drawn on the HUD and not in the world.
						spriteTag.transform.position = MonoSingleton<SMW_HUDManager>.instance.cameraHUD.ViewportToWorldPoint(new Vector3(cPos.x, cPos.y, 20));
					}
				}
				else
				{
					spriteTag.active = false;
				}
			}
			else
			{
				spriteTag.active = false;
			}
		}
		
		//Culling
		if(pauseOffscreen)
		{
			if(!isOnCamera)
			{
				if(machine.enabled == true || !sprite.paused || !wrapTrans.pauseMovement)
				{
					machine.enabled = false;
					wrapTrans.pauseMovement = true;
					sprite.paused = true;
				}
				
			}
			
			if(isOnCamera)
			{
				if(machine.enabled == false || sprite.paused || wrapTrans.pauseMovement)
				{
					machine.enabled = true;
					wrapTrans.pauseMovement = false;
					sprite.paused = false;
				}
			}
		}
		else
		{
			if(machine.enabled == false || sprite.paused || wrapTrans.pauseMovement)
			{
				machine.enabled = true;
				wrapTrans.pauseMovement = false;
				sprite.paused = false;
			}
		}
	}
	
	/// <summary>
	/// Sets the turret to a fixed diagonal each call (45 degrees when flipped, 135 otherwise). It
	/// also runs down the shot animation timer and handles a pending toss.
	/// </summary>
	public override void PreFSMUpdate()
	{
		if(turret != null)
		{
			if(sprite.flippedX)
			{
				turret.transform.localEulerAngles = new Vector3(0,0,45);
			}
			else
			{
				turret.transform.localEulerAngles = new Vector3(0,0,135);
			}
		}
		
		if(shootAnimTimer > 0)
		{
			// For example, at a speedPercent of 1 the value of 3 set by a shot runs out after
			// three calls, and the turret then returns to Idle.
			shootAnimTimer -= FigGame.instance.speedPercent;
			if(shootAnimTimer <= 0 && turret != null)
			{
				turretSprite.SetAnimWithName("Idle", true);
			}
		}
		
		if(tossAtInit)
		{
			ForceSwitchToToss();
			// Cleared after switching, so the toss state is entered only once.
			tossAtInit = false;
		}
	}
	
	/// <summary>
	/// Fades the hurt tint and clears the tags collected this frame.
	/// </summary>
	public override void PostFSMUpdate()
	{
		if(hurtTimer > 0)
		{
			hurtTimer -= FigGame.instance.speedPercent;
			if(hurtTimer < 0)
			{
				// Clamping at zero makes the last step produce pure white and not an overshoot.
				hurtTimer = 0;
			}
			
			// A hurtTimer of 20 gives full red, 10 gives a half blend, and 0 gives white.
			sprite.color = Color.Lerp(Color.white, Color.red, hurtTimer/20.0f);
		}
		
		// Clearing here means the collision queries only react to contacts gathered since the last
		// clear.
		collisionTagsThisFrame.Clear();
	}
	
	/// <summary>
	/// A box test: both axis distances must be within their limits, and the worm must not be below
	/// y = -20. For example, with the actor at (30,0), the worm at (10,5) and limits (25,10), the
	/// distances are 20 and 5, so the result is true.
	/// </summary>
	public bool IsCloseToWormWithDistance(float inDistX, float inDistY)
	{
		float cDistX = transform.position.x - wormTrans.position.x;
		float cDistY = transform.position.y - wormTrans.position.y;
		
		if(wormTrans.position.y >= -20f && Mathf.Abs(cDistY) <= inDistY && Mathf.Abs(cDistX) <= inDistX)
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsHuman_Query()
	{
		return actorType == SMW_ActorBaseType.Human;
	}
	
	public bool IsAnimal_Query()
	{
		return actorType == SMW_ActorBaseType.Animal;
	}
	
	public bool IsVehicle_Query()
	{
		return actorType == SMW_ActorBaseType.Vehicle;
	}
	
	public bool IsMeat_Query()
	{
		// Humans and animals both count as meat.
		if(actorType == SMW_ActorBaseType.Human || actorType == SMW_ActorBaseType.Animal)
			return true;
			
		return false;
	}
	
	public bool IsAirborn_Query()
	{
		return airborn;
	}
	
	public bool TossFromPileDriver_Query()
	{
		return tossFromPileDriver;
	}
	
	public bool CollidePileDriver_Query()
	{
		// Mouth contact counts here only while the player is in pile-driver mode.
		if(SMW_Player.instance.pileDriverMode && collisionTagsThisFrame.Contains("WojiraMouth"))
		{
			return true;
		}
		
		return false;
	}
	
	public bool CollideMouth_Query()
	{
		if(collisionTagsThisFrame.Contains("WojiraMouth"))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True on mouth contact when the player's position history entry at index maxPosHistory-1 is
	/// at or below the bottom of this collider.
	/// </summary>
	public bool CollideToss_Query()
	{
		if(collisionTagsThisFrame.Contains("WojiraMouth"))
		{
			if(SMW_Player.instance.lastPosHistory[SMW_Player.instance.maxPosHistory-1].y <= collider.bounds.min.y)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// True on mouth contact when that history entry is above the actor's pivot. Otherwise it is
	/// true only when the mouth rigidbody is moving down.
	/// </summary>
	public bool CollideBounce_Query()
	{
		if(collisionTagsThisFrame.Contains("WojiraMouth"))
		{
			if(SMW_Player.instance.lastPosHistory[SMW_Player.instance.maxPosHistory-1].y > transform.position.y)
				return true;
			
			return (SMW_Player.instance.mouthRigidbody.velocity.y < 0f);
		}
		
		return false;
	}
	
	public bool CollideSpit1_Query()
	{
		// Spit and freeze hits are ignored while the actor is off camera.
		return isOnCamera && collisionTagsThisFrame.Contains("WojiraSpit1");
	}
	
	public bool CollideSpit2_Query()
	{
		return isOnCamera && collisionTagsThisFrame.Contains("WojiraSpit2");
	}
	
	public bool CollideFreeze_Query()
	{
		return isOnCamera && collisionTagsThisFrame.Contains("WojiraFreeze");
	}
	
	public string[] Timer_Query_Vars()
	{
		string[] cArray =  new string[1];
		cArray[0] = "(F)Time";
		return cArray;
	}
	
	public bool Timer_Query()
	{
		// Compares the base class's time in the current state with the Time variable.
		return (currentStateTime >= GetVar("Time").Float());
	}
	
	public string[] PercentageChance_Query_Vars()
	{
		string[] cArray =  new string[1];
		cArray[0] = "(I)Chance";
		return cArray;
	}
	
	/// <summary>
	/// Rolls from 1 to 100 inclusive, because the integer Range leaves out its maximum. A Chance of
	/// 25 passes on 25 of the 100 outcomes, 0 never passes, and 100 or more always passes.
	/// </summary>
	public bool PercentageChance_Query()
	{
		bool returnBool = false;
	
		int cMod = UnityEngine.Random.Range(1, 101);
		
		if(GetVar("Chance").Int() == 0)
		{
			returnBool = false;
		}
		else if(cMod <= GetVar("Chance").Int())
		{
			returnBool = true;
		}
		
		return returnBool;
	}
	
	public string[] SpriteAnimationFinished_Query_Vars()
	{
		string[] cArray =  new string[5];
		cArray[0] = "(S)SpriteName";
		cArray[1] = "(I)LoopTimes";
		cArray[2] = "(F)Duration";
		cArray[3] = "(B)IsFinished";
		cArray[4] = "(B)IsRepeatable";
		return cArray;
	}
	
	/// <summary>
	/// Plays the named animation and keeps a finished flag in IsFinished. When the flag is set and
	/// IsRepeatable is true, the flag is cleared first so it can pass again. The finish test used
	/// is LoopTimes if that variable exists, otherwise Duration, otherwise one full loop.
	/// </summary>
	public bool SpriteAnimationFinished_Query()
	{	
		if(VarExists("IsRepeatable") && GetVar("IsRepeatable").Bool() && GetVar("IsFinished").Bool())
		{
			GetVar("IsFinished").Set(false);
		}
	
		sprite.SetAnimWithName(GetVar("SpriteName").String(), false);
		
		if(VarExists("LoopTimes"))
		{
			if(sprite.loopTimes >= GetVar("LoopTimes").Int())
			{
				GetVar("IsFinished").Set(true);
			}
		}
		else if(VarExists("Duration"))
		{
			// The countdown is stored in the Duration variable itself. For example, starting at 30
			// with a speedPercent of 1, the first 30 calls count down to 0, and the 31st call
			// marks the animation finished and refills 30.
			FigVar cVar = GetVar("Duration");
			if(!startDurations.ContainsKey(cVar))
			{
				startDurations[cVar] = cVar.Float();
			}
			
			if(cVar.Float() <= 0)
			{
				GetVar("IsFinished").Set(true);
				cVar.floatValue = startDurations[cVar];
			}
			else
			{
				cVar.floatValue -= FigGame.instance.speedPercent;
			}
		}
		else
		{
			if(sprite.loopTimes >= 1)
			{
				GetVar("IsFinished").Set(true);
			}
		}
	
		return GetVar("IsFinished").Bool();
	}
	
	public void ForceSwitchToToss()
	{
		machine.SwitchStateNodeWithName("Toss");
	}
	
	/// <summary>
	/// Throws the actor with gravity set to -0.5, turns off its walk animation, and keeps it
	/// running offscreen.
	/// </summary>
	public void Toss(bool inTossFromWorm, float inDirection, float inSpeed, float inSpinSpeed)
	{
		pauseOffscreen = false;
		
		tossCount++;
		
		airborn = true;
		wrapTrans.animateWalk = false;
		tossFromPileDriver = false;

		// A toss from the worm points from the worm toward the actor in radians. Any other toss
		// takes a direction in degrees and converts it.
		if(inTossFromWorm)
		{
			float rotAngleX = transform.position.x - wormTrans.position.x;
			float rotAngleY = transform.position.y - wormTrans.position.y;
			float rotAngleZ = Mathf.Atan2(rotAngleY, rotAngleX);
			inDirection = rotAngleZ;
		}
		else
		{
			inDirection = inDirection * Mathf.Deg2Rad;
		}
		
		if(inTossFromWorm)
		{	
			// An actor to the right of the worm spins with the negative of the given speed, and
			// one on the left spins with the positive value.
			if(transform.position.x > wormTrans.position.x)
			{
				wrapTrans.spin = -inSpinSpeed;
			}
			else
			{
				wrapTrans.spin = inSpinSpeed;
			}
		}
		else
		{
			wrapTrans.spin = inSpinSpeed;
		}

		if(inTossFromWorm)
		{
			// A worm toss scales the player's own velocity by inSpeed. The vertical part is made
			// positive with a floor of 5, so the actor always goes up.
			wrapTrans.xSpeed = SMW_Player.instance.xSpeed*inSpeed;
			wrapTrans.vX = wrapTrans.xSpeed;
			wrapTrans.ySpeed = Mathf.Abs(SMW_Player.instance.ySpeed*inSpeed);
			
			if(wrapTrans.ySpeed < 5)
				wrapTrans.ySpeed = 5;
			
			wrapTrans.vY = wrapTrans.ySpeed;
		}
		else
		{
			// Other tosses use polar form. For example, a direction of 90 degrees at speed 10
			// gives an x speed of about 0 and a y speed of 10.
			wrapTrans.xSpeed = Mathf.Cos(inDirection)*inSpeed;
			wrapTrans.vX = wrapTrans.xSpeed;
			wrapTrans.ySpeed = Mathf.Sin(inDirection)*inSpeed;
			wrapTrans.vY = wrapTrans.ySpeed;
		}
		
		if(sprite.HasAnimWithName("Flying"))
		{
			sprite.SetAnimWithName("Flying", false);
		}
		
		wrapTrans.gravity = -0.5f;
	}
	
	public void TossFromWorm_Enter_Action()
	{
		Toss(true, 0, 2.0f, 10f);
	}
	
	public void ResetTossPileDriver_Action()
	{
		tossFromPileDriver = false;
	}
	
	/// <summary>
	/// The throw weakens and leans away as the actor gets further from the player horizontally,
	/// scaled over 128 units. For an actor 64 units to the right, the speed is 10 × 0.5 = 5 and the
	/// direction is 90 − 22.5 = 67.5 degrees, so it goes up and to the right. The speed is clamped
	/// to the range 5 to 10.
	/// </summary>
	public void TossFromPileDriver_Action()
	{
		float cSpeed = 10;
		
		cSpeed *= 1f - Mathf.Abs(transform.position.x - SMW_Player.instance.posX) / 128.0f;
		cSpeed = Mathf.Clamp(cSpeed, 5f, 10f);
		
		float cDirection = 90f - 45f * ((transform.position.x - SMW_Player.instance.posX) / 128.0f);
	
		Toss(false, cDirection, cSpeed, 10f);
	}
	
	public bool WasTossed_Query()
	{
		bool returnBool = false;
		if(tossCount > 0)
		{
			returnBool = true;
		}
		
		return returnBool;
	}
	
	public string[] WormBounce_Action_Vars()
	{
		return new string[] {
			"(I)BounceAmount"
		};
	}
	
	public void WormBounce_Action()
	{
		SMW_Player.instance.BounceWithSpeed(GetVar("BounceAmount").Int());
	}
	
	public string[] WormBump_Action_Vars()
	{
		return new string[] {
			"(F)BounceSpeedMult"
		};
	}
	
	public void WormBump_Action()
	{
		SMW_Player.instance.HorizDeflectWithSpeed(GetVar("BounceSpeedMult").Float());
	}
	
	public void WormVerticalBump_Action()
	{
		SMW_Player.instance.VertReverseBump();
	}
	
	public string[] PlaySFX_Action_Vars()
	{
		return new string[] {
			"(S)SFXName",
			"(B)ParentToObject"
		};
	}
	
	/// <summary>
	/// With ParentToObject true, the sound is attached to this transform at volume 1. Otherwise it
	/// plays at the current position. Only the latest handle is kept, and StopSFX_Action stops that
	/// one.
	/// </summary>
	public void PlaySFX_Action()
	{
		if(VarExists("SFXName"))
		{
			if(VarExists("ParentToObject"))
			{
				if(GetVar("ParentToObject").Bool())
				{
					currentSFX = SoundManager.instance.PlaySFX(GetVar("SFXName").String(), 1f, transform);
				}
				else
				{
					currentSFX = SoundManager.instance.PlaySFX(GetVar("SFXName").String(), transform.position);
				}
			}
			else
			{
				currentSFX = SoundManager.instance.PlaySFX(GetVar("SFXName").String(), transform.position);
			}
		}
	}
	
	public void StopSFX_Action()
	{
		if(currentSFX != null)
		{
			currentSFX.Stop();
		}
	}
	
	public string[] StopSFXWithName_Action_Vars()
	{
		return new string[] {
			"(S)SFXName"
		};
	}
	
	public void StopSFXWithName_Action()
	{
		if(VarExists("SFXName"))
		{
			SoundManager.instance.StopSFX(GetVar("SFXName").String());
		}
	}
	
	public string[] PlayFX_Action_Vars()
	{
		return new string[] {
			"(S)FXName"
		};
	}
	
	public void PlayFX_Action()
	{
		FigVar cVar = GetVar("FXName");
		// An empty effect name is skipped.
		if(cVar.String() != string.Empty)
		{
			MonoSingleton<SMW_FXManager>.instance.Play(cVar.String(), transform.position);
		}
	}
	
	public string[] ScreenShake_Action_Vars()
	{
		string[] cArray =  new string[1];
		cArray[0] = "(F)ShakeAmount";
		return cArray;
	}
	
	public void ScreenShake_Action()
	{
		SMW_PlayerCamera.instance.ScreenShake(GetVar("ShakeAmount").Float());
	}
	
	public string[] SpeechBubble_Action_Vars()
	{
		return new string[] {
			"(S)SpeechBubbleAction"
		};
	}
	
	public void SpeechBubble_Action()
	{
		MonoSingleton<SMW_SpeechBubbleManager>.instance.ShowSpeechBubble(speechBubbleParentID, GetVar("SpeechBubbleAction").String(), transform);
	}
	
	/// <summary>
	/// Detects landing by whether the sprite's bottom edge (y minus half its height) has reached y
	/// = 0 while airborne. For example, y = 7 with a height of 16 gives -1, so the result is true.
	/// </summary>
	public bool HitGround_Query()
	{
		if(airborn)
		{
			if((transform.position.y - sprite.size.y/2.0f) <= 0)
			{	
				return true;
			}
		}
		
		return false;
		
	}
	
	public string[] DrillIntoGround_Query_Vars()
	{
		string[] cArray =  new string[1];
		cArray[0] = "(F)DrillDepthY";
		return cArray;
	}
	
	/// <summary>
	/// Each call lowers ySpeed by wrapTrans.speed, so the descent speeds up. It turns true once y
	/// is at or below -DrillDepthY, for example -10 for a depth of 10.
	/// </summary>
	public bool DrillIntoGround_Query()
	{
		bool returnBool = false;
		
		sprite.SetAnimWithName("Digging", false);
		wrapTrans.ySpeed -= wrapTrans.speed;
		
		if(transform.position.y <= -GetVar("DrillDepthY").Float())
		{
			returnBool = true;
		}
		
		return returnBool;
	}
	
	public bool IsParachuter_Query()
	{
		return isParachuter;
	}
	
	public void Driller_Action()
	{
		Debug.Log("We've reached Driller Action!");
	}
	
	/// <summary>
	/// Ends any airborne state. It clears the flags, stops both velocities and sets the rotation
	/// back upright.
	/// </summary>
	public void Land_Action()
	{
		isParachuter = false;
		airborn = false;
		isFalling = false;
		wrapTrans.xSpeed = 0;
		wrapTrans.ySpeed = 0;
		transform.eulerAngles = Vector3.zero;
	}
	
	/// <summary>
	/// The sway only runs while not falling, so Fall_Action's isFalling flag stops it. Descent is
	/// held at a constant ySpeed of -1.
	/// </summary>
	public void Parachute_Action()
	{
		if(!airborn)
		{
			airborn = true;
		}
		
		if(airborn && !isFalling)
		{
			sprite.SetAnimWithName("Parachute", false);
			
			int cDir = 1;
			
			CSin += 1.5f * FigGame.instance.speedPercent * Time.deltaTime;
			if(CSin > Mathf.PI * 2)
			{
				CSin -= Mathf.PI * 2;
			}
			
			// The sine of the phase tilts the actor up to 35 degrees either way and nudges its
			// horizontal speed in step with the tilt.
			transform.eulerAngles = new Vector3(0, 0, Mathf.Sin(CSin)*35);
			wrapTrans.xSpeed += Mathf.Sin(CSin) * (FigGame.instance.speedPercent * cDir * Time.deltaTime);
			wrapTrans.ySpeed = -1;
		}
	}
	
	public string[] Fall_Action_Vars()
	{
		return new string[] {
			"(B)ShouldNotSpin",
			"(F)FallSpeed"
		};
	}
	
	/// <summary>
	/// Only affects actors that are airborne. The default drop is ySpeed -5 with a spin of 8. A
	/// positive FallSpeed is negated, so 3 gives -3, and ShouldNotSpin leaves the current spin
	/// unchanged.
	/// </summary>
	public void Fall_Action()
	{
		if(airborn)
		{
			bool cShouldSpin = true;
			float cFallSpeed = -5.0f;
			
			isFalling = true;
			pauseOffscreen = false;
			sprite.SetAnimWithName("Fall", false);
			
			if(VarExists("ShouldNotSpin"))
			{
				cShouldSpin = !GetVar("ShouldNotSpin").Bool();
			}
			
			if(cShouldSpin)
			{
				wrapTrans.spin = 8;
			}
			
			if(VarExists("FallSpeed"))
			{
				cFallSpeed = -(GetVar("FallSpeed").Float());
			}
			
			wrapTrans.ySpeed = cFallSpeed;
		}
	}
	
	public bool IsFalling_Query()
	{
		return isFalling;
	}
	
	/// <summary>
	/// Stops the actor where it is and keeps it running offscreen, so the frozen state is not
	/// paused.
	/// </summary>
	public void Freeze_Enter_Action()
	{
		pauseOffscreen = false;
		wrapTrans.xSpeed = 0;
		wrapTrans.ySpeed = 0;
		MonoSingleton<SMW_FXManager>.instance.Play("Freeze_16", transform.position, transform);
		SoundManager.instance.PlaySFX("Obj - Ice Hit", transform.position);
	}
	
	public void Freeze_Exit_Action()
	{
		MonoSingleton<SMW_FXManager>.instance.Play("IceExplosion", transform.position);
		SoundManager.instance.PlaySFX("Obj - Ice Explosion", transform.position);
	}
	
	public string[] Patrol_Action_Vars()
	{
		string[] cArray =  new string[3];
		cArray[0] = "(F)PatrolIdleTime";
		cArray[1] = "(F)PatrolWalkTime";
		cArray[2] = "(F)PatrolWalkSpeed";
		return cArray;
	}
	
	/// <summary>
	/// The timer drops by speedPercent each call. When it runs out, the state flips: Idle becomes
	/// Walk in a random direction for PatrolWalkTime, and Walk becomes Idle at a standstill for
	/// PatrolIdleTime. The state starts as Idle with a zero timer, so the first call starts a walk.
	/// </summary>
	public void Patrol_Action()
	{
		patrolTimer -= FigGame.instance.speedPercent;
		
		if(patrolTimer <= 0)
		{
			switch(cPatrolType)
			{
				case PatrolType.Idle:
					cPatrolType = PatrolType.Walk;
					patrolTimer = GetVar("PatrolWalkTime").Float();
					int cDir = UnityEngine.Random.value < 0.5 ? -1 : 1;
					wrapTrans.xSpeed = GetVar("PatrolWalkSpeed").Float() * cDir;
					break;
				 case PatrolType.Walk :
					cPatrolType = PatrolType.Idle;
					patrolTimer = GetVar("PatrolIdleTime").Float();
					wrapTrans.xSpeed = 0;
					break;
			}
		}
	}
	
	/// <summary>
	/// Runs only on camera. For each index, it spawns that many "Debris" effects with the animation
	/// debrisID plus the index.
	/// </summary>
	public void ShootDebris()
	{
		if(isOnCamera)
		{
			for(int i = 0; i < debrisCounts.Length; i++)
			{
				for(int j = 0; j < debrisCounts[i]; j++)
				{
					Transform cDebris = MonoSingleton<SMW_FXManager>.instance.Play("Debris", transform.position);
					
					if(cDebris != null)
					{
						SMW_WrapTransform cWrapTrans = cDebris.GetComponent<SMW_WrapTransform>();
						FigSprite cSprite = cDebris.GetComponent<FigSprite>();
						
						cSprite.SetAnimWithName(debrisID+i.ToString(), true);
						
						// The integer Range leaves out its maximum, so x speed is -10 to 9 and y
						// speed is 5 to 9. The spin is set opposite to the direction of travel.
						cWrapTrans.xSpeed = UnityEngine.Random.Range(-10, 10);
						cWrapTrans.spin = cWrapTrans.xSpeed * -2;
						cWrapTrans.ySpeed = UnityEngine.Random.Range(5, 10);
					}
				}
			}
		}
	}
	
	public void BloodParticles_Action()
	{
		if(isOnCamera)
		{
			// Adds 80 blood quads, an explosion moved 5 units toward negative z, and a splat at y
			// = -3.
			FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(transform.position, 80, "Blood");
			MonoSingleton<SMW_FXManager>.instance.Play("BloodExplode", transform.position-new Vector3(0,0,5));
			MonoSingleton<SMW_FXManager>.instance.Play("BloodSplat", new Vector3(transform.position.x, -3, transform.position.z));
			ShootDebris();
		}
	}
	
	public void VehicleParticles_Action()
	{
		if(isOnCamera)
		{
			if(wrapTrans.currentQuality >= SMW_GraphicsQuality.High)
			{
				// At High quality the explosion is played with extra arguments (no parent and 3).
				MonoSingleton<SMW_FXManager>.instance.Play("Explosion", transform.position, null, 3);
			}
			else
			{
				MonoSingleton<SMW_FXManager>.instance.Play("Explosion", transform.position);
			}
			ShootDebris();
		}
	}
	
	public bool ShootAtWorm_Query()
	{	
		return false;
	}
	
	public bool HPIsZero_Query()
	{
		return HP <= 0;
	}
	
	public string[] SubHP_Action_Vars()
	{
		string[] cArray =  new string[1];
		cArray[0] = "(I)SubHP";
		return cArray;
	}
	
	/// <summary>
	/// Lowers HP and only tints the actor when it survives. The damage stage is ceil((1 − HP/maxHP)
	/// × damageStateNum), clamped. For example, with maxHP 10, 3 stages and HP 6: 0.4 × 3 = 1.2,
	/// which rounds up to "Break2". At HP -2 the result is 3.6, which rounds up to 4 and is clamped
	/// to "Break3".
	/// </summary>
	public void SubHP_Action()
	{
		HP -= GetVar("SubHP").Int();
		
		if(HP > 0)
		{
			hurtTimer = 20f;
		}
		
		if(damageStateNum > 0)
		{
			wrapTrans.animateWalk = false;
			
			int cStateNum = (int)Mathf.Ceil((1f - (float)HP/(float)maxHP) * damageStateNum);
			
			sprite.SetAnimWithName("Break"+Mathf.Clamp(cStateNum, 0, damageStateNum), false);
		}
	}
	
	public string[] AddAchievementPoint_Action_Vars()
	{
		string[] cArray =  new string[2];
		cArray[0] = "(S)AchievementName";
		cArray[1] = "(I)AchievementTotalRequired";
		return cArray;
	}
	
	/// <summary>
	/// Each call adds ceil(100 / total) percent, so a total of 3 adds 34 per call. A null or empty
	/// name is skipped.
	/// </summary>
	public void AddAchievementPoint_Action()
	{
		string cAchName = GetVar("AchievementName").String();
		int cAchTotal = GetVar("AchievementTotalRequired").Int();
		
		if(!string.IsNullOrEmpty(cAchName))
		{
			FigSync.instance.SetAchievementPercentWithName(cAchName, Mathf.Ceil(100.0f/cAchTotal), true);
		}
	}
	
	public void AddMultiplierPoint_Action()
	{
		SMW_Player.instance.AddMultiplier();
	}
	
	public string[] AddScorePoints_Action_Vars()
	{
		string[] cArray =  new string[2];
		cArray[0] = "(I)AddScorePoints";
		cArray[1] = "(B)AddScoreShowAsBonus";
		return cArray;
	}
	
	public void AddScorePoints_Action()
	{
		SMW_Player.instance.AddScorePoints(GetVar("AddScorePoints").Int(), GetVar("AddScoreShowAsBonus").Bool());
	}
	
	public void AddHumanPoint_Action()
	{
		SMW_Player.instance.AddHumanPoints(1);
	}
	
	public string[] AddStylePoints_Action_Vars()
	{
		string[] cArray =  new string[1];
		cArray[0] = "(I)AddStylePoints";
		return cArray;
	}
	
	public void AddStylePoints_Action()
	{
		SMW_Player.instance.AddStylePoints(GetVar("AddStylePoints").Int());
	}
	
	public string[] AddWormHealth_Action_Vars()
	{
		string[] cArray =  new string[1];
		cArray[0] = "(I)AddWormHealth";
		return cArray;
	}
	
	public void AddWormHealth_Action()
	{
		SMW_Player.instance.AddHealth(GetVar("AddWormHealth").Int());
	}
	
	public string[] SubWormHealth_Action_Vars()
	{
		string[] cArray =  new string[1];
		cArray[0] = "(I)SubWormHealth";
		return cArray;
	}
	
	public void SubWormHealth_Action()
	{
		SMW_Player.instance.SubHealth(GetVar("SubWormHealth").Int());
	}
	
	public string[] CloseToWorm_Query_Vars()
	{
		string[] cArray =  new string[2];
		cArray[0] = "(F)CloseToWormXDist";
		cArray[1] = "(F)CloseToWormYDist";
		return cArray;
	}
	
	public bool CloseToWorm_Query()
	{		
		return IsCloseToWormWithDistance(GetVar("CloseToWormXDist").Float(), GetVar("CloseToWormYDist").Float());
	}
	
	public string[] RotateObject_Action_Vars()
	{
		return new string[]
		{
			"(F)RotateAngle",
			"(B)MirrorRotation"
		};
	}
	
	/// <summary>
	/// Sets an absolute z rotation. The angle is negated only when the sprite is flipped and
	/// MirrorRotation is set.
	/// </summary>
	public void RotateObject_Action()
	{
		if(sprite.flippedX)
		{
			if(GetVar("MirrorRotation").Bool())
			{
				transform.rotation = Quaternion.Euler(0, 0, -GetVar("RotateAngle").Float());
			}
			else
			{
				transform.rotation = Quaternion.Euler(0, 0, GetVar("RotateAngle").Float());
			}
		}
		else
		{
			transform.rotation = Quaternion.Euler(0, 0, GetVar("RotateAngle").Float());
		}
	}
	
	/// <summary>
	/// Starts walking toward the worm by resetting the patrol state to Walk. That way,
	/// Patrol_Action continues from a walk of PatrolWalkTime.
	/// </summary>
	public void ShootAtWorm_Exit_Action()
	{
		sprite.paused = false;
		wrapTrans.animateWalk = true;
		cPatrolType = PatrolType.Walk;
		patrolTimer = GetVar("PatrolWalkTime").Float();
		
		int cDir = 1;
		
		if(wormTrans.position.x < transform.position.x)
		{
			cDir = -1;
		}
		
		wrapTrans.xSpeed = GetVar("PatrolWalkSpeed").Float() * cDir;
	}
	
	public string[] TimedSpawnDrop_Action_Vars()
	{
		return new string[]
		{
			"(S)SpawnID",
            "(F)SpawnTime",
			"(I)SpawnMaxCount",
			"(I)SpawnCurrentCount",
			"(F)SpawnTimer",
			"(I)SpawnTotalMax",
			"(I)SpawnTotalCount",
			"(S)SpawnIDSecondary"
		};
	}
	
	/// <summary>
	/// Spawns one item each time SpawnTimer expires, then refills the timer from SpawnTime. It
	/// spawns only while SpawnCurrentCount is below SpawnMaxCount. Once SpawnTotalCount reaches
	/// SpawnTotalMax, it switches to SpawnIDSecondary if that is set, and otherwise stops. For
	/// example, with a maximum of 5 and 3 spawned, remainingSpawnCount becomes 2.
	/// </summary>
	public void TimedSpawnDrop_Action()
	{
		FigVar cCrate = GetVar("SpawnCurrentCount");
		string cSpawnID = GetVar("SpawnID").String();
		
		bool shouldContinueSpawning = true;
		
		if(VarExists("SpawnTotalMax"))
		{
			remainingSpawnCount = GetVar("SpawnTotalMax").Int() - GetVar("SpawnTotalCount").Int();
			
			if(GetVar("SpawnTotalCount").Int() >= GetVar("SpawnTotalMax").Int())
			{
				if(GetVar("SpawnIDSecondary").String() != string.Empty)
				{
					cSpawnID = GetVar("SpawnIDSecondary").String();
					shouldContinueSpawning = true;
				}
				else
				{
					shouldContinueSpawning = false;
				}
			}
		}
		
		if(shouldContinueSpawning && cCrate.Int() < GetVar("SpawnMaxCount").Int())
		{
			FigVar cVar = GetVar("SpawnTimer");
			if(cVar.Float() <= 0)
			{
				// The SpawnCurrentCount variable itself is handed to the spawner along with the
				// position.
				SMW_Spawner.instance.SpawnWithID(cSpawnID, 1, 
					transform.position, cCrate);
					
				if(VarExists("SpawnTotalCount"))
				{
					GetVar("SpawnTotalCount").Set(GetVar("SpawnTotalCount").Int() + 1);
				}
				
				cVar.floatValue = GetVar("SpawnTime").Float();
			}
			else
			{
				cVar.floatValue -= FigGame.instance.speedPercent;
			}
		}
	}
	
	public bool HasSpawned_Query()
	{
		return hasSpawned;
	}
	
	public string[] Spawn_Action_Vars()
	{
		return new string[]
		{
			"(I)SpawnCount",
			"(S)SpawnID",
			"(B)SpawnAtDefaultY",
			"(F)SpawnTossAmount",
			"(F)SpawnTossDirection",
			"(F)SpawnYOffset"
		};
	}
	
	/// <summary>
	/// The optional toss and offset variables default to 0 or null when they are absent. A
	/// SpawnCount of -1 spawns remainingSpawnCount items, as left by TimedSpawnDrop_Action.
	/// Afterwards it sets hasSpawned for HasSpawned_Query.
	/// </summary>
	public void Spawn_Action()
	{
		string cSpawnID = GetVar("SpawnID").String();
		float cTossAmount = 0;
		FigVar cTossDirection = null;
		float cYOffset = 0;
		int cCount = 0;		

		if(VarExists("SpawnTossDirection"))
		{
			cTossDirection = GetVar("SpawnTossDirection");
		}
		if(VarExists("SpawnTossAmount"))
		{
			cTossAmount = GetVar("SpawnTossAmount").Float();
		}
		if(VarExists("SpawnYOffset"))
		{
			cYOffset = GetVar("SpawnYOffset").Float();
		}
		
		if(GetVar("SpawnCount").Int() == -1)
		{
			cCount = remainingSpawnCount;
		}
		else
		{
			cCount = GetVar("SpawnCount").Int();
		}
			
	
		SMW_Spawner.instance.SpawnWithID(cSpawnID, cCount, 
			transform.position, null, GetVar("SpawnAtDefaultY").Bool(), cTossAmount, cTossDirection, cYOffset);
		
		hasSpawned = true;
	}
	
	public string[] Instantiate_Action_Vars()
	{
		return new string[]
		{
			"(I)InstantiateCount",
			"(P)InstantiatePrefab"
		};
	}
	
	public void Instantiate_Action()
	{
		GameObject cPrefab = GetVar("InstantiatePrefab").Prefab();
	
		if(cPrefab != null)
		{
			// Creates new objects with Instantiate and not from a pool. The count is read again on
			// every pass of the loop.
			for(int i = 0; i < GetVar("InstantiateCount").Int(); i++)
			{
				Instantiate(cPrefab, transform.position, Quaternion.identity);
			}
		}
	}
	
	public string[] ShootAtWorm_Action_Vars()
	{
		return new string[]
		{
			"(F)ShootTimer",
			"(P)ProjectilePrefab",
			"(B)ShootUseBubble",
			"(I)FireAngle",
			"(B)MirrorAngle",
			"(F)ShootOffsetY"
		};
	}
	
	/// <summary>
	/// Aims in one of three ways. The first uses a given FireAngle. The second, for an actor with
	/// no turret, picks 90 degrees when the worm is within 40 units horizontally and otherwise 45
	/// or 135. The third turns the turret toward the player. After aiming, it counts down
	/// shootTimer, fires when it runs out, and holds the actor still.
	/// </summary>
	public void ShootAtWorm_Action()
	{
		if(GetVar("ShootUseBubble").Bool())
		{
			MonoSingleton<SMW_SpeechBubbleManager>.instance.ShowSpeechBubble(speechBubbleParentID, "Fire", transform);
		}
		
		wrapTrans.animateWalk = false;
		
		int cAngle = 0;
		
		if(VarExists("FireAngle"))
		{
			// When the worm is to the left, the angle becomes 180 plus FireAngle, or 180 minus it
			// when MirrorAngle is set. For example, FireAngle 30 gives 210, or 150 when mirrored.
			if(wormTrans.position.x < transform.position.x)
			{
				if(GetVar("MirrorAngle").Bool())
				{
					cAngle = -GetVar("FireAngle").Int() + 180;	
				}
				else
				{
					cAngle = GetVar("FireAngle").Int() + 180;
				}
				
				sprite.flippedX = false;
			}
			else
			{
				if(GetVar("MirrorAngle").Bool())
				{
					cAngle = GetVar("FireAngle").Int();
				}
				else
				{
					cAngle = -GetVar("FireAngle").Int();
				}
				
				sprite.flippedX = true;
			}
		}
		else
		{
			if(turret == null)
			{
				if(Mathf.Abs(wormTrans.position.x - transform.position.x) <= 40f)
				{
					if(shootAnimTimer <= 0)
					{
						sprite.SetAnimWithName("Aiming90", false);
					}
			
					cAngle = 90;
					sprite.flippedX = false;
				}
				else if(wormTrans.position.x < transform.position.x)
				{
					if(shootAnimTimer <= 0)
					{
						sprite.SetAnimWithName("Aiming45", false);
					}
				
					cAngle = 135;
					sprite.flippedX = false;
				}
				else
				{
					if(shootAnimTimer <= 0)
					{
						sprite.SetAnimWithName("Aiming45", false);
					}
				
					cAngle = 45;
					sprite.flippedX = true;
				}
			}
			else
			{
				if(wormTrans.position.x < transform.position.x)
				{
					sprite.flippedX = false;
				}
				else
				{
					sprite.flippedX = true;
				}
				
				Transform cPlayerTransform = SMW_Player.instance.transform;
				
				float cAngleX = cPlayerTransform.position.x - turret.transform.position.x;
				float cAngleY = cPlayerTransform.position.y - turret.transform.position.y;
				float cAngleZ = Mathf.Atan2(cAngleY, cAngleX);
				float cAngleDeg = cAngleZ * Mathf.Rad2Deg;
				
				// The turret only turns when the player is above it. The angle is limited to 25–90
				// degrees when facing right and 90–155 degrees when facing left.
				if(cAngleDeg > 0)
				{
					if(sprite.flippedX)
					{
						cAngleDeg = Mathf.Clamp(cAngleDeg, 25, 90);
					}
					else
					{
						cAngleDeg = Mathf.Clamp(cAngleDeg, 90, 155);
					}
					
					turret.transform.eulerAngles = new Vector3(0, 0, cAngleDeg);
				}
			}
		}
		
		
		shootTimer -= FigGame.instance.speedPercent;
		if(shootTimer <= 0)
		{
			Vector3 cFireOffset = new Vector3(transform.position.x, transform.position.y+GetVar("ShootOffsetY").Float(), transform.position.z);
			
			if(VarExists("FireAngle"))
			{
				// Shots using FireAngle start at the ShootOffsetY height and are moved 5 units
				// toward negative z. Turret shots leave from turretFirePoint along the turret's
				// rotation.
				PoolManager.Pools["Bullet"].Spawn(GetVar("ProjectilePrefab").Prefab().transform, 
					cFireOffset-new Vector3(0,0,5), Quaternion.Euler(0, 0, cAngle));
				sprite.SetAnimWithName("Shooting", true);
				shootAnimTimer = 3;
			}
			else
			{
				if(turret == null)
				{
					PoolManager.Pools["Bullet"].Spawn(GetVar("ProjectilePrefab").Prefab().transform, 
						transform.position-new Vector3(0,0,5), Quaternion.Euler(0, 0, cAngle));
		
					if(cAngle == 90)
					{
						sprite.SetAnimWithName("Shooting90", true);
					}
					else
					{
						sprite.SetAnimWithName("Shooting45", true);
					}
					
					shootAnimTimer = 3;
				}
				else
				{
					PoolManager.Pools["Bullet"].Spawn(GetVar("ProjectilePrefab").Prefab().transform, 
						turretFirePoint.position, 
						turret.transform.rotation);
					turretSprite.SetAnimWithName("Shoot", true);
					shootAnimTimer = 3;
				}
			}
			
			shootTimer = GetVar("ShootTimer").Float();
		}
		
		wrapTrans.xSpeed = 0;
	}
	
	public string[] RunFromWorm_Action_Vars()
	{
		return new string[]
		{
			"(F)RunSpeed",
			"(B)RunUseBubble"
		};
	}
	
	/// <summary>
	/// Goes back to walking in the direction it was running. Unity's Mathf.Sign returns 1 for zero,
	/// so an actor that has stopped walks right.
	/// </summary>
	public void RunFromWorm_Exit_Action()
	{
		cPatrolType = PatrolType.Walk;
		patrolTimer = GetVar("PatrolWalkTime").Float();
		wrapTrans.xSpeed = Mathf.Sign(wrapTrans.xSpeed) * GetVar("PatrolWalkSpeed").Float();
	}
	
	/// <summary>
	/// Runs away from the worm: if the worm is to the left, the speed is positive. Zeroing
	/// patrolTimer makes the next Patrol_Action call change patrol state at once.
	/// </summary>
	public void RunFromWorm_Action()
	{
		float cRunSpeed = GetVar("RunSpeed").Float();
		
		if(GetVar("RunUseBubble").Bool())
		{
			MonoSingleton<SMW_SpeechBubbleManager>.instance.ShowSpeechBubble(speechBubbleParentID, "Run", transform);
		}
		
		if(wormTrans.position.x < transform.position.x)
		{
			wrapTrans.xSpeed = cRunSpeed;
		}
		else
		{
			wrapTrans.xSpeed = -cRunSpeed;
		}
		
		patrolTimer = 0;
	}
	
	public string[] Walk_Enter_Action_Vars()
	{
		return new string[]
		{
			"(B)RandomizeDirection"
		};
	}
	
	/// <summary>
	/// Without RandomizeDirection, the previous walkDirection is kept, and it starts at 1.
	/// </summary>
	public void Walk_Enter_Action()
	{
		if(GetVar("RandomizeDirection").Bool())
		{
			walkDirection = UnityEngine.Random.value < 0.5 ? 1 : -1;
		}
	}
	
	public string[] Walk_Action_Vars()
	{
		return new string[]
		{
			"(F)WalkSpeed"
		};
	}
	
	public void Walk_Action()
	{
		wrapTrans.xSpeed = GetVar("WalkSpeed").Float() * walkDirection;
	}

	public void Crushed_Action()
	{
		wrapTrans.xSpeed = 0;
		wrapTrans.animateWalk = false;
		sprite.SetAnimWithName("Crushed", false);
	}
	
	public void StopMoving_Action()
	{
		wrapTrans.xSpeed = 0;
	}
	
	public bool AlwaysTrue_Query()
	{
		return true;
	}
	
	public string[] Log_Action_Vars()
	{
		return new string[]
		{
			"(S)LogString"
		};
	}
	
	public void Log_Action()
	{
		Debug.Log(GetVar("LogString").String());
	}
	
	/// <summary>
	/// The tag belongs to the "OffscreenTags" pool and not to this object, so it is despawned back
	/// to that pool before the actor is destroyed.
	/// </summary>
	public void DestroySelf_Action()
	{
		pauseOffscreen = false;
		
		if(spriteTag != null)
		{
			PoolManager.Pools["OffscreenTags"].Despawn(spriteTag);
		}
		
		Destroy(gameObject);
	}
}
