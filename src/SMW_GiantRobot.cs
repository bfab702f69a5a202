/*
 * Runs a staged boss fight. The _Action and _Query methods drive it, and each _Vars method names
 * the parameters its partner reads through GetVar. These methods arm weakpoints stage by stage,
 * start attacks, toggle the eye beams and run the death sequence, while Update releases spawned
 * projectiles over time. Rock and bomb attacks share one set of spawn fields, so starting one
 * replaces any run still in progress. Each attack start raises attackCount, and Update turns every
 * third into isRetaliate until SetRetaliationComplete_Action clears it. Start takes the camera
 * away from the player, and Stage1Init_Action hands it back.
 */
using UnityEngine;

public class SMW_GiantRobot : SMW_ActorBase
{
	public Animation animList;
	/// <summary>
	/// Weakpoints still standing in the current stage. Each stage init or SetWeakPointAmount_Action
	/// sets it, SubtrackWeakpoint lowers it, and WeakPointCheck_Query reports true once it reaches
	/// zero or below.
	/// </summary>
	public int weakpoints;
	
	public bool isRetaliate;
	public int Stage;
	/// <summary>
	/// Raised by SpawnRocks, SpawnBouncyBombs and SpawnMissiles_Action. Update resets it when it
	/// reaches 3 and raises isRetaliate.
	/// </summary>
	public int attackCount;
	
	public FigMenu endScreen;
	
	public Transform soundNode;
	public SMW_PlayerCamera playerCam;
	
	public Transform worm;
	public GameObject santaHead;
	public Transform headSpawn;
	
	//Weakpoints
	public GameObject stage1WP01;
	public GameObject stage1WP02;
	public GameObject stage1WP03;
	
	public GameObject stage2WP01;
	public GameObject stage2WP02;
	public GameObject stage2WP03;
	
	public GameObject stage3WP01;
	public GameObject stage3WP02;
	public GameObject stage3WP03;
	
	public GameObject beamEyeL;
	public GameObject beamEyeR;
	
	//Attacks
	#region Object Spawn
	float spawnDelay;
	/// <summary>
	/// sCount is how many objects are still to spawn in the current run. spawnDelay, declared
	/// above, is the running countdown, and currentSpawnDelay is the value it is reloaded with
	/// after each spawn.
	/// </summary>
	int sCount;
	float currentSpawnDelay;
	public bool spawnObjects;
	public GameObject sObject;
	public Transform spawnLoc;
	public int spawnXVariance;
	
	#region Missiles Spawn
	public Transform missileSpawnLoc;
	public GameObject missile;
	public int missileCount;
	public float missileSpawnDelay;
	
	/// <summary>
	/// Each entry is one launch point. Awake sets missileCount to the array length, so FireMissiles
	/// spawns exactly one missile per entry, using that entry's position and rotation.
	/// </summary>
	public GameObject[] missileArray;
	#endregion
	
	#region Rocks Spawn
	public GameObject rock;
	public Transform rocksSpawn;
	public int rockCount;
	public float rockSpawnDelay;
	
	/// <summary>
	/// Loads the shared spawn fields with the rock settings, and Update then drops rockCount rocks
	/// one per rockSpawnDelay. Because the countdown starts full, the first rock falls only after
	/// one whole delay. A variance of 800 spreads the rocks along x around rocksSpawn.
	/// </summary>
	public void  SpawnRocks()
	{
		Debug.Log("SPAWN ROCKS!");
		sObject = rock;
		sCount = rockCount;
		spawnDelay = rockSpawnDelay;
		spawnLoc = rocksSpawn;
		currentSpawnDelay = spawnDelay;
		spawnXVariance = 800;
		
		SMW_PlayerCamera.instance.ScreenShake(0.8f);
		spawnObjects = true;
		attackCount++;
	}
	#endregion
	
	#region Bouncy Bomb Spawn
	public GameObject bouncyBomb;
	public Transform bombSpawn;
	public int bombCount;
	public float bombSpawnDelay;

	/// <summary>
	/// Same setup as SpawnRocks but without a screen shake. A variance of zero makes Update spawn
	/// every bomb exactly at bombSpawn.
	/// </summary>
	public void  SpawnBouncyBombs()
	{
		sObject = bouncyBomb;
		sCount = bombCount;
		spawnDelay = bombSpawnDelay;
		spawnLoc = bombSpawn;
		currentSpawnDelay = spawnDelay;
		spawnXVariance = 0;
		
		spawnObjects = true;
		attackCount++;
	}
	#endregion
	
