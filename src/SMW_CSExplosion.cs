/*
 * Returns a pooled explosion to the ExplosionFX pool when its sprite animation finishes.
 */
using UnityEngine;

public class SMW_CSExplosion : MonoBehaviour
{
    public FigSprite sprite;

	void Start()
    {
        // Unity does not rerun Start when the pool reactivates this object, so the delegate is
        // registered once per instance.
        sprite.RegisterAnimFinishedDelegate(DieFromAnimFinish);
	}

    void Despawn()
    {
        PoolManager.Pools["ExplosionFX"].Despawn(transform);
    }

    #region ANIM_FRAME_DELEGATES

    public void DieFromAnimFinish(string inAnimSetName, string inAnimName)
    {
        Despawn();
    }
    #endregion
}
