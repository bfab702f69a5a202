/*
 * Points the shared player camera at the affected object when the event fires. When both zoom
 * values are set, it blends the camera zoom from zoom to zoomTo over the event and leaves it at
 * zoomTo when the event ends.
 */
using WellFired;

[USequencerEvent("FigCutscene/Player Camera")]
public class SMW_CSSetCamera : USEventBase {
	public bool hudCutsceneMode;
	public float zoom=-1;
	public float zoomTo=-1;
	public bool smoothFollow=true;

	public override void FireEvent() {
		if (hudCutsceneMode) {
		}

		if (SMW_PlayerCamera.instance!=null) {
			SMW_PlayerCamera.instance.smoothFollow=smoothFollow;
			SMW_PlayerCamera.instance.targetObj=AffectedObject.transform;
		}
	}

	public override void ProcessEvent(float deltaTime) {
		float progress=deltaTime/Duration;
		// -1 means unset, so both zoom values must be set for any zoom change. With zoom 2, zoomTo
		// 4 and progress 0.5, the camera zoom becomes 3.
		if (zoom!=-1 && zoomTo!=-1 && SMW_PlayerCamera.instance!=null) {
			SMW_PlayerCamera.instance.zoom=zoom+(zoomTo-zoom)*progress;
			SMW_PlayerCamera.instance.zoomTo=SMW_PlayerCamera.instance.zoom;
		}
	}

	public override void EndEvent() {
		if (!hudCutsceneMode) {
		}
		if (zoom!=-1 && zoomTo!=-1 && SMW_PlayerCamera.instance!=null) {
			SMW_PlayerCamera.instance.zoom=zoomTo;
			SMW_PlayerCamera.instance.zoomTo=SMW_PlayerCamera.instance.zoom;
		}
	}
}
