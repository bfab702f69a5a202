/*
 * Runs a per-frame, priority-ordered state machine over designer-authored entries. A machine holds
 * named sets of FigStateEntry trees with one set active at a time, and each frame walks the active
 * set in array order until an entry claims the frame. Entries bind by name to actions and queries
 * registered on the sibling FigState, and to FigStateVariables searched locally and then up the
 * inheritBase chain. At start, INJECT entries are replaced by matching entries from another
 * machine's "Inject" set. ExitState and ActivateState keep currentState, each parent's
 * currentSubState and the isRed active flags in step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One state node. The *Name strings are designer input that InitEntry resolves into the action,
/// query and variable-dictionary fields. parentEntry links a sub-state back, so lookups and
/// activation know which level they act on.
/// </summary>
[System.Serializable]
public class FigStateEntry : FigEditableArrayItemBase
{
	public string 					injectID 				= "Base";
	public FigStateType				stateType;
	public FigStateMachine			injectMachine;
	/// <summary>
	/// Matched against a host machine's allowedInjectionIDs; an entry or sub-state survives
	/// injection only if it shares at least one ID.
	/// </summary>
	public string[]					injectIDs;

	public FigStateEnterType		enterType;
	public FigStateExitType			exitType;

	public string					callStateName			= string.Empty;

	public string					enterActionName 		= string.Empty;
	public FigStateAction 			enterAction;
	public FSVDict					enterActionVars;
	public string					exitActionName			= string.Empty;
	public FigStateAction			exitAction;
	public FSVDict					exitActionVars;

	public string					enterQueryName			= string.Empty;
	public FigStateQuery			enterQuery;
	public FSVDict					enterQueryVars;
	public string					exitQueryName 			= string.Empty;
	public FigStateQuery			exitQuery;
	public FSVDict					exitQueryVars;

	public string					updateActionName		= string.Empty;
	public FigStateAction			updateAction;
	public FSVDict					updateActionVars;
	
	public string					changeSetAtExit			= string.Empty;
	/// <summary>
	/// Names a top-level state to activate after this entry exits; empty or "None" means no switch.
	/// setSubStateAtExit is honoured only for nested entries.
	/// </summary>
	public string					setStateAtExit			= string.Empty;
	public string					setSubStateAtExit		= string.Empty;

	/// <summary>
	/// Seconds a DELAY-exit entry stays current; copied into delayTimer on activation and when a
	/// state set is changed.
	/// </summary>
	public float					delayTime;
	
	[HideInInspector]
	public FigStateEntry			parentEntry;
	[HideInInspector]
	public FigStateEntry			currentSubState;
	public FigStateEntry[] 			subStates;
	public bool						subStatesCollapsed;

	[HideInInspector]
	public bool						ranOnce				= false;
	[HideInInspector]
	public float					delayTimer			= 0f;
	[HideInInspector]
	public FigState					stateClass;
	[HideInInspector]
	public FigStateCaller			state;
	[HideInInspector]
	public bool 					injectIDsCollapsed;
	
	/// <summary>
	/// Returns true as soon as any of this entry's IDs appears in inList; a null injectIDs array
	/// means it can never inject.
	/// </summary>
	public bool CanInjectWithList(List<string> inList)
	{
		if(injectIDs == null)
		{
			return false;
		}
		List<string> theseIDs = new List<string>(injectIDs);
		foreach(string inID in theseIDs)
		{
			if(inList.Contains(inID))
			{
				return true;
			}
		}
		return false;
	}
}

[System.Serializable]
public class FigStateEntrySet : FigEditableArrayItemBase
{
	/// <summary>
	/// Top-level entries, tried in this order each frame; switching to the set runs Init on the
	/// FigState components named in initClassesOnChange.
	/// </summary>
	public FigStateEntry[] 	states;
	public bool 			statesCollapsed;
	public string[]			initClassesOnChange;
	
	[HideInInspector]
	public string			setStateName;
	[HideInInspector]
	public bool				resetSetState;
	
	public string			initialStateName		= string.Empty;
}

[System.Serializable]
public class FigStateAllowedInjectID : FigEditableArrayItemBase
{
	public string injectID = string.Empty;
}
	
/// <summary>
/// A machine marked injectable serves only as a template: Start and Update return at once for it.
/// </summary>
public class FigStateMachine : MonoBehaviour
{
	public string						initialStateSetName;
	public FigState						figState;
	
	public bool							injectable			= false;
	/// <summary>
	/// Fallback source for variables missing from stateVariables; lookups follow the chain of
	/// bases.
	/// </summary>
	public FigStateMachine				inheritBase;
	public string[]						allowedInjectionIDs;
	public bool							allowedInjectionIDsCollapsed;
	
	public FigStateEntrySet[] 			stateSets;
	public bool							stateSetsCollapsed;
	
	[HideInInspector]
	public FigStateEntrySet				cStateSet;
	[HideInInspector]
	public FigState[]					stateComponents;
	
	public FigStateVariable[]			stateVariables;
	public bool 						stateVariablesCollapsed;
	
	public string						previousStateName;
	public string						activeStateSetName;
	public string						activeStateName;
	public string						exitStateName; 
	
	/// <summary>
	/// The active top-level entry, or null; nested levels track theirs in each parent's
	/// currentSubState.
	/// </summary>
	public FigStateEntry				currentState;
	
	/// <summary>
	/// When true, entering an entry expands it in the inspector and exiting restores its earlier
	/// collapsed flag.
	/// </summary>
	public bool							debugAutoCollapse = true;

	void Start()
	{
		if(injectable) return;
		figState				= gameObject.GetComponent<FigState>();
		
		// Injection pass: in each set, every INJECT entry is removed, and the template's
		// qualifying "Inject" entries are inserted in that entry's place.
		foreach(FigStateEntrySet ss in stateSets)
		{
			List<FigStateEntry> sl = new List<FigStateEntry>();
			for(int i=0; i < ss.states.Length; i++)
			{
				sl.Add(ss.states[i]);	
			}
			
			int index = 0;
			foreach(FigStateEntry se in ss.states)
			{
				if(se.stateType == FigStateType.INJECT)
				{
					sl.Remove(se);
					// Instantiates the template machine, reads its "Inject" set and then destroys
					// the copy; only the entry objects taken from that set are kept.
					FigStateMachine whyWorking = (FigStateMachine)Instantiate(se.injectMachine);
					
					FigStateMachine frickYeah = whyWorking.GetComponent<FigStateMachine>();
					frickYeah.Start();
					FigStateEntrySet injectStateSet = frickYeah.GetStateSetWithName("Inject");
					Destroy(whyWorking.gameObject);
					
					List<FigStateEntry> ss2 = new List<FigStateEntry>();
					List<string> baseIDList = new List<string>(allowedInjectionIDs);
					for(int i=0; i < injectStateSet.states.Length; i++)
					{
						List<FigStateEntry> sl2 = new List<FigStateEntry>();
						// A top-level inject entry qualifies when it shares an ID with
						// allowedInjectionIDs, and its subStates array is then rebuilt to keep
						// only sub-states that also share one. Example: allowed {"A"}, entry IDs
						// {"A","B"}, sub-states tagged {"B"} and {"A"} gives the entry with just
						// the second sub-state.
						List<string> injectIDList = new List<string>(injectStateSet.states[i].injectIDs);
						foreach(string baseID in baseIDList)
						{
							if(injectIDList.Contains(baseID))
							{
								foreach(FigStateEntry substate in injectStateSet.states[i].subStates)
								{
									injectIDList = new List<string>(substate.injectIDs);
									foreach(string baseID2 in baseIDList)
									{
										if(injectIDList.Contains(baseID2))
										{
											sl2.Add(substate);
											break;
										}
									}
								}
								injectStateSet.states[i].subStates = sl2.ToArray();
								
								ss2.Add(injectStateSet.states[i]);
								// Stops checking further base IDs so that a qualifying entry is
								// added only once.
								break;
							}
						}
					}
					sl.InsertRange(index, ss2);
					index += ss2.Count - 1;
				}
				index++;
			}
			
			ss.states = sl.ToArray();
		}
				
		// Registration has to come before InitEntry, because InitEntry resolves names against what
		// RegisterStates put into the FigState.
		figState.ClearStates();
		figState.RegisterStates();
		figState.Init();
		
		foreach(FigStateEntrySet set in stateSets)
		{
			foreach(FigStateEntry entry in set.states)
			{
				InitEntry(entry, figState);
			}
		}
		ChangeStateSet(initialStateSetName != string.Empty ? initialStateSetName : stateSets[0].name);
	}
	
	/// <summary>
	/// Resolves one entry's query and action names into delegates and builds each variable
	/// dictionary. It then recurses into sub-states after setting their parentEntry, which the
	/// "*"-scoped variable names depend on.
	/// </summary>
	void InitEntry(FigStateEntry cStateEntry, FigState inFigState)
	{
		//queries
		cStateEntry.enterQuery 		= inFigState.GetQueryWithName(cStateEntry.enterQueryName);
		if(cStateEntry.enterQuery != null)
		{
			cStateEntry.enterQueryVars = GetActionVarsForEntry(cStateEntry, cStateEntry.enterQuery.registerVars);
		}
		cStateEntry.exitQuery 		= inFigState.GetQueryWithName(cStateEntry.exitQueryName);
		if(cStateEntry.exitQuery != null)
		{
			cStateEntry.exitQueryVars = GetActionVarsForEntry(cStateEntry, cStateEntry.exitQuery.registerVars);
		}
		
		//actions
		cStateEntry.enterAction 	= inFigState.GetActionWithName(cStateEntry.enterActionName);
		if(cStateEntry.enterAction != null)
		{
			cStateEntry.enterActionVars = GetActionVarsForEntry(cStateEntry, cStateEntry.enterAction.registerVars);
		}
		cStateEntry.exitAction 		= inFigState.GetActionWithName(cStateEntry.exitActionName);
		if(cStateEntry.exitAction != null)
		{
			cStateEntry.exitActionVars = GetActionVarsForEntry(cStateEntry, cStateEntry.exitAction.registerVars);
		}
		cStateEntry.updateAction 	= inFigState.GetActionWithName(cStateEntry.updateActionName);
		if(cStateEntry.updateAction != null)
		{
			cStateEntry.updateActionVars = GetActionVarsForEntry(cStateEntry, cStateEntry.updateAction.registerVars);
		}

		//subStates
		if(cStateEntry.subStates != null)
		{
			foreach(FigStateEntry subState in cStateEntry.subStates)
			{
				subState.parentEntry = cStateEntry;
				InitEntry(subState, inFigState);
			}		
		}
	}
	
	public void ChangeStateSet(string inName, bool inInit = true)
	{
		// The loop returns once a match is found, so delay timers of top-level entries are reset
		// in every set visited up to and including the match.
		foreach(FigStateEntrySet state in stateSets)
		{
			foreach(FigStateEntry entry in state.states)
			{
				entry.delayTimer = entry.delayTime;
			}

			if(state.name == inName)
			{
				// Clears the active flag on the old set's top-level entries and on the old set
				// itself before the new set is marked.
				if(cStateSet != null)
				{
					foreach(FigStateEntry entry in cStateSet.states)
					{
						entry.isRed = false;
					}
				}
				
				Debug.Log("Changing State Set on " + gameObject.name + " to " + inName);
				activeStateSetName = inName;
				
				if(cStateSet != null)
				{
					cStateSet.isRed = false;	
				}
				cStateSet = state;
				cStateSet.isRed = true;
				currentState = null;
				activeStateName = string.Empty;

				if(inInit)
				{	
					// Each name is resolved with GetComponent(string) and cast to FigState; a
					// missing component is logged and skipped.
					foreach(string className in state.initClassesOnChange)
					{
						FigState classs = (FigState)gameObject.GetComponent(className);
						if(classs == null)
						{
							Debug.Log("Error initing class " + className + " on " + gameObject.name + " in changing to state set " + activeStateSetName);	
						}
						else
						{
							classs.Init();
						}
					}
				}
				state.setStateName 	= state.initialStateName;
				return;
			}
		}
		
		// No set matched: the machine is left with no active set, so Update returns at once until
		// a valid set is chosen.
		activeStateSetName 	= string.Empty;
		cStateSet 			= null;
		Debug.Log("Error on " + gameObject.name + ": Unable to change State Set to " + inName);
	}

	public FSVDict GetActionVarsForEntry(FigStateEntry inEntry, Delegate_RegisterVars inRegisterVars)
	{
		// Stays null when the action or query registered no variable provider.
		FSVDict vars = null;
		if(inRegisterVars != null)
		{
			vars = new FSVDict();
			// A provided name may start with "*." to scope it to this entry, followed by a type
			// letter F, I, S or B, which is stripped. Example: "*.FSpeed" on sub-state Run under
			// Move becomes key "Speed", looked up as "Move.Run.Speed", while "IHealth" becomes key
			// "Health", looked up as "Health". A name that starts with no type letter is used
			// whole.
			string[] actionVars = inRegisterVars();
			foreach(string inName in actionVars)
			{
				string finalName = inName;
				finalName		 = finalName.Replace("*.", string.Empty);
				FigStateVariableType type = FigStateVariableType.Float;
				// Reading the first character requires every provided name to be non-empty after
				// "*." is removed.
				switch(finalName[0])
				{
					case 'F':
						type = FigStateVariableType.Float;
						finalName = finalName.Remove(0, 1);
						break;
					case 'I':
						type = FigStateVariableType.Int;
						finalName = finalName.Remove(0, 1);
						break;
					case 'S':
						type = FigStateVariableType.String;
						finalName = finalName.Remove(0, 1);
						break;
					case 'B':
						type = FigStateVariableType.Bool;
						finalName = finalName.Remove(0, 1);
						break;
				}
				
				string searchName = finalName;
				if(inName[0] == '*')
				{
					string stateString = string.Empty;
					if(inEntry.parentEntry != null)
					{
						stateString = inEntry.parentEntry.name+".";
					}
					stateString		+= inEntry.name;
					searchName 		= stateString+"."+finalName;				
				}

				// Names with no matching variable are left out of the dictionary. Found variables
				// are stored by reference, so an action that calls Set changes the machine's own
				// variable. Two provided names that reduce to the same key make Add throw.
				FigStateVariable var = GetStateVariableWithName(searchName);
				if(var != null)
				{
					vars.Add(finalName, var);
				}
			}
		}
		return vars;
	}
	
	/// <summary>
	/// Runs the same search as the overload below, but also reports the gameObject name of the
	/// machine owning the match, or an empty string when none does.
	/// </summary>
	public FigStateVariable GetStateVariableWithName(string inName, out string outParentName)
	{
		foreach(FigStateVariable var in stateVariables)
		{
			if(var.name == inName)
			{
				outParentName 	= gameObject.name;
				return var;
			}
		}
		if(inheritBase != null)
		{
			outParentName 		= string.Empty;
			return inheritBase.GetStateVariableWithName(inName, out outParentName);
		}
		outParentName 			= string.Empty;
		return null;
	}
	
	/// <summary>
	/// Searches this machine's stateVariables, then recursively inheritBase unless inLocalOnly is
	/// set. The first name match wins, so a local variable hides an inherited one.
	/// </summary>
	public FigStateVariable GetStateVariableWithName(string inName, bool inLocalOnly = false)
	{
		foreach(FigStateVariable var in stateVariables)
		{
			if(var.name == inName)
			{
				return var;
			}
		}
		if(!inLocalOnly && inheritBase != null)
		{
			return inheritBase.GetStateVariableWithName(inName);
		}
		return null;
	}
	
	/// <summary>
	/// Exits with switching allowed, so the entry's setStateAtExit can activate a replacement.
	/// </summary>
	public void ForceExitCurrentState()
	{
		ExitState(currentState);
	}
	
	public void SetState(string inName)
	{
		FigStateEntry newState = GetStateEntryWithName(inName);
		if(newState != null)
		{
			ActivateState(newState);
		}
	}
	
	/// <summary>
	/// Looks only among the current top-level entry's direct sub-states; does nothing when nothing
	/// is current or no name matches.
	/// </summary>
	public void SetSubState(string inName)
	{
		if(currentState != null)
		{
			if(currentState.subStates != null)
			{
				foreach(FigStateEntry substate in currentState.subStates)
				{
					if(substate.name == inName)
					{
						ActivateState(substate);
						return;
					}
				}
			}
		}
	}
	
	public string GetCurrentState()
	{
		if(currentState != null)
		{
			return currentState.name;
		}
		return string.Empty;
	}
	
	public FigStateEntrySet GetStateSetWithName(string inName)
	{
		foreach(FigStateEntrySet ss in stateSets)
		{
			if(ss.name == inName)
			{
				return ss;	
			}
		}
		return null;
	}
	
	/// <summary>
	/// With no parent, searches the active set's top-level entries; otherwise the parent's direct
	/// sub-states. This is how setSubStateAtExit finds a sibling at the exiting entry's own level.
	/// </summary>
	public FigStateEntry GetStateEntryWithName(string inName, FigStateEntry inParentEntry = null)
	{
		if(inParentEntry == null)
		{
			foreach(FigStateEntry state in cStateSet.states)
			{
				if(state.name == inName)
				{
					return state;
				}
			}
		}
		else
		{
			foreach(FigStateEntry state in inParentEntry.subStates)
			{
				if(state.name == inName)
				{
					return state;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns true only when a follow-up state was activated here, which tells QueryStateEntry
	/// that the frame is claimed.
	/// </summary>
	public bool ExitState(FigStateEntry inEntry, bool inAllowSwitchAtExit = true)
	{
		bool		setStateSet 		= false;

		if(inEntry.exitAction != null)
		{
			inEntry.exitAction.action(inEntry.exitActionVars);
		}
		inEntry.isRed = false;
		if(debugAutoCollapse)
		{
			inEntry.collapsed = inEntry.wasCollapsed;
		}
		// Detaching comes before sub-states exit and before any switch, so a follow-up
		// ActivateState finds no current entry at this level and does not exit this one again.
		if(inEntry.parentEntry == null)
		{
			currentState = null;
		}
		else
		{
			inEntry.parentEntry.currentSubState = null;
		}
		// Active sub-states are exited without their own exit switches, so only this entry's
		// setStateAtExit and setSubStateAtExit choose what comes next.
		if(inEntry.subStates != null)
		{
			foreach(FigStateEntry subState in inEntry.subStates)
			{
				if(subState.isRed)
				{
					ExitState(subState, false);
				}
			}		
		}
		if(inAllowSwitchAtExit)
		{
			//switch next state if requested
			if(inEntry.setStateAtExit != string.Empty && inEntry.setStateAtExit != "None")
			{
				FigStateEntry setState = GetStateEntryWithName(inEntry.setStateAtExit);
				if(setState != null)
				{
					ActivateState(setState);
					setStateSet = true;
				}
			}
			if(inEntry.parentEntry != null && inEntry.setSubStateAtExit != string.Empty && inEntry.setSubStateAtExit != "None")
			{
				Debug.Log("SetSubState " + inEntry.setSubStateAtExit);
				FigStateEntry setSubState = GetStateEntryWithName(inEntry.setSubStateAtExit, inEntry.parentEntry);
				if(setSubState != null)
				{
					Debug.Log("-- Found SubState and Activating");
					ActivateState(setSubState);
					setStateSet = true;
				}
			}
		}
		return setStateSet;
	}
	
	/// <summary>
	/// Activating the entry that is already current at its level only adds Time.deltaTime to
	/// currentStateTime.
	/// </summary>
	public void ActivateState(FigStateEntry inEntry)
	{
		bool switching;
		if(inEntry.parentEntry == null)
		{
			switching = (inEntry == currentState);
		}
		else
		{
			switching = (inEntry == inEntry.parentEntry.currentSubState);
		}
		if(!switching)
		{
			Debug.Log("Activating state: " + inEntry.name);
			// An activation first exits the entry that is current at its level.
			if(inEntry.parentEntry == null)
			{
				if(currentState != null)
				{
					ExitState(currentState);
				}
			}
			else
			{
				if(inEntry.parentEntry.currentSubState != null)
				{
					ExitState(inEntry.parentEntry.currentSubState);
				}
			}
			if(inEntry.enterAction != null)
			{
				inEntry.enterAction.action(inEntry.enterActionVars);
			}
			// Entry order: enter action, delay timer reset, record as current, time reset, one
			// immediate run of the update action, and then a query of the sub-states so that a
			// child can enter in the same frame.
			inEntry.delayTimer = inEntry.delayTime;
			if(inEntry.parentEntry == null)
			{
				currentState = inEntry;
			}
			else
			{
				inEntry.parentEntry.currentSubState = inEntry;
			}
			figState.currentStateTime = 0;
			if(inEntry.updateAction != null)
			{
				inEntry.updateAction.action(inEntry.updateActionVars);
			}
			if(inEntry.subStates != null)
			{
				// Sub-states are tried in array order, and the first one to claim stops the loop,
				// as in Update.
				foreach(FigStateEntry subState in inEntry.subStates)
				{
					if(QueryStateEntry(subState))
					{
						break;
					}
				}		
			}
			// isRed is set last, so while the sub-states are queried above, this entry is already
			// current but not yet flagged active.
			inEntry.isRed = true;
			if(debugAutoCollapse)
			{
				inEntry.wasCollapsed = inEntry.collapsed;
				inEntry.collapsed = false;
			}
		}
		else
		{
			figState.currentStateTime += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Evaluates one entry for this frame and returns true when it claims the frame, which stops
	/// the caller's sibling loop. A current entry runs its update action and exit rule; an entry
	/// that is not current, or that exited without switching, gets a chance to enter.
	/// </summary>
	private bool QueryStateEntry(FigStateEntry cStateEntry)
	{
		bool	setStateSet 	= false;
		bool	isCurrentState 	= false;
		
		// Current means being currentState at the top level, or the parent's currentSubState when
		// nested.
		isCurrentState = ((cStateEntry.parentEntry == null && cStateEntry == currentState) || (cStateEntry.parentEntry != null && cStateEntry == cStateEntry.parentEntry.currentSubState));

		if(!setStateSet && isCurrentState)
		{
			if(cStateEntry.updateAction != null)
			{
				cStateEntry.updateAction.action(cStateEntry.updateActionVars);
			}
			figState.currentStateTime += Time.deltaTime;
			//--FigStateExitType--
			if(cStateEntry.exitType == FigStateExitType.QUERY)
			{
				bool doesExit = false;
				if(cStateEntry.exitQuery == null)
				{
					Debug.Log("Error: Cannot find exit query for state " + cStateEntry.name + " on " + gameObject.name + " in state class " + cStateEntry.stateClass);
				}
				else
				{
					doesExit = (cStateEntry.exitQuery.query(cStateEntry.exitQueryVars));
					if(doesExit)
					{
						Debug.Log("Exit " + cStateEntry.name + " from query");
						setStateSet = ExitState(cStateEntry);
					}
					else
					{
						setStateSet = true;
					}
				}
				//--FigStateExitType.DELAY--
			}
			else if(cStateEntry.exitType == FigStateExitType.DELAY && isCurrentState)
			{
				bool doesExit = false;
				// DELAY exit: the timer counts down by frame time and exits at or below zero.
				// Example: delayTime 1 at 0.25 s per frame goes 0.75, 0.5, 0.25, 0 and exits on
				// the fourth evaluation.
				if(cStateEntry.delayTimer > 0)
				{
					cStateEntry.delayTimer -= Time.deltaTime;
				}
				doesExit = cStateEntry.delayTimer <= 0;
				if(doesExit)
				{
					Debug.Log("Exit " + cStateEntry.name + " from delay");
					setStateSet = ExitState(cStateEntry);
				}
				else
				{
					setStateSet = true;
				}
			}
			else if(cStateEntry.exitType == FigStateExitType.NEVER && cStateEntry.enterType == FigStateEnterType.QUERY && isCurrentState)
			{
				// NEVER exit with QUERY enter: the enter query doubles as a hold condition, so the
				// state exits as soon as it returns false.
				bool doesExit = false;
				doesExit = cStateEntry.enterQuery.query(cStateEntry.enterQueryVars);
				if(!doesExit)
				{
					setStateSet = ExitState(cStateEntry);
					Debug.Log("Exit " + cStateEntry.name + " from enter query");
				}
				else
				{
					setStateSet = true;
				}
			}
			else
			{
				// Any other exit type keeps the state current indefinitely.
				setStateSet = true;
			}
			// Sub-states are evaluated only while the entry still holds; an entry that exited leaves
			// them alone, even when its exit switched to another state.
			if(setStateSet && cStateEntry.isRed && cStateEntry.subStates != null)
			{
				foreach(FigStateEntry subState in cStateEntry.subStates)
				{
					
					if(QueryStateEntry(subState))
					{
						break;
					}
				}		
			}
		}
		
		if(!setStateSet)
		{
			// Enter checks skip entries still flagged active. RUNONCE enters only the first time
			// it is tried; ALWAYS enters whenever it is reached while inactive.
			if(!cStateEntry.isRed && cStateEntry.enterType == FigStateEnterType.QUERY)
			{
				if(cStateEntry.enterQuery == null)
				{
					Debug.Log("Error: Cannot find enter query for state " + cStateEntry.name + " on " + gameObject.name + " in state class " + cStateEntry.stateClass);
				}
				else
				{
					bool doesEnter = false;
					doesEnter = cStateEntry.enterQuery.query(cStateEntry.enterQueryVars);
					if(doesEnter)
					{
						ActivateState(cStateEntry);
						setStateSet = true;
					}
				}
			}
			else if(!cStateEntry.isRed && cStateEntry.enterType == FigStateEnterType.RUNONCE)
			{
				if(!cStateEntry.ranOnce)
				{
					cStateEntry.ranOnce = true;
					ActivateState(cStateEntry);
					setStateSet = true;
				}
			}
			else if(!cStateEntry.isRed && cStateEntry.enterType == FigStateEnterType.ALWAYS)
			{
				ActivateState(cStateEntry);
				setStateSet = true;
			}
		}
		
		// PASSTHROUGH entries never claim the frame, so later siblings are still evaluated even
		// while one of these is active.
		return cStateEntry.stateType != FigStateType.PASSTHROUGH && setStateSet;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Templates and machines with no active set do nothing, and the FigState hooks are skipped
		// as well.
		if(injectable) return;
		if(cStateSet == null) 
		{
			return;
		}
		if(cStateSet.states == null) 
		{
			return;
		}
	
		figState.PreFSMUpdate();
		
		// Earlier top-level entries take priority, because the first to claim the frame stops the
		// loop.
		foreach(FigStateEntry e in cStateSet.states)
		{
			if(QueryStateEntry(e))
			{
				break;
			}
		}
		
		figState.PostFSMUpdate();
	}
}
