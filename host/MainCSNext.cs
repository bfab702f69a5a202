// The closing event of each intro sequence, just before its end: on the next frame it moves the cutscene on as
// the skip button does (the text part to the shooting, the shooting to the egg). A skip deactivates the group
// first, so a skipped sequence does not move on twice.
using UnityEngine;
using WellFired;

public class MainCSNext : USEventBase
{
	bool due;

	public override void FireEvent()
	{
		due = true;
	}

	void Update()
	{
		if (due)
		{
			due = false;
			SMW_CutsceneControl.instance.ButtonPress(string.Empty, null);
		}
	}
}
