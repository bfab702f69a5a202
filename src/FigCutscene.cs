/*
 * Plays cutscenes made of named sets of ordered actions. ChangeCutsceneSet selects a set and
 * enters its first action. Each frame, Update asks QueryItem whether the current action is still
 * running. Once it isn't, Update exits it and enters the next, recursing so that actions which
 * finish at once chain within one frame. Dialog actions last while the dialog box reports an
 * active dialog, waits count down waitTime, and other types end immediately.
 */
using UnityEngine;

[System.Serializable]
public class FigCutsceneSet : FigEditableArrayItemBase
{	
	public FigCutsceneItem[]	actions;
	public bool					actionsCollapsed;
}

[System.Serializable]
public class FigCutsceneItem : FigEditableArrayItemBase
{
	public FigCutsceneEventType	eventType;
	public string				dialogSet = string.Empty;
	public Transform			destinationTransform;
	public float				moveSpeed;
	public GameObject			targetActor;
	public float				waitTime;
	public float				waitTimer;
	
	/// <summary>
	/// Copies the configured fields; waitTimer keeps its default because EnterItem sets it.
	/// </summary>
	public override object Clone ()
	{
		return new FigCutsceneItem{name = this.name, 
			eventType = this.eventType, destinationTransform = this.destinationTransform, moveSpeed = this.moveSpeed, targetActor = this.targetActor,
			waitTime = this.waitTime, dialogSet = this.dialogSet
		};
	}
}

public class FigCutscene : MonoBehaviour
{
	// List
	public FigCutsceneSet[]	cutsceneSets;
	public bool				cutsceneSetsCollapsed;
	
	// Current
	public FigCutsceneSet	activeCutsceneSet;
	
	public int			cActionID;

	public bool			activeCutscene;
	
	public string defaultCutsceneSet = "Intro Cutscene";
	
	// Start the default cutscene
	public void InitCutscene()
	{	
		ChangeCutsceneSet(defaultCutsceneSet);
	}
	
	void Update()
	{
		if (activeCutscene)
		{
			if (!QueryItem(activeCutsceneSet.actions[cActionID]))
			{
				ExitItem(activeCutsceneSet.actions[cActionID]);
				cActionID++;
				if (cActionID <= activeCutsceneSet.actions.Length - 1)
				{
					EnterItem(activeCutsceneSet.actions[cActionID]);
					Update();
				}
				else
				{
					activeCutsceneSet = null;
					cActionID = 0;
					
					activeCutscene = false;
				}
			}
		}
	}
	
	public void ChangeCutsceneSet(string inName)
	{
		Debug.Log("Change to cutscene set: " + inName);
		// Find
		foreach (FigCutsceneSet c in cutsceneSets)
		{
			if (c.name == inName)
			{
				activeCutsceneSet = c;
				cActionID = 0;
				// A matching set must have at least one action, since the first one is entered
				// straight away.
				EnterItem(activeCutsceneSet.actions[cActionID]);
				activeCutscene = true;
				return;
			}
		}
		Debug.Log("Error: Couldn't find cutscene set " + inName);
	}
	
	void ExitItem(FigCutsceneItem inItem)
	{
		// isRed is set while an item is current and cleared when it ends.
		inItem.isRed = false;
	}
	
	void EnterItem(FigCutsceneItem inItem)
	{
		inItem.isRed = true;
		
		switch (inItem.eventType)
		{
		case FigCutsceneEventType.DIALOG:
			FigDialogBox.instance.ChangeDialogSet(inItem.dialogSet);
			break;
		case FigCutsceneEventType.WAIT:
			inItem.waitTimer = inItem.waitTime;
			break;
		}
	}
	
	bool QueryItem(FigCutsceneItem inItem)
	{
		switch (inItem.eventType)
		{
		case FigCutsceneEventType.DIALOG:
			return FigDialogBox.instance.activeDialog;
		case FigCutsceneEventType.WAIT:
			// Decrements, then tests: waitTime 1 with 0.5-second frames gives 0.5, 0, then -0.5,
			// so the wait ends on the third frame.
			return ((inItem.waitTimer -= Time.deltaTime) >= 0.0f);
		}
		
		return false;
	}
	
	void RunItem(FigCutsceneItem inItem)
	{
	}
}
