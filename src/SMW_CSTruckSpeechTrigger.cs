/*
 * Looks up both rednecks by name at start and, when the truck is destroyed, shows the
 * TruckDestroyed bubble over one that is still present.
 */
using UnityEngine;

public class SMW_CSTruckSpeechTrigger : MonoBehaviour
{
    public GameObject hick1;
    public GameObject hick2;

    void Start()
    {
        hick1 = GameObject.Find("RedNeck1");
        hick2 = GameObject.Find("RedNeck2");
        SoundManager.instance.PlaySFX("Truck - Idle", 1f, transform);
    }

    void OnDestroy()
    {
        // OnDestroy also runs when the scene unloads; this check skips the bubble when the manager
        // instance is null.
        if (SMW_SpeechBubbleManager.instance == null)
        {
            return;
        }

        // Only one bubble shows: RedNeck1 speaks if it still exists, otherwise RedNeck2.
        if (hick1 != null)
        {
            SMW_SpeechBubbleManager.instance.ShowSpeechBubble("Hick1", "TruckDestroyed", hick1.transform);
        }
        else if (hick2 != null)
        {
            SMW_SpeechBubbleManager.instance.ShowSpeechBubble("Hick2", "TruckDestroyed", hick2.transform);
        }
    }
}
