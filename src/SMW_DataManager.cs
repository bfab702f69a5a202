/*
 * Holds the player's settings, progress and unlocked abilities in one scene-wide instance, writing
 * each field through the base class's typed save helpers under a string key. SaveData and LoadData
 * must use the same key for each field. LoadData supplies a default for every key, so a fresh
 * install starts in Adventure mode on stage 1, level 1, with the intro shown, full volume and Dpad
 * controls. Enums are stored as ints, so reordering enum members changes what saved values mean.
 */
using UnityEngine;

public class SMW_DataManager : FigSave
{
    public bool musicMute;
    public bool sfxMute;
    public bool debugStats;

	public SMW_GameMode gameMode;
	public string progressionName;
	public WormType wormType;
	public int score;
	public int stage;
	public bool isDemoMode;

	public long currentScoreAdv;
	public long highScoreAdv;
	public long currentScoreTime;
	public long highScoreTime;

	public bool showIntro;

	public int level;
	public int demoModeTimesPlayed;

    public bool spitFireball;
    public bool spitFireballX3;
    public bool spitAcid;
    public bool spitFire;
    public bool spitIce;
    public bool empJump;
    public bool freezeBeamEarned;
	public int empLevel;
	public int iceSpikeLevel;

    public float musicVol;
    public float sfxVol;

    public SMW_ControlMode controlMode;

    public static SMW_DataManager instance = null;

    public bool GetSpitFireball()
    {
        return spitFireball;
    }

    public bool GetSpitFireballX3()
    {
        return spitFireballX3;
    }

    public bool GetSpitAcid()
    {
        return spitAcid;
    }

    public bool GetSpitFire()
    {
        return spitFire;
    }

    public bool GetSpitIce()
    {
        return spitIce;
    }

    public bool GetEMPJump()
    {
        return empJump;
    }

    public bool GetFreezeBeam()
    {
        return freezeBeamEarned;
    }

    public int GetTailGemsMax()
    {    
        return Mathf.Max(GetEMPLevel(), GetIceSpikeLevel());
    }

    public int GetEMPLevel()
    {
        return empLevel;
    }

    public int GetIceSpikeLevel()
    {
        return iceSpikeLevel;
    }

	/// <summary>
	/// The static instance is cleared both when the component is disabled and when it is destroyed.
	/// </summary>
	public void OnDisable ()
    {
        instance = null;
    }

    public void Awake()
    {
        instance = this;
    }

    public void OnDestroy()
    {
        instance = null;
    }

	// Use this for initialization
	public void Start ()
    {
        // SMW_CutsceneControl also calls Load from its own Start, so data can be loaded twice in a
        // scene.
        Debug.Log("Loading DataManager");
        Load();
	}
	
    public override void SaveData()
    {
        // Enums are written as ints. Key spelling must match LoadData exactly, including case, as
        // in SFXVol versus SfxMute.
        SaveInt("GameMode", (int)gameMode);
        SaveString("ProgressionName", progressionName);

        SaveBool("MusicMute", musicMute);
        SaveBool("SfxMute", sfxMute);
        SaveBool("DemoMode", isDemoMode);
        SaveBool("DebugStats", debugStats);
        SaveBool("ShowIntro", showIntro);
		SaveInt("Score", score);
		SaveInt("Stage", stage);
		SaveInt("Level", level);
        SaveInt("DemoModeTimesPlayed", demoModeTimesPlayed);

        SaveBool("SpitFireball", spitFireball);
        SaveBool("SpitFireballX3", spitFireballX3);
        SaveBool("SpitAcid", spitAcid);
        SaveBool("SpitFire", spitFire);
        SaveBool("SpitIce", spitIce);
        SaveBool("EmpJump", empJump);
        SaveInt("EmpLevel", empLevel);
        SaveInt("IceSpikeLevel", iceSpikeLevel);
        SaveBool("FreezeBeamEarned", freezeBeamEarned);

        SaveFloat("MusicVol", musicVol);
        SaveFloat("SFXVol", sfxVol);

        SaveInt("ControlMode", (int)controlMode);

        SaveInt("WormType", (int)wormType);
    }

	public override void LoadData()
    {
        gameMode = (SMW_GameMode)LoadInt("GameMode", (int)(SMW_GameMode.Adventure));
        progressionName = LoadString("ProgressionName", string.Empty);
        // A missing WormType key loads as the WormType whose underlying value is 0.
        wormType = (WormType)LoadInt("WormType", 0);

        musicMute = LoadBool("MusicMute", false);
        sfxMute = LoadBool("SfxMute", false);
        isDemoMode = LoadBool("DemoMode", false);
        debugStats = LoadBool("DebugStats", false);

        // showIntro defaults to true, so the intro plays on a first run at level 1.
        showIntro = LoadBool("ShowIntro", true);

        demoModeTimesPlayed = LoadInt("DemoModeTimesPlayed", 0);
		score = LoadInt("Score", 0);
        stage = LoadInt("Stage", 1);
        level = LoadInt("Level", 1);

		empLevel = LoadInt("EmpLevel", 0);
		iceSpikeLevel = LoadInt("IceSpikeLevel", 0);

        spitFireball = LoadBool("SpitFireball", false);
        spitFireballX3 = LoadBool("SpitFireballX3", false);
        spitAcid = LoadBool("SpitAcid", false);
        spitFire = LoadBool("SpitFire", false);
        spitIce = LoadBool("SpitIce", false);
        empJump = LoadBool("EmpJump", false);
        freezeBeamEarned = LoadBool("FreezeBeamEarned", false);

        musicVol = LoadFloat("MusicVol", 1f);
        sfxVol = LoadFloat("SFXVol", 1f);

        // Loading also applies the volumes to SoundManager, so SoundManager.instance must exist
        // whenever data is loaded.
        SoundManager.instance.SetMusicVol(musicVol);
        SoundManager.instance.SetSFXVol(sfxVol);

        controlMode = (SMW_ControlMode)LoadInt("ControlMode", (int)(SMW_ControlMode.Dpad));
    }
}
