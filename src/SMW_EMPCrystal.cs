/*
 * Handles a pickup that only reacts to colliders tagged WojiraMouth. On contact it plays the
 * pickup sound, adds an EMP charge to the player and destroys itself, bursting into ten
 * EMPCrystalExplode debris quads.
 */
using UnityEngine;

public class SMW_EMPCrystal : SMW_WrapTransform
{
    void OnTriggerEnter(Collider inCollider)
    {
        if (inCollider.tag != "WojiraMouth")
        {
            return;
        }

        SoundManager.instance.PlaySFX("Pickup - Purple Crystal");

        SMW_Player.instance.IncreaseEMPCharges();
        DestroyWithFX();
    }

    public override void DestroyFX()
    {
        FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(transform.position, 10, "EMPCrystalExplode");
    }
}
