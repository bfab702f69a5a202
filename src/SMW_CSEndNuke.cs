/*
 * Drives a falling bomb in the ending. On start it takes the camera, plays the nuke sound and, if
 * it is above y = 0, starts falling. Once it reaches y = 0 it keeps sinking under fixed motion
 * values and sets off repeated explosions. When transitionDelay runs out it starts the ending
 * cutscene and destroys itself. The first WojiraMouth or Player contact damages the player once.
 */
using UnityEngine;

public class SMW_CSEndNuke : SMW_WrapTransform
{
    public SMW_PlayerCamera playerCam;
    Transform myTransform;
    FigSprite sprite;

    public int damageAmount = 1;
    public string landSound;
    public string landAnim;
    public string explodeSound;
    public bool isFalling;
    public bool isParachute;
    public bool explodeOnLand;
    public float CSin;
    public float transitionDelay;

    float life;

    bool hitWorm;

    override public void Start()
    {
        base.Start();
        playerCam = SMW_PlayerCamera.instance;

        myTransform = transform;

        sprite = GetComponent<FigSprite>();

        playerCam.targetObj = transform;
        playerCam.zoomToSpeed = 1f;
        playerCam.zoomTo = 2f;
        SoundManager.instance.PlaySFX("Wpn - Nuke", 1f, transform);
        // Only an object that starts above ground falls. One spawned at or below y = 0 never sets
        // isFalling, so PumpUpdate does nothing beyond the base update.
        if (myTransform.position.y > 0)
        {
            isFalling = true;
            sprite.SetAnimWithName("Fall", false, 1);
        }
    }

    override public void PumpUpdate(float deltaTime)
    {
        base.PumpUpdate(deltaTime);
        if (isFalling == true)
        {
            // Movement is unpaused on every update while falling.
            pauseMovement = false;
            if (myTransform.position.y <= 0)
            {
                gravity = -0.1f;
                vY = -4f;
                // life grows by speedPercent per update. With a step of 1 it runs 1, 2, 3… and an
                // explosion fires every third update. Smaller steps leave (int)life on a multiple
                // of 3 for several updates, and each of those fires; the first update with a step
                // under 1 also fires, since (int)life is 0.
                life += FigGame.instance.speedPercent;
                if ((int)(life) % 3 == 0)
                {
                    MonoSingleton<SMW_FXManager>.instance.Play("Explosion", transform.position);
                    SoundManager.instance.PlaySFX("Vehicle - Explosion", transform.position);
                }

                if (transitionDelay <= 0)
                {
                    SMW_CutsceneControl.instance.StartEnding();
                    DestroyWithFX();
                }
                else
                {
                    transitionDelay -= deltaTime;
                }
            }
        }
    }

    override public void OnSpawned()
    {
        base.OnSpawned();
        // Pooled objects are reused, so the one-hit guard is reset on every spawn.
        hitWorm = false;
    }

    override public void DestroyFX()
    {
        if (explodeSound != string.Empty)
        {
            SoundManager.instance.PlaySFX(explodeSound, transform.position);
        }
        else
        {
            SoundManager.instance.PlaySFX("Obj - Rocket Explosion", transform.position);
        }
        MonoSingleton<SMW_FXManager>.instance.Play("Explosion", transform.position);
    }

    /// <summary>
    /// Only a WojiraMouth or Player contact subtracts damageAmount from the player and destroys
    /// the nuke. hitWorm blocks repeats until the next spawn.
    /// </summary>
    void OnTriggerEnter(Collider inCollider)
    {
        if (hitWorm == true || (inCollider.tag != "WojiraMouth" && inCollider.tag != "Player"))
        {
            return;
        }
        hitWorm = true;
        SMW_Player.instance.SubHealth(damageAmount);
        DestroyWithFX();
    }
}