	#region Missile Spawn
	/// <summary>
	/// Only shows the launch point. SpawnMissiles_Action shows it as well but also counts as an
	/// attack toward retaliation, and FireMissiles hides it again.
	/// </summary>
	public void  MissileStart_Action()
	{
		missileSpawnLoc.gameObject.SetActive(true);
	}

	public void  SpawnMissiles_Action()
	{
		missileSpawnLoc.gameObject.SetActive(true);
		attackCount++;
	}

	public void  FireMissiles()
	{
		Debug.Log("FIRE!");
		SoundManager.instance.PlaySFX("Giant Robot - Missile Fire");
		// All missiles come from the pool named "Bullet" and appear in the same frame.
		for(int i = 0; i < missileCount; i ++)
		{
			PoolManager.Pools["Bullet"].Spawn(missile.transform, missileArray[i].transform.position, Quaternion.Euler(missileArray[i].transform.eulerAngles));
		}
		
		missileSpawnLoc.gameObject.SetActive(false);
	}
	#endregion
	#endregion
	
	public float screenShakeMaxSpeed;
	public float screenShakeMinSpeed;
	public float cameraShakeDelay;
	public float shakeSpeed;
	
	#region Shields
	/// <summary>
	/// stage3WP03 is the weakpoint that Awake leaves active and that Stage4Init_Action makes
	/// current.
	/// </summary>
	public void  CloseSantaWP()
	{
		Debug.Log("Close WP");
		stage3WP03.GetComponent<SMW_Weakpoints>().SetWeakpointClose();
	}
	#endregion
	
	#region Misc
	/// <summary>
	/// Hides every weakpoint except stage3WP03, hides both beams and the missile launch point, so
	/// stage inits and attacks can reveal them later.
	/// </summary>
	void Awake()
	{
		animList = transform.FindChild("Parent").GetComponent<Animation>();
		playerCam = SMW_PlayerCamera.instance;
		
		stage1WP01.SetActive(false);
		stage1WP02.SetActive(false);
		stage1WP03.SetActive(false);
		
		stage2WP01.SetActive(false);
		stage2WP02.SetActive(false);
		stage2WP03.SetActive(false);
		
		stage3WP01.SetActive(false);
		stage3WP02.SetActive(false);
		stage3WP03.SetActive(true);
		
		beamEyeL.SetActive(false);
		beamEyeR.SetActive(false);
		
		missileSpawnLoc.gameObject.SetActive(false);
		
		missileCount = missileArray.Length;
	}
	
	/// <summary>
	/// Relies on Awake having already set playerCam. The player's current camera target is saved in
	/// worm before the camera turns to the robot, because Stage1Init_Action uses worm to hand the
	/// camera back.
	/// </summary>
	void Start()
	{	
		stage3WP03.GetComponent<SMW_Weakpoints>().WeakPointSetAnim("Start");
		
		
		worm = playerCam.targetObj;		//Get the players obj
		playerCam.targetObj = soundNode;			//Set the camera to the robot
		playerCam.zoomTo = 0.65f;
		
		
	}
	
	/// <summary>
	/// Used by DeadStart_Action. It hides the HUD and player through SetCutsceneMode, aims the
	/// camera at the robot, stops the music and shows the warning.
	/// </summary>
	void CutsceneMode()
	{
		//Set the HUD to cutscene mode
		MonoSingleton<SMW_HUDManager>.instance.SetCutsceneMode(true);
		playerCam.targetObj = soundNode;			//Set the camera to the robot
		playerCam.zoomTo = 0.65f;
		
		SoundManager.instance.StopMusic();
		
		SMW_CutsceneControl.instance.EnableWarning();
	}
	#region Generic Actions
	public void  PlaySound(string inName)
	{
		SoundManager.instance.PlaySFX(inName, soundNode.position);
	}
	
	public void  ScreenShake()
	{
		SMW_PlayerCamera.instance.ScreenShake(0.75f);
	}
	
	/// <summary>
	/// The "(S)" prefix matches the String() read of AnimationName in PlayAnimation_Action. The
	/// "(I)" parameters below are likewise read with Int().
	/// </summary>
	public string[] PlayAnimation_Action_Vars ()
	{
		string[] a = new string[1] 
		{
			"(S)AnimationName"
		};
		
		return a;
	}

	public void PlayAnimation_Action ()
	{
		animList.CrossFade(GetVar("AnimationName").String());
	}
	
	public string[] AnimationFinished_Query_Vars ()
	{
		string[] a = new string[1] 
		{
			"(S)AnimationName"
		};
		
		return a;
	}

	/// <summary>
	/// Returns true whenever the named clip is not currently playing, which includes a clip that
	/// has not started yet.
	/// </summary>
	public bool AnimationFinished_Query ()
	{
		bool result = false;
		
		if(animList.IsPlaying(GetVar("AnimationName").String()) == false)			//If the animation is finished
		{
			result = true;
		}
		
		return result;
	}
	#endregion
	#region Weakpoint Actions
	// Weakpoints
	
