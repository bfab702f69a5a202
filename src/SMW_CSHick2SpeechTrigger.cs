/*
 * When this object is destroyed, shows the FriendEaten speech bubble over RedNeck1 if it still
 * exists; RedNeck1 is found by name at start.
 */
using UnityEngine;

public class SMW_CSHick2SpeechTrigger : MonoBehaviour
{
    public GameObject hick1;

    void Start()
    {
        hick1 = GameObject.Find("RedNeck1");
    }

    void OnDestroy()
    {
        if (SMW_SpeechBubbleManager.instance == null)
        {
            return;
        }
        if (hick1 != null)
        {
            SMW_SpeechBubbleManager.instance.ShowSpeechBubble("Hick1", "FriendEaten", hick1.transform);
        }
    }
}
