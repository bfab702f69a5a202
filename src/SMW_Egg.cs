/*
 * Runs the egg-cracking step before play. The HUD's A button is routed here, and each press
 * damages the egg; with maxHP 4, four presses hatch it. Hatching sprays debris at medium quality
 * or higher and moves the camera, controls and HUD to the player. It then activates the spawner
 * and the player, unpauses the game and removes the egg half a second later.
 */
using System;
using UnityEngine;

public class SMW_Egg : FigInputResponder
{
    #region CODE_UPDATE
    public bool debugSkip;
    public FigSpriteAnimationSet mechaEggAnimSet;
    #endregion
    public SMW_Spawner spawner;
    public SMW_Player player;
	public FigSprite sprite;
	public FigTween tween;
	public GameObject debrisObject;
	float HP = 4f;
    int damageStateNum = 3;
    float maxHP = 4f;

	public void Start ()
    {
        #region CODE_UPDATE
        // Mecha worms swap in their own egg animation set before anything plays.
        WormType type = SMW_DataManager.instance.wormType;

        if(type == WormType.Mecha)
        {
            sprite.cAnimSet = mechaEggAnimSet;
            sprite.SetAnimWithName("Idle");
        }
        #endregion

		SoundManager.instance.StopMusic();
		SMW_HUDManager.instance.AssignControlsTarget(this);
        SMW_HUDManager.instance.SetCutsceneMode(false);
        SMW_HUDManager.instance.HideGameplayHUD();
        SMW_HUDManager.instance.HideDPAD();
        SMW_HUDManager.instance.HideButtonB();
        SMW_HUDManager.instance.SetButtonALabel("Crack Egg");
        // With debugSkip, HP is zeroed and a press is simulated, so the first decrement takes HP
        // to -1 and the egg hatches at once.
        if (debugSkip == true)
        {
            HP = 0;
            ButtonPress(string.Empty, null);
        }
    }

   override public void ButtonPress(string inID, FigButton inButton)
    {
        HP--;
		SoundManager.instance.PlaySFX("Worm - Egg Break");
		if (HP <= 0)
        {
			SoundManager.instance.PlaySFX("Worm - Egg Break End");
            // The extra explosion sound and the debris are produced only at medium quality or
            // above.
            if (FigQualityManager.instance.currentQuality >= FigQualityLevel.Medium)
            {
                SoundManager.instance.PlaySFX("Vehicle - Explosion");
            }
            sprite.SetAnimWithName("Explode");
            MonoSingleton<SMW_FXManager>.instance.Play("Explosion", transform.position);
            if (FigQualityManager.instance.currentQuality >= FigQualityLevel.Medium)
            {
                for (int i = 0; i < 10; i++)
                {
                    GameObject piece = (GameObject)Instantiate(debrisObject, transform.position, Quaternion.identity);
                    SMW_WrapTransform myMove = piece.GetComponent<SMW_WrapTransform>();
                    #region CODE_UPDATE
                    if(SMW_DataManager.instance.wormType == WormType.Wojira){
                        // Rounding Random.value gives 0 or 1, which picks between two piece
                        // animations, for example WojiraEgg0 or WojiraEgg1. Other worm types keep
                        // the prefab's animation.
                        piece.GetComponent<FigSprite>().SetAnimWithName("WojiraEgg" + Mathf.Round(UnityEngine.Random.value));
                    }
                    else if(SMW_DataManager.instance.wormType == WormType.Mecha){
                        piece.GetComponent<FigSprite>().SetAnimWithName("MechaEgg" + Mathf.Round(UnityEngine.Random.value));
                    }
                    #endregion
                    // The integer Range gives 0 to 14, and a random sign follows. Spin opposes the
                    // horizontal direction at eight times its size, so xSpeed 10 gives spin -80.
                    // ySpeed is 10 to 14.
                    myMove.xSpeed = UnityEngine.Random.Range(0, 15);
                    myMove.xSpeed *= UnityEngine.Random.value < 0.5f ? 1 : -1;
                    myMove.spin = myMove.xSpeed * -8;
                    myMove.ySpeed = UnityEngine.Random.Range(10, 15);
                    myMove.bounciness = 0;
                }
            }

            #region CODE_UPDATE

            SMW_PlayerCamera.instance.zoomTo = 1f;
            SMW_PlayerCamera.instance.targetObj = player.transform;
            SMW_PlayerCamera.instance.smoothFollow = false;
            // Gameplay starts here: the spawner and the player are turned on and the game is
            // unpaused.
            spawner.active = true;
            SMW_HUDManager.instance.ShowGameplayHUD();
            SMW_HUDManager.instance.AssignControlsTarget(player);
            player.active = true;

            FigGame.instance.UnpauseGame();

            // The egg remains for 0.5 seconds, during which its Explode animation plays, before it
            // is destroyed.
            Destroy(gameObject, 0.5f);

            #endregion
        }
        else
        {
            // Picks Break1–Break3 from the damage taken. With maxHP 4 and 3 states, HP 3 gives
            // ceil(0.75) = 1, HP 2 gives ceil(1.5) = 2 and HP 1 gives ceil(2.25) = 3.
            sprite.SetAnimWithName("Break" + Mathf.Ceil((1 - (HP / maxHP)) * damageStateNum));
			tween.PlayEvent("Wiggle");
        }
    }
}
