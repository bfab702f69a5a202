/*
 * Acts as the per-object registry that a FigStateMachine on the same GameObject reads. Subclasses
 * override RegisterStates to register named actions and queries, each with an optional
 * variable-name provider and UI delegate, and override Init for setup. At start the machine calls
 * ClearStates, RegisterStates and Init in that order, then resolves each entry's names through
 * GetActionWithName and GetQueryWithName. Anything an entry names must therefore be registered by
 * then. PreFSMUpdate and PostFSMUpdate bracket every machine update.
 */
using UnityEngine;
using System.Collections.Generic;

public class FigState : MonoBehaviour
{
	/// <summary>
	/// Stays null until the first RegisterState call, and ClearStates returns it to null;
	/// GetStateNames reports that as null rather than an empty array.
	/// </summary>
	private FigStateCallerDictionary	registeredStates;
	public FigStateActionDictionary  	registeredActions;
	public FigStateQueryDictionary   	registeredQueries;
	/// <summary>
	/// The machine resets this to 0 whenever any state or sub-state is activated and adds
	/// Time.deltaTime each frame while one stays current. It therefore measures time since the most
	/// recent activation at any nesting level.
	/// </summary>
	public float						currentStateTime = 0;

	private List<string>					registeredInjectIDs = new List<string>();
	
	public FigStateCaller GetStateCaller(string inName)
	{
		return registeredStates[inName];
	}

	public string[] GetInjectIDs()
	{
		return registeredInjectIDs.ToArray();
	}

	public string[] GetStateNames()
	{
		if(registeredStates != null)
		{
			string[] stateNames = new string[registeredStates.Count];
			int i = 0;
			foreach(KeyValuePair<string, FigStateCaller> pair in registeredStates)
			{
				stateNames[i] = pair.Key;
				i++;
			}
			return stateNames;
		}
		return null;
	}
	
	public void RegisterState(string inName, 
							  Delegate_Query inEnterQuery, 
							  Delegate_Query inExitQuery, 
							  Delegate_Execute inExecute, 
							  Delegate_Enter inEnter, 
							  Delegate_Exit inExit)
	{
		// Created lazily so that states can be registered again after ClearStates has nulled the
		// dictionary.
		if(registeredStates == null)
		{
			registeredStates = new FigStateCallerDictionary();
		}
		FigStateCaller caller 	= new FigStateCaller();
		caller.enterQuery 		= inEnterQuery;
		caller.exitQuery 		= inExitQuery;
		caller.execute 			= inExecute;
		caller.enter 			= inEnter;
		caller.exit 			= inExit;
		
		
		registeredStates.Add(inName, caller);
	}
	
	/// <summary>
	/// The typed wrappers stamp actionType on the instance that RegisterAction has already stored,
	/// so the stored action is the one changed.
	/// </summary>
	public void RegisterEnterAction(string inName, Delegate_Action inAction, Delegate_RegisterVars inVars = null, Delegate_UI inUI = null)
	{
		FigStateAction a 	= RegisterAction(inName, inAction, inVars, inUI);
		a.actionType 		= FigStateActionType.Enter;
	}
	public void RegisterExitAction(string inName, Delegate_Action inAction, Delegate_RegisterVars inVars = null, Delegate_UI inUI = null)
	{
		FigStateAction a 	= RegisterAction(inName, inAction, inVars, inUI); 
		a.actionType 		= FigStateActionType.Exit;	
	}
	public void RegisterUpdateAction(string inName, Delegate_Action inAction, Delegate_RegisterVars inVars = null, Delegate_UI inUI = null)
	{
		FigStateAction a 	= RegisterAction(inName, inAction, inVars, inUI);
		a.actionType 		= FigStateActionType.Update;
	}
		
