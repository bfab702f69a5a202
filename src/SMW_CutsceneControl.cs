/*
 * Runs the level's cutscene flow. At start it either plays the classic intro or goes straight to
 * the egg, and button presses skip the intro one stage at a time. It also starts the ending after
 * a delay, starts the boss music after a delay and shows a timed warning. Other scripts reach it
 * through the static instance; the falling nuke, for example, calls StartEnding. Delayed steps use
 * Invoke with method names as strings, so renaming those methods silently stops them.
 */
using UnityEngine;
using WellFired;

public class SMW_CutsceneControl : FigInputResponder
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; it is null when no controller is in the scene.
    /// </summary>
    public static SMW_CutsceneControl instance;

    public bool debugSkip;
    public GameObject buttonSkip;

    public GameObject egg;
    public GameObject warningObject;

    public USSequencer csClassicIntroTextSequence;
    public GameObject csClassicIntroTextGroup;
    public USSequencer csClassicIntroShootSequence;
    public GameObject csClassicIntroShootGroup;
    public USSequencer csClassicEndingSequence;
    public GameObject csClassicEndingGroup;

    public USSequencer csXmasIntroTextSequence;
    public GameObject csXmasIntroTextGroup;
    public USSequencer csXmasIntroJerkSequence;
    public GameObject csXmasIntroJerkGroup;
    public USSequencer csXmasEndingSequence;
    public GameObject csXmasEndingGroup;

    public USSequencer csXmas2IntroTextSequence;
    public GameObject csXmas2IntroTextGroup;
    public USSequencer csXmas2IntroLunchSequence;
    public GameObject csXmas2IntroLunchGroup;

    public USSequencer csXmas2BossIntroSequence;
    public GameObject csXmas2BossIntroGroup;

    public void Awake()
    {
        instance = this;
    }

    public void OnDestroy()
    {
        instance = null;
    }

    public void StartEnding()
    {
        SMW_HUDManager.instance.SetCutsceneMode(true);
        csClassicEndingGroup.active = true;
        // The end screen appears 3 seconds after the ending group is activated.
        Invoke("PlayEnding", 3f);
    }

    public void PlayEnding()
    {
        SMW_HUDManager.instance.endScreen.Show();
    }

    public void StartBossIntro()
    {
        // Cutscene mode and the boss music start only after a 4-second delay.
        Invoke("StartBossIntroAfterTimer", 4f);
    }

    public void StartBossIntroAfterTimer()
    {
        SMW_HUDManager.instance.SetCutsceneMode(true);
        SoundManager.instance.PlayMusic("BGM - Boss Fight");
    }

    public void EnableWarning()
    {
        // The skip button is hidden while the warning shows, and the warning hides itself after 4
        // seconds.
        buttonSkip.active = false;
        warningObject.active = true;
        Invoke("DisableWarning", 4f);
    }

    public void DisableWarning()
    {
        warningObject.active = false;
    }

    public void Start()
    {
        // Data is loaded here explicitly because Unity does not order Start calls across objects,
        // so the data manager's own Start may not have run yet.
        SMW_DataManager.instance.Load();

        // Time attack always skips the intro by setting the debugSkip flag.
        if (SMW_DataManager.instance.gameMode == SMW_GameMode.TimeAttack)
        {
            debugSkip = true;
        }
        // The intro plays only on level 1 with showIntro set and no skip; level 2, for example,
        // always goes straight to the egg.
        if (SMW_DataManager.instance.level == 1 && SMW_DataManager.instance.showIntro && !debugSkip)
        {
            SMW_HUDManager.instance.SetCutsceneMode(true);
                
            csClassicIntroTextGroup.active = true;
            csClassicIntroTextSequence.Play();

            SoundManager.instance.PlayMusic("BGM - Retry");

            buttonSkip.active = true;
        }
        else
        {
            egg.active = true;
                
            // The camera snaps to the egg: smooth follow is off and zoom equals zoomTo, so there
            // is no zoom-in.
            SMW_PlayerCamera.instance.targetObj = egg.transform;
            SMW_PlayerCamera.instance.smoothFollow = false;
            SMW_PlayerCamera.instance.zoom = 2f;
            SMW_PlayerCamera.instance.zoomTo = 2f;
        }
    }

    /// <summary>
    /// Skips the intro in two stages. During the text sequence, it jumps that sequence to its end
    /// and starts the shoot sequence. During the shoot sequence, it jumps to the end and enters the
    /// egg state. A press when neither is playing does nothing.
    /// </summary>
    public override void ButtonPress(string inID, FigButton inButton)
    {
        Debug.Log("SKIP");
        
        if (csClassicIntroTextSequence.IsPlaying == true)
        {
            //Seek to end of seq...
            csClassicIntroTextSequence.SkipTimelineTo(csClassicIntroTextSequence.Duration);
            //Make it stop.
            csClassicIntroTextSequence.Stop();
            csClassicIntroTextGroup.active = false;
            csClassicIntroShootGroup.SetActiveRecursively(true);
            csClassicIntroShootSequence.Play();
        }
        else if (csClassicIntroShootSequence.IsPlaying == true)
        {
            csClassicIntroShootSequence.SkipTimelineTo(csClassicIntroShootSequence.Duration);
            // Leaves the scene in the same egg and camera state as the no-intro path in Start, and
            // clears any cutscene speech bubbles.
            csClassicIntroTextGroup.active = false;
            csClassicIntroShootGroup.active = false;
            buttonSkip.active = false;
            
            egg.active = true;
                
            SMW_PlayerCamera.instance.targetObj = egg.transform;
            SMW_PlayerCamera.instance.smoothFollow = false;
            SMW_PlayerCamera.instance.zoom = 2f;
            SMW_PlayerCamera.instance.zoomTo = 2f;
            MonoSingleton<SMW_SpeechBubbleManager>.instance.CSSpeechBubbleDeactivate();

        }
    }
}
