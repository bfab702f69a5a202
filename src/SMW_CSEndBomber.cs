/*
 * On start, switches the HUD to cutscene mode, stops the music and points the camera at this
 * object, zooming to 1.25.
 */
using UnityEngine;

public class SMW_CSEndBomber : MonoBehaviour
{
    void Start()
    {
        SMW_HUDManager.instance.SetCutsceneMode(true);
        SoundManager.instance.StopMusic();
        SMW_PlayerCamera.instance.targetObj = transform;
        SMW_PlayerCamera.instance.zoomToSpeed = 1f;
        SMW_PlayerCamera.instance.zoomTo = 1.25f;
    }
}