	/// <summary>
	/// When called directly, actionType keeps its default value. The vars delegate supplies the
	/// variable names the machine later binds for every entry using this action.
	/// </summary>
	public FigStateAction RegisterAction(string inName, Delegate_Action inAction, Delegate_RegisterVars inVars = null, Delegate_UI inUI = null)
	{
		if(registeredActions == null)
		{
			registeredActions = new FigStateActionDictionary();
		}
		FigStateAction action 	= new FigStateAction();
		action.action 			= inAction;
		action.UI 				= inUI;
		action.registerVars 	= inVars;
		
		registeredActions.Add(inName, action);
		
		return action;
	}
	
	public void RegisterEnterQuery(string inName, Delegate_Query inQuery, Delegate_RegisterVars inVars = null, Delegate_UI inUI = null)
	{
		FigStateQuery q 	= RegisterQuery(inName, inQuery, inVars, inUI);
		q.queryType 		= FigStateQueryType.Enter;
	}
	public void RegisterExitQuery(string inName, Delegate_Query inQuery, Delegate_RegisterVars inVars = null, Delegate_UI inUI = null)
	{
		FigStateQuery q 	= RegisterQuery(inName, inQuery, inVars, inUI);
		q.queryType 		= FigStateQueryType.Exit;	
	}
	
	public FigStateQuery RegisterQuery(string inName, Delegate_Query inQuery, Delegate_RegisterVars inVars = null, Delegate_UI inUI = null)
	{
		if(registeredQueries == null)
		{
			registeredQueries = new FigStateQueryDictionary();
		}
		FigStateQuery query 	= new FigStateQuery();
		query.query 			= inQuery;
		query.UI 				= inUI;
		query.registerVars 		= inVars;
		
		registeredQueries.Add(inName, query);
		return query;
	}

	public FigStateAction GetActionWithName(string inName)
	{
		// "None" and an empty name both mean nothing is assigned, so the entry gets null and skips
		// the action without an error log.
		if(inName == "None" || inName == string.Empty) return null;
		if(registeredActions == null || !registeredActions.ContainsKey(inName))
		{
			Debug.Log("ERROR: Query not found: " + inName);
			return null;
		}
		return registeredActions[inName];
	}

	public FigStateQuery GetQueryWithName(string inName)
	{
		// Uses the same sentinel names as actions; an unknown name is logged and returns null, so
		// the entry simply has no query.
		if(inName == "None" || inName == string.Empty) return null;
		if(registeredQueries == null || !registeredQueries.ContainsKey(inName))
		{
			Debug.Log("ERROR: Query not found: " + inName);
			return null;
		}
		return registeredQueries[inName];
	}
	
	public void RegisterInjectID(string inName)
	{
		registeredInjectIDs.Add(inName);
	}
	
	public virtual void Init()
	{	
		
	}
	
	public void ClearQueries()
	{
		registeredQueries = null;
	}
	
	public void ClearActions()
	{
		registeredActions = null;	
	}
	
	public void ClearInjectIDs()
	{
		registeredInjectIDs = new List<string>();	
	}
	
	public virtual void RegisterInjectIDs()
	{
		
	}
	
	public void ClearStates()
	{
		registeredStates = null;	
	}
	
	/// <summary>
	/// Registers only when nothing is registered yet, which avoids a second registration pass.
	/// </summary>
	public void RegisterStatesIfClear()
	{
		if(registeredStates == null)
		{
			RegisterStates();
		}
	}
	
	/// <summary>
	/// Override point for registering states, actions and queries; the machine calls it right after
	/// ClearStates at start.
	/// </summary>
	public virtual void RegisterStates()
	{
		
	}
	
	/// <summary>
	/// Runs once per machine Update before any entry is evaluated. PostFSMUpdate runs after the
	/// evaluation loop, even when no entry claimed the frame.
	/// </summary>
	public virtual void PreFSMUpdate()
	{
		
	}
	
	public virtual void PostFSMUpdate()
	{
		
	}
	
	public int InternalInt(string inName, int inInt)
	{
		return 0;
	}
	
	public float InternalFloat(string inName, float inFloat)
	{
		return 0f;
	}
	
	public bool InternalBool(string inName, bool inBool)
	{
		return false;
	}
	
	public string InternalString(string inName, string inString)
	{
		return string.Empty;
	}
	
}
