/*
 * Shows the text in a speech bubble tied to the affected object's transform when the event fires,
 * and deactivates the bubble when the event ends.
 */
using WellFired;
using UnityEngine;

[USequencerEvent("FigCutscene/Speech Bubble")]
public class SMW_CSSpeechBubble : USEventBase {
	public string text;
	
	public override void FireEvent() {
		MonoSingleton<SMW_SpeechBubbleManager>.instance.CSSpeechBubble(text, AffectedObject.transform);
	}
	
	public override void ProcessEvent(float deltaTime) {
	}
	
	public override void EndEvent() {
		MonoSingleton<SMW_SpeechBubbleManager>.instance.CSSpeechBubbleDeactivate();
	}
}
