/*
 * When this object is destroyed, shows the FriendEaten speech bubble over RedNeck2 if it still
 * exists; RedNeck2 is found by name at start.
 */
using UnityEngine;

public class SMW_CSHick1SpeechTrigger : MonoBehaviour
{
    public GameObject hick2;

    void Start()
    {
        hick2 = GameObject.Find("RedNeck2");
    }

    void OnDestroy()
    {
        if (SMW_SpeechBubbleManager.instance == null)
        {
            return;
        }
        if (hick2 != null)
        {
            SMW_SpeechBubbleManager.instance.ShowSpeechBubble("Hick2", "FriendEaten", hick2.transform);
        }
    }
}