	public string[] SetWeakPointAmount_Action_Vars ()
    {
        string[] a = new string[1] 
        {
            "(I)Amount"
        };
        
        return a;
    }

    public void SetWeakPointAmount_Action ()
    {
        weakpoints = GetVar("Amount").Int();
    }
	
	public void SubtrackWeakpoint()
	{
		Debug.Log("WEAKPOINT DESTROYED!");
		weakpoints --;
	}
	
	public bool WeakPointCheck_Query ()
	{
		if(weakpoints <= 0)
		{
			return true;
		}
		
		return false;
	}
	
	public string[] IsStage_Query_Vars ()
    {
        string[] a = new string[1] 
        {
            "(I)Stage"
        };
        
        return a;
    }

    /// <summary>
    /// Compares the Stage value set by the stage inits, 1 to 4, with the requested number.
    /// </summary>
    public bool IsStage_Query ()
    {
        bool result = false;

        if(Stage == GetVar("Stage").Int())
        {
            result = true;
        }

        return result;
    }
	
	public bool IsRetaliation_Query()
	{
		
		return isRetaliate;
	}
    #endregion
    #region Retaliation
    /// <summary>
    /// Ends a retaliation so that Update can raise it again after three more attacks.
    /// </summary>
    public void SetRetaliationComplete_Action ()
    {
    	isRetaliate = false;
    }
    #endregion
    #region Beam Actions
    // Beam Eyes
    public AudioObject beamLoop;
    
    /// <summary>
    /// Each beam object is activated before its SMW_Beam.Activate call. The looping sound handle is
    /// kept in beamLoop so that BeamOff can destroy it, which means BeamOff needs a BeamOn before
    /// it.
    /// </summary>
    public void BeamOn()
    {
    	Debug.Log("TURN ON THE LASERS!!!");
    	beamEyeL.SetActive(true);
		beamEyeR.SetActive(true);
		beamEyeL.GetComponent<SMW_Beam>().Activate();
		beamEyeR.GetComponent<SMW_Beam>().Activate();
		
		PlaySound("Giant Robot - Beam Fire");
		beamLoop = SoundManager.instance.PlaySFX("Giant Robot - Beam Loop");
    }
    
    public void BeamOff()
    {
    	Debug.Log("TURN OFF THE LASERS!!!");
    	beamEyeL.SetActive(false);
		beamEyeR.SetActive(false);
		beamEyeL.GetComponent<SMW_Beam>().Deactivate();
		beamEyeR.GetComponent<SMW_Beam>().Deactivate();
		
		// Stops the loop started by BeamOn before the end sound plays.
		beamLoop.DestroyAudioObject();
		PlaySound("Giant Robot - Beam End");
    }
    #endregion
    #region Weakpoint Physics
    public GameObject currentWeakpoint01;
    public GameObject currentWeakpoint02;
    public GameObject currentWeakpoint03;
    /// <summary>
    /// Closes whichever weakpoints the stage inits have put in the three current slots. A null slot
    /// is skipped, so this is harmless before any stage has been set up.
    /// </summary>
    public void WeakpointsClose_Action(){
     	if(currentWeakpoint01 != null)
    		currentWeakpoint01.GetComponent<SMW_Weakpoints>().SetWeakpointClose();
    	
    	if(currentWeakpoint02 != null)
    		currentWeakpoint02.GetComponent<SMW_Weakpoints>().SetWeakpointClose();
    	
    	if(currentWeakpoint03 != null)
    		currentWeakpoint03.GetComponent<SMW_Weakpoints>().SetWeakpointClose();
    }
    
    public void WeakpointsOpen_Action(){
    	if(currentWeakpoint01 != null)
    		currentWeakpoint01.GetComponent<SMW_Weakpoints>().SetWeakpointOpen();
    	
    	if(currentWeakpoint02 != null)
    		currentWeakpoint02.GetComponent<SMW_Weakpoints>().SetWeakpointOpen();
    	
    	if(currentWeakpoint03 != null)
    		currentWeakpoint03.GetComponent<SMW_Weakpoints>().SetWeakpointOpen();
    }
    
