/*
 * Plays the shoot sound on frame 2 of the sprite's Shoot animation. The registered delegate is
 * called for every frame of every animation, so the switch and the frame test filter it down.
 */
using UnityEngine;

public class SMW_CSShootSound : MonoBehaviour
{
    public string soundShoot = "Shotgun";
    public FigSprite sprite;

    void Start()
    {
        sprite.RegisterFrameDelegate(AnimFinished);
    }

    #region ANIM_FRAME_DELEGATES

    void AnimFinished(string inAnimSetName, string inAnimName, int inFrameNum)
    {
        switch (inAnimName)
        {
            case "Shoot":
                if (inFrameNum == 2)
                {
                    SoundManager.instance.PlaySFX(soundShoot);
                }
                break;
        }
    }
    #endregion
}
