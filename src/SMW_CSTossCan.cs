/*
 * Throws a can when the sprite's ThrowCan animation reaches frame 5. It plays the toss sound and
 * instantiates prefabCan with randomized motion.
 */
using System;
using UnityEngine;

public class SMW_CSTossCan : MonoBehaviour
{
    public FigSprite sprite;
    public GameObject prefabCan;
    public string soundTossCan = "ThrowCan";

    void Start()
    {
        sprite.RegisterFrameDelegate(AnimFinished);
    }

    #region ANIM_FRAME_DELEGATES

    void AnimFinished(string inAnimSetName, string inAnimName, int inFrameNum)
    {
        switch (inAnimName)
        {
            case "ThrowCan":
                if (inFrameNum == 5)
                {
                    SoundManager.instance.PlaySFX(soundTossCan);
                    // The spawn point is fixed in world space, not relative to the thrower. xSpeed
                    // falls between -3.5 and -2, so the can always heads left, and spin is 15 to
                    // 45.
                    GameObject myObj = (GameObject)Instantiate(prefabCan,
                        new Vector3(-14, 25, 0),
                        Quaternion.Euler(new Vector3(0, 0, 50)));
                    SMW_WrapTransform myMove = myObj.GetComponent<SMW_WrapTransform>();
                    myMove.xSpeed = -2 + (-1.5f * UnityEngine.Random.value);
                    myMove.ySpeed = 1.5f;
                    myMove.spin = 15 + 30 * UnityEngine.Random.value;
                }
                break;
        }
    }

    #endregion
}