    /// <summary>
    /// Stage4Init_Action points slot 01 at stage3WP03, so in that stage this idles that weakpoint.
    /// </summary>
    public void SetSantaHeadIdle_Action(){
    	if(currentWeakpoint01 != null)
    		currentWeakpoint01.GetComponent<SMW_Weakpoints>().SetWeakpointIdle();
    }
    #endregion
    #region Stage Inits
    /// <summary>
    /// Besides arming the three stage-1 weakpoints, this hands the camera back to the player saved
    /// in worm and leaves cutscene mode, so it ends the intro started in Start.
    /// </summary>
    public void Stage1Init_Action ()
    {
    	Stage = 1;
    	weakpoints = 3;
    	stage1WP01.SetActive(true);
    	stage1WP02.SetActive(true);
    	stage1WP03.SetActive(true);
    	
    	currentWeakpoint01 = stage1WP01;
    	currentWeakpoint02 = stage1WP02;
    	currentWeakpoint03 = stage1WP03;
    	
    	playerCam.zoomTo = 0.75f;
		playerCam.targetObj = worm;
		
		MonoSingleton<SMW_HUDManager>.instance.SetCutsceneMode(false);
    }

    public void Stage2Init_Action ()
    {
    	Stage = 2;
    	weakpoints = 3;
    	
    	stage2WP01.SetActive(true);
    	stage2WP02.SetActive(true);
    	stage2WP03.SetActive(true);
    	
    	currentWeakpoint01 = stage2WP01;
    	currentWeakpoint02 = stage2WP02;
    	currentWeakpoint03 = stage2WP03;
    }

    /// <summary>
    /// Stage 3 arms only two weakpoints, so the count is 2 to keep WeakPointCheck_Query in step.
    /// </summary>
    public void Stage3Init_Action ()
    {
        Stage = 3;
        weakpoints = 2;
        stage3WP01.SetActive(true);
    	stage3WP02.SetActive(true);
    	
    	currentWeakpoint01 = stage3WP01;
    	currentWeakpoint02 = stage3WP02;
    }
    
    /// <summary>
    /// Reuses stage3WP03, which has been active since Awake, as the single final weakpoint. It also
    /// clears attackCount so retaliation restarts from zero.
    /// </summary>
    public void Stage4Init_Action ()
    {
        Stage = 4;
        weakpoints = 1;
    	
    	currentWeakpoint01 = stage3WP03;
    	attackCount = 0;
    }
    #endregion
    #region Death
    // Death
    public void DeadStart_Action ()
    {
    	CutsceneMode();
    }
    
    public void FireHead()
    {
    	SoundManager.instance.PlaySFX("Giant Robot - Missile Fire");
    	// The head is spawned from the "Bullet" pool at headSpawn, and the camera follows the
    	// spawned copy and zooms to 0.85.
    	Transform tempHead = PoolManager.Pools["Bullet"].Spawn(santaHead.transform, headSpawn.position, Quaternion.Euler(headSpawn.eulerAngles));
    	playerCam.targetObj = tempHead;			//Set the camera to the head
    	playerCam.zoomToSpeed = 1.0f;
		playerCam.zoomTo = 0.85f;
    }
    
    public void Dead_Action ()
    {
    }
    #endregion
    #endregion
    #region Update
    // Update is called once per frame
	void Update () {
		// Any of the three attack starts counts here, so, for example, rocks, bombs, then missiles
		// set isRetaliate on the frame after the missiles start.
		if(attackCount >= 3)
		{
			attackCount = 0;
			isRetaliate = true;
		}
		
		if(spawnObjects == true)
		{
			if(sCount > 0)
			{
				// The countdown only runs while objects remain. On the frame a spawn happens no
				// time is subtracted, because the timer is reloaded instead.
				if(spawnDelay <= 0)
				{
					if(spawnXVariance > 0)
					{
						// Random.Range with ints excludes the upper bound, so with a variance of
						// 800 the raw offset is -800 to 799.
						int xOffset = Random.Range(-spawnXVariance, spawnXVariance);
						
						// Pushes the offset away from the spawn point. A roll of 5 becomes 35,
						// while 0 or -5 become -30 and -35, so no object lands between -30 and 30.
						if(xOffset > 0)
							xOffset += 30;
						else
							xOffset += -30;
						
						Vector3 tempSpawn = new Vector3(spawnLoc.position.x + xOffset, spawnLoc.position.y, spawnLoc.position.z);
						PoolManager.Pools["Bullet"].Spawn(sObject.transform, tempSpawn, Quaternion.Euler(spawnLoc.eulerAngles));
					}else
						PoolManager.Pools["Bullet"].Spawn(sObject.transform, spawnLoc.position, Quaternion.Euler(spawnLoc.eulerAngles));
					
					sCount --;
					spawnDelay = currentSpawnDelay;
				}
				else
				{
					spawnDelay -= Time.deltaTime;
				}
			}
			else
			{
				// Once sCount hits zero the run stops, and a new attack call must reload the
				// fields before anything spawns again.
				spawnObjects = false;
			}
		}
	}
	#endregion
}
