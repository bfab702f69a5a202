/*
 * Cutscene event that, when fired, fetches the SMW_CutsceneActor component of the affected object.
 */
using WellFired;
using UnityEngine;

[USequencerEvent("FigCutscene/Walk To Point")]
public class SMW_WalkToPoint : USEventBase {
	public Transform target;
	
	public override void FireEvent() {
		SMW_CutsceneActor actor=AffectedObject.GetComponent<SMW_CutsceneActor>();

	}
	
	public override void ProcessEvent(float deltaTime) {
	}
}
