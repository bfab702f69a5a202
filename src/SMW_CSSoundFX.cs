/*
 * Plays the named sound effect once when the event fires, at targetPosition if one is assigned or
 * else at the affected object's position; processing and ending do nothing.
 */
using WellFired;
using UnityEngine;

[USequencerEvent("FigCutscene/Play SFX")]
public class SMW_CSSoundFX : USEventBase {
	public string fxName;
	public Transform targetPosition;

	public override void FireEvent() {
		if (targetPosition==null) {
			SoundManager.instance.PlaySFX(fxName, AffectedObject.transform.position);
		} else {
			SoundManager.instance.PlaySFX(fxName, targetPosition.position);
		}
	}

	public override void ProcessEvent(float deltaTime) {
	}

	public override void EndEvent() {
	}
}
