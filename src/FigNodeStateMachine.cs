/*
 * Runs a node-graph state machine on a GameObject. At Start, the authored nodes in a
 * FigNodeStateMachineNodes component are copied into runtime nodes; the copies are filtered by
 * inject IDs and flattened so that inherited sockets become ordinary ones. Each node then binds
 * its run action and socket condition queries by name to public methods on the
 * FigNodeStateMachineActor, and resolves its socket links into direct node references through a
 * GUID lookup. Each Update advances the current state's timer, fires its Update sockets, then
 * walks the state's condition sockets through Switch and Action nodes until a State node is
 * reached, which becomes the new state. Switching fires Exit sockets on the old state and Enter
 * sockets on the new one, and the actor is told which action node or socket is running so variable
 * lookups can be prefixed with that element's tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flicker;
using UnityEngine;


/// <summary>
/// A State, Switch or Action node carrying its authored sockets and inheritance name, plus the
/// delegates and node references that InitNode binds at runtime.
/// </summary>
[System.Serializable]
public class FigNodeStateMachineNode : FigNode
{
	/// <summary>
	/// Bound in InitNode from runActionName and invoked by ProcessNode when this Action node is
	/// reached; stays null when the name is "None" or no matching method exists.
	/// </summary>
	public ActionDelegate runActionDelegate;
	FigNodeStateMachineActor	actor;
	
	/// <summary>
	/// Resolved with GetComponent in InitNode and InitNodeState when needed; Start assigns it
	/// directly on runtime copies.
	/// </summary>
	public FigNodeStateMachine	parentMachine;
	
	/// <summary>
	/// Name of a node in the machine's baseNodes whose custom sockets this node takes on, where
	/// "None" means no inheritance; Start resets it to "None" once the sockets are flattened.
	/// </summary>
	public string							inheritsNode = "None";
	public List<FigNodeSMSocket>			customSockets = new List<FigNodeSMSocket>();
	/// <summary>
	/// An entry whose overridesGUID matches an inherited socket's smSocketGUID keeps that socket
	/// connectable in the editor, as InitNodeState checks.
	/// </summary>
	public List<FigNodeSMSocket>			customOverrideSockets = new List<FigNodeSMSocket>();
	
	/// <summary>
	/// Placeholders mirroring the inherited node's custom sockets, rebuilt by InheritSockets; each
	/// inheritsGUID points back at the source socket's smSocketGUID.
	/// </summary>
	public List<FigNodeSMSocket>			inheritedCustomSockets = new List<FigNodeSMSocket>();
	
	/// <summary>
	/// Filled by InitNode for Action nodes only, listing every node reachable through any output
	/// socket in socket order, then connection order.
	/// </summary>
	public List<FigNodeStateMachineNode>	connectedOutputNodes = new List<FigNodeStateMachineNode>();

	/// <summary>
	/// Prefix for variable names looked up through the actor while this node runs an action: tag
	/// "Jump" turns "Speed" into "Jump_Speed".
	/// </summary>
	public string							varTag = string.Empty;
	
	public List<FigVar>						localVarList = new List<FigVar>();
	
	/// <summary>
	/// Start copies this node into the runtime machine only if this list is empty or shares an
	/// entry with the machine's injectsFromIDs.
	/// </summary>
	public List<string>						injectIDs = new List<string>();

	
	public string							runActionName = "None";

	
	/// <summary>
	/// Returns the first local variable whose name matches exactly, or null.
	/// </summary>
	public FigVar GetLocalVar( string inName )
	{
		foreach( FigVar var in this.localVarList)
		{
			if(var.name == inName)
				return var;
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Binds reflection-based delegates and turns socket links into node references. It must run
	/// after every runtime node is in parentMachine.myNodes, because GetStateNodeWithGUID builds
	/// its lookup table once; Start calls it only after all copies exist.
	/// </summary>
	public override void InitNode()
	{
		if(this.parentMachine == null)
			this.parentMachine = this.parentComponent.GetComponent<FigNodeStateMachine>();
		
		this.actor = this.parentComponent.GetComponent<FigNodeStateMachineActor>();
		
		if(this.runActionName != "None")
		{
			// GetMethod with only a name finds public methods, and Delegate.CreateDelegate throws
			// if the method's signature does not match ActionDelegate.
			var method = this.actor.GetType().GetMethod(this.runActionName);
			
			if(method == null)
			{
				Debug.LogError("Can't find method for run action: " + this.runActionName);
			}
			else
				this.runActionDelegate = System.Delegate.CreateDelegate(typeof(ActionDelegate), this.actor, method) as ActionDelegate;
		}		

		foreach(FigNodeSMSocket socket in this.customSockets)
		{
			if(socket.conditionQueryName != "None")
			{
				var method = this.actor.GetType().GetMethod(socket.conditionQueryName);
					
				if(method == null)
				{
					Debug.LogError("Can't find method for query action: " + socket.conditionQueryName);
				}
				else
					socket.conditionQueryDelegate = System.Delegate.CreateDelegate(typeof(QueryDelegate), this.actor, method) as QueryDelegate;
			}
			
			// Rebuilt on each call so that repeated initialisation does not accumulate duplicate
			// targets.
			socket.connectedNodes = new List<FigNodeStateMachineNode>();
			
			// The socket's outgoing links live on the graph output socket that shares its
			// socketGUID. Links to GUIDs that are not among the runtime nodes, such as nodes
			// dropped by inject filtering, come back null and are skipped.
			FigNodeOutSocket outSocket = this.GetOutputSocketWithGUID( socket.socketGUID );
			foreach(FigNodeSocketConnection conn in outSocket.connectedSockets)
			{
				FigNodeStateMachineNode target = null;
				target = this.parentMachine.GetStateNodeWithGUID(conn.nodeGUID);
					
				if(target != null)
					socket.connectedNodes.Add(target);
			}
		}
		
		if(this.nodeType == "Action")
		{
			this.connectedOutputNodes = new List<FigNodeStateMachineNode>();

			foreach(FigNodeOutSocket outSocket in this.outputSockets)
			{
				foreach(FigNodeSocketConnection conn in outSocket.connectedSockets)
				{
					FigNodeStateMachineNode target = null;
					target = this.parentMachine.GetStateNodeWithGUID(conn.nodeGUID);
					
					if(target != null)
						this.connectedOutputNodes.Add(target);
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds inheritedCustomSockets to mirror the inherited node's custom sockets, in that
	/// node's order. A placeholder that already points at a source socket is reused with only its
	/// name refreshed, so settings made on it survive. A source without a placeholder gets a new
	/// instance socket sharing its socketGUID, and placeholders whose source is gone are dropped.
	/// </summary>
	public void InheritSockets()
	{
		if(this.inheritsNode == "None")
		{
			this.inheritedCustomSockets.Clear();
			return;
		}
		
		List<FigNodeSMSocket> sockets = new List<FigNodeSMSocket>();
		
		if(this.inheritsNode != "None")
		{
			FigNodeStateMachineNode target = this.parentMachine.FindInheritedNode(this.inheritsNode);

			if(target != null)
			{
				sockets.AddRange(target.customSockets);
			}
			else
			{
				Debug.LogError("Null inherited node: " + this.inheritsNode);
			}
		}

		List<FigNodeSMSocket> finalSockets = new List<FigNodeSMSocket>();

		foreach(FigNodeSMSocket socket in sockets)
		{
			bool found = false;
			foreach(FigNodeSMSocket existSocket in this.inheritedCustomSockets)
			{
				if(existSocket.inheritsGUID == socket.smSocketGUID)
				{
					found = true;
					existSocket.name = socket.name;
					finalSockets.Add(existSocket);
					break;
				}
			}
					
			if(!found)
			{
				FigNodeSMSocket newSocket = new FigNodeSMSocket();
				newSocket.name = socket.name;
				newSocket.isInstance = true;
				newSocket.inheritsGUID = socket.smSocketGUID;
				newSocket.socketGUID = socket.socketGUID;
				
				finalSockets.Add( newSocket );
			}
		}
		
		this.inheritedCustomSockets = finalSockets;
	}
	
	
	/// <summary>
	/// Prepares a State or Switch node. It adds the "In" input, refreshes the inherited
	/// placeholders, then rebuilds outputSockets with one entry per inherited or own custom socket,
	/// matched by socketGUID. Matching output sockets keep their connections, and output sockets
	/// with no custom socket are discarded.
	/// </summary>
	public void InitNodeState()
	{
		this.parentMachine = this.parentComponent.GetComponent<FigNodeStateMachine>();
		
		this.AddInput( "In", true );
		
		this.InheritSockets();
		
		List<FigNodeSMSocket> allSockets = new List<FigNodeSMSocket>();
		allSockets.AddRange(this.inheritedCustomSockets);
		allSockets.AddRange(this.customSockets);
		
		List<FigNodeOutSocket>					keepOutSockets = new List<FigNodeOutSocket>();
		foreach(FigNodeSMSocket socket in allSockets)
		{
			bool found = false;

			foreach(FigNodeOutSocket outSocket in this.outputSockets)
			{
				if(outSocket.socketGUID == socket.socketGUID)
				{
					found = true;
					
					outSocket.name = socket.name;
					outSocket.ownerNodeGUID = this.nodeGUID;
					outSocket.color = Color.white;
					outSocket.noConnection = false;
					
					// An inherited instance socket is shown green and unconnectable unless an
					// override entry names its source socket.
					if(socket.isInstance)
					{
						bool hasOverride = false;
						foreach(FigNodeSMSocket overSocket in this.customOverrideSockets)
						{
							if(overSocket.overridesGUID == socket.smSocketGUID)
							{
								hasOverride = true;
								break;
							}
						}
						
						if(!hasOverride)
						{
							outSocket.color = Color.green;
							outSocket.noConnection = true;
						}
					}
					
					
					keepOutSockets.Add( outSocket );
					break;
				}
			}
					
			if(!found)
			{
				FigNodeOutSocket outSocket = new FigNodeOutSocket();
				outSocket.name = socket.name;
				outSocket.ownerNodeGUID = this.nodeGUID;
				outSocket.socketGUID = socket.socketGUID;
				
				// At play time this method does not set the new socket's colour or connectability.
				if(!Application.isPlaying)
				{
					outSocket.color = socket.isInstance ? Color.green : Color.white;
					outSocket.noConnection = socket.isInstance;
				}
				
				keepOutSockets.Add( outSocket );
			}
		}
		
		this.outputSockets = keepOutSockets;
	}
	
	/// <summary>
	/// Switch nodes share the State socket setup and differ only in their type colour.
	/// </summary>
	public void InitNodeSwitch()
	{
		this.InitNodeState();
		
		this.nodeTypeColor = new Color(1,1,0,1);
	}

	/// <summary>
	/// Action nodes get one fixed input and one output; InitNode gathers their targets from all
	/// outputs.
	/// </summary>
	public void InitNodeAction()
	{
		this.AddInput( "In", true ); 
		this.AddOutput( "Out", true ); 
		
		this.nodeTypeColor = new Color(1,0,1,1);
	}
}


/// <summary>
/// Runtime component owning the live graph: it builds myNodes from baseNodes in Start and drives
/// transitions each Update.
/// </summary>
[System.Serializable]
public class FigNodeStateMachine : FigNodeComponent
{
	public FigNodeStateMachineActor			actor;
	
	/// <summary>
	/// Rebuilt at Start from baseNodes and not saved with the component.
	/// </summary>
	[System.NonSerialized]
	public List<FigNodeStateMachineNode>	myNodes = new List<FigNodeStateMachineNode>();
	
	[System.NonSerialized]
	public FigNodeStateMachineNode			currentStateNode;
	/// <summary>
	/// Seconds since the last SwitchStateNode, copied to actor.currentStateTime on each unpaused
	/// Update.
	/// </summary>
	[System.NonSerialized]
	public float							currentStateNodeTime;
	
	public FigNodeStateMachineNodes					baseNodes;

	/// <summary>
	/// Selects which inject-tagged nodes and sockets are copied from baseNodes; untagged ones are
	/// copied regardless.
	/// </summary>
	public	List<string>							injectsFromIDs = new List<string>();
	public	List<FigNodeStateMachine>				inheritMachines = new List<FigNodeStateMachine>();

	/// <summary>
	/// Name of the state entered at Start; an empty string falls back to a node named "Master".
	/// </summary>
	public	string									startNode;
	
	/// <summary>
	/// GUID-to-node table filled lazily by GetStateNodeWithGUID from myNodes.
	/// </summary>
	Dictionary<string, FigNodeStateMachineNode>	stateNodeHash = new Dictionary<string, FigNodeStateMachineNode>();

	/// <summary>
	/// Returns the first authored node in baseNodes with the given name, or null, so inheritance
	/// resolves against authored nodes and not runtime copies.
	/// </summary>
	public FigNodeStateMachineNode FindInheritedNode( string inName )
	{
		foreach(FigNodeStateMachineNode node in this.baseNodes.myNodes)
		{
			if(node.name == inName)
				return node;
		}
		
		return null;
	}
	
	private void SetMachinesDirty( FigNodeStateMachine inMachine )
	{
	}
	
	private void SetVarsDirty( FigVarList inList )
	{
	}
	
	public override void InspectObject()
	{
	}
	
	public override void ApplyChanges()
	{
	}
	
	/// <summary>
	/// Builds the runtime graph in passes: copy and filter nodes and sockets, flatten inheritance,
	/// and deep-copy socket connections. It then initialises every node, calls actor.Init and
	/// enters the start state. The actor's Init therefore sees all delegates bound and myNodes
	/// complete, but no current state yet.
	/// </summary>
	public override void Start ()
	{	
		for(int i=0;i<this.baseNodes.myNodes.Count;++i)
		{
			FigNodeStateMachineNode prefabDefChild = this.baseNodes.myNodes[i];
			bool inject = false;
			// A node tagged "Falls" is copied only if injectsFromIDs contains "Falls", while a
			// node with no tags is copied in any case.
			if(prefabDefChild.injectIDs.Count == 0)
			{
				inject = true;
			}
			else
			{
				foreach(string id in prefabDefChild.injectIDs)
				{
					if(this.injectsFromIDs.Contains(id))
					{
						inject = true;
						break;
					}
				}
			}
			
			if(!inject)
				continue;
				
			FigNodeStateMachineNode newNode = new FigNodeStateMachineNode();
			newNode.parentMachine = this;
			newNode.parentComponent = this;
			newNode.name = prefabDefChild.name;
			newNode.nodeType = prefabDefChild.nodeType;
			newNode.nodeGUID = prefabDefChild.nodeGUID;
			newNode.size = prefabDefChild.size;
			newNode.position = prefabDefChild.position;
			newNode.inheritsNode = prefabDefChild.inheritsNode;
			newNode.varTag = prefabDefChild.varTag;
			newNode.injectIDs.AddRange( prefabDefChild.injectIDs );
			
			newNode.runActionName = prefabDefChild.runActionName;
			
			
			// Own custom sockets pass the same inject test and are copied field by field, keeping
			// both GUIDs so that connections and inheritance links still resolve.
			foreach(FigNodeSMSocket socket in prefabDefChild.customSockets)
			{
				bool injectSocket = false;
				if(socket.injectIDs.Count == 0)
				{
					injectSocket = true;
				}
				else
				{
					foreach(string id in socket.injectIDs)
					{
						if(this.injectsFromIDs.Contains(id))
						{
							injectSocket = true;
							break;
						}
					}
				}
			
				if(!injectSocket)
					continue;
					
				FigNodeSMSocket newSocket = new FigNodeSMSocket();
				newSocket.name = socket.name;
				newSocket.socketType = socket.socketType;
				newSocket.conditionQueryName = socket.conditionQueryName;
				newSocket.conditionNot = socket.conditionNot;
				newSocket.varTag = socket.varTag;

				newSocket.smSocketGUID = socket.smSocketGUID;
				newSocket.socketGUID = socket.socketGUID;
				
				newNode.customSockets.Add(newSocket);
			}

			// InheritSockets fills newNode.inheritedCustomSockets with instance placeholders.
			// Resetting inheritsNode afterwards makes later InitNodeState calls treat the
			// flattened node as having no parent.
			FigNodeStateMachineNode inheritedNode = null;
			if(newNode.inheritsNode != "None")
			{
				inheritedNode = this.FindInheritedNode(newNode.inheritsNode);
				newNode.InheritSockets();
			}
			
			newNode.inheritsNode = "None";
		
			if(inheritedNode != null)
			{
				// Each placeholder becomes an ordinary socket that copies the source's GUIDs,
				// query name, type and inject IDs. Inherited sockets come first in customSockets,
				// so ProcessNode tests their conditions before the node's own.
				List<FigNodeSMSocket> finalCustomSockets = new List<FigNodeSMSocket>();
			
				foreach(FigNodeSMSocket socket in newNode.inheritedCustomSockets)
				{
					FigNodeSMSocket inheritSocket = null;
					foreach(FigNodeSMSocket iSocket in inheritedNode.customSockets)
					{
						if(iSocket.smSocketGUID == socket.inheritsGUID)
						{
							inheritSocket = iSocket;
							break;
						}
					}
					
					socket.smSocketGUID = inheritSocket.smSocketGUID;
					socket.isInstance = false;
					socket.inheritsGUID = string.Empty;

					socket.socketGUID = inheritSocket.socketGUID;
					socket.conditionQueryName = inheritSocket.conditionQueryName;
					socket.injectIDs.AddRange( inheritSocket.injectIDs );
					socket.socketType = inheritSocket.socketType;
					
					// An inherited socket is dropped when the authored node has disabled its
					// matching output socket, or when the socket's inject IDs exclude it.
					FigNodeOutSocket outSocket = prefabDefChild.GetOutputSocketWithGUID(socket.socketGUID);

					bool enabled = true;
					if(outSocket != null)
					{
						if(outSocket.disabled)
							enabled = false;
					}

					bool injectInherited = false;
					if(socket.injectIDs.Count == 0)
					{
						injectInherited = true;
					}
					else
					{
						foreach(string id in socket.injectIDs)
						{
							if(this.injectsFromIDs.Contains(id))
							{
								injectInherited = true;
								break;
							}
						}
					}
					
					if(enabled && injectInherited)
						finalCustomSockets.Add(socket);
				}
				
				finalCustomSockets.AddRange(newNode.customSockets);
				
				newNode.customSockets = finalCustomSockets;
				
				
				// Output sockets start as copies of the inherited node's, with its connections,
				// followed by the authored node's own sockets whose noConnection is false.
				List<FigNodeOutSocket>	updatedOutputSockets = new List<FigNodeOutSocket>();

				foreach(FigNodeOutSocket outSocket in inheritedNode.outputSockets)
				{
					FigNodeOutSocket newOutSocket = new FigNodeOutSocket();
					newOutSocket.name = outSocket.name;
					newOutSocket.socketGUID = outSocket.socketGUID;
					newOutSocket.ownerNodeGUID = outSocket.ownerNodeGUID;

					foreach(FigNodeSocketConnection conn in outSocket.connectedSockets)
					{
						FigNodeSocketConnection newConn = new FigNodeSocketConnection();
						newConn.socketGUID = conn.socketGUID;
						newConn.nodeGUID = conn.nodeGUID;
						
						newOutSocket.connectedSockets.Add( newConn );
					}
					
					updatedOutputSockets.Add(newOutSocket);
				}
				
				foreach(FigNodeOutSocket outSocket in prefabDefChild.outputSockets)
				{
					if(!outSocket.noConnection)
						updatedOutputSockets.Add(outSocket);
				}
				
				newNode.outputSockets = updatedOutputSockets;
			}

			// Input sockets and their connections are copied so the runtime node does not share
			// these connection lists with the authored node.
			foreach(FigNodeInSocket socket in prefabDefChild.inputSockets)
			{
				FigNodeInSocket newSocket = new FigNodeInSocket();
				newSocket.name = socket.name;
				newSocket.socketGUID = socket.socketGUID;
				newSocket.ownerNodeGUID = socket.ownerNodeGUID;

				foreach(FigNodeSocketConnection conn in socket.connectedSockets)
				{
					FigNodeSocketConnection newConn = new FigNodeSocketConnection();
					newConn.socketGUID = conn.socketGUID;
					newConn.nodeGUID = conn.nodeGUID;
					
					newSocket.connectedSockets.Add( newConn );
				}
				
				newNode.inputSockets.Add(newSocket);
			}
			
			foreach(FigNodeOutSocket socket in prefabDefChild.outputSockets)
			{
				FigNodeOutSocket newSocket = new FigNodeOutSocket();
				newSocket.name = socket.name;
				newSocket.socketGUID = socket.socketGUID;
				newSocket.ownerNodeGUID = socket.ownerNodeGUID;

				foreach(FigNodeSocketConnection conn in socket.connectedSockets)
				{
					FigNodeSocketConnection newConn = new FigNodeSocketConnection();
					newConn.socketGUID = conn.socketGUID;
					newConn.nodeGUID = conn.nodeGUID;
					
					newSocket.connectedSockets.Add( newConn );
				}
				
				// If the inheritance step added this very authored socket object, it is replaced
				// in place by the copy; otherwise the copy is appended.
				int sharedIndex = newNode.outputSockets.IndexOf(socket);
				if(sharedIndex >= 0)
					newNode.outputSockets[sharedIndex] = newSocket;
				else
					newNode.outputSockets.Add(newSocket);
			}
			
			this.myNodes.Add(newNode);
		}

		foreach(FigNodeStateMachineNode node in this.myNodes)
		{
			// The inherited placeholders are already merged into customSockets, so State and
			// Switch setup rebuilds outputs from customSockets alone.
			node.inheritedCustomSockets.Clear();
			
			switch(node.nodeType)
			{
			case "State":
				node.InitNodeState();
				break;
			case "Action":
				node.InitNodeAction();
				break;
			case "Switch":
				node.InitNodeSwitch();
				break;
			}
			node.InitNode();
		}
				
		this.actor.Init();
		
		
		// When startNode is set, only that exact name is entered; if no node matches, no state is
		// entered and Update skips processing.
		foreach(FigNodeStateMachineNode node in this.myNodes)
		{
			if(this.startNode != string.Empty)
			{
				if(node.name == this.startNode)
				{
					this.SwitchStateNode( node );
					break;
				}
			}
			else if(node.name == "Master")
			{
				this.SwitchStateNode( node );
				break;
			}
		}	
	}
	
	/// <summary>
	/// Walks the graph from inNode and returns the State node to switch to, or null. An Action node
	/// runs its delegate with actor.currentActionNode set, then follows its connected nodes
	/// depth-first and returns the first state found. A State reached from elsewhere is itself the
	/// result, while the head state and Switch nodes test their custom sockets in order. Example:
	/// sockets A false and B true, with B linked to Action X and then State S, runs X and returns
	/// S; a later socket C is never queried.
	/// </summary>
	public FigNodeStateMachineNode ProcessNode( FigNodeStateMachineNode inNode, bool inIsHeadNode = false )
	{
		if(inNode == null)
			return null;
	
		switch(inNode.nodeType)
		{
		case "Action":
			if(inNode.runActionDelegate != null)
			{
				this.actor.currentActionNode = inNode;
				inNode.runActionDelegate();
				inNode.highlight = true;
				this.actor.currentActionNode = null;
			}

			if(inNode.connectedOutputNodes.Count > 0)
			{
				foreach(FigNodeStateMachineNode node in inNode.connectedOutputNodes)
				{
					FigNodeStateMachineNode switchNode = this.ProcessNode(node);
					if(switchNode != null)
						return switchNode;
				}
			}
			break;
		case "State":
		case "Switch":
			if(inNode.nodeType == "State")
			{
				if(!inIsHeadNode)
					return inNode;
			}
		
			bool foundSocket = false;
			
			foreach(FigNodeSMSocket socket in inNode.customSockets)
			{
				if(foundSocket)
					break;
				
				if(socket.conditionQueryDelegate != null)
				{
					this.actor.currentSocket = socket;
				
					// Equivalent to the query result XOR conditionNot, and short-circuiting means
					// the query runs only once per test.
					if((!socket.conditionNot &&  socket.conditionQueryDelegate()) ||
					(socket.conditionNot && !socket.conditionQueryDelegate()))
					{
						foundSocket = true;
	
						// The first passing socket ends testing even if its branch reaches no
						// State, in which case the result is null.
						if(socket.connectedNodes.Count > 0)
						{
							FigNodeStateMachineNode switchNode = null;
							foreach(FigNodeStateMachineNode node in socket.connectedNodes)
							{
								switchNode = this.ProcessNode(node);
								if(switchNode != null)
									return switchNode;
							}
						}
					}
					
					this.actor.currentSocket = null;
				}
			}
			break;
		}	

		return null;
	}
	
	/// <summary>
	/// Per-frame driver, skipped while FigGame.paused. Update-type sockets run their connected
	/// nodes without testing their own conditions, and any state those branches return is
	/// discarded. Only the head-state evaluation can change the state.
	/// </summary>
	public void Update()
	{
		if(FigGame.paused)
			return;
	
		this.currentStateNodeTime += Time.deltaTime;
		this.actor.currentStateTime = this.currentStateNodeTime;
		this.actor.currentStateNode = this.currentStateNode;
		
		this.actor.PreFSMUpdate();
		
		
		if(this.currentStateNode != null)
		{
			// Process Update Sockets

			foreach(FigNodeSMSocket socket in this.currentStateNode.customSockets)
			{
				if(socket.socketType != FigNodeSMSocketType.Update)
					continue;
					
				if(socket.connectedNodes.Count > 0)
				{
					foreach(FigNodeStateMachineNode node in socket.connectedNodes)
					{
						FigNodeStateMachineNode switchNode = this.ProcessNode(node);
					}
				}
			}


			FigNodeStateMachineNode switchNode1 = null;
			switchNode1 = this.ProcessNode( this.currentStateNode, true );
			
			if(switchNode1 != null)
			{
				this.SwitchStateNode(switchNode1);
			}
		}
		
		this.actor.PostFSMUpdate();
	}
	
	/// <summary>
	/// Switches to the first node with the exact name, or logs an error and leaves the state
	/// unchanged.
	/// </summary>
	public void SwitchStateNodeWithName( string inName )
	{
		foreach(FigNodeStateMachineNode node in this.myNodes)
		{
			if(node.name == inName)
			{
				this.SwitchStateNode(node);
				return;
			}
		}

		Debug.LogError("Switch to missing node failed: " + inName);
	}
	
	/// <summary>
	/// Does nothing when the node is already current. Otherwise it runs the old state's Exit
	/// sockets, resets the timer to 0, and runs the new state's Enter sockets, discarding any state
	/// those branches return. Passing null leaves the machine with no state.
	/// </summary>
	public void SwitchStateNode(FigNodeStateMachineNode inStateNode)
	{
		if(this.currentStateNode != inStateNode)
		{
			if(this.currentStateNode != null)
			{
				this.currentStateNode.highlight = false;
				
				// Process Exit Sockets

				foreach(FigNodeSMSocket socket in this.currentStateNode.customSockets)
				{
					if(socket.socketType != FigNodeSMSocketType.Exit)
						continue;
					
					if(socket.connectedNodes.Count > 0)
					{
						foreach(FigNodeStateMachineNode node in socket.connectedNodes)
						{
							FigNodeStateMachineNode switchNode = this.ProcessNode(node);
						}
					}
				}
			}
			
			this.currentStateNode = inStateNode;
			this.currentStateNodeTime = 0;
			
			if(this.currentStateNode != null)
			{
				this.currentStateNode.highlight = true;

				// Process Enter Sockets
			
				foreach(FigNodeSMSocket socket in this.currentStateNode.customSockets)
				{
					if(socket.socketType != FigNodeSMSocketType.Enter)
						continue;
					
					if(socket.connectedNodes.Count > 0)
					{
						foreach(FigNodeStateMachineNode node in socket.connectedNodes)
						{
							FigNodeStateMachineNode switchNode = this.ProcessNode(node);
						}
					}
				}
			}
		}
	}
	
	public FigNodeStateMachineNode GetStateNodeWithGUID( string inNodeGUID)
	{
		// Built once from myNodes, on the first call when the table is still empty. Dictionary.Add
		// throws on a duplicate nodeGUID, and nodes added after the build are not indexed.
		if(this.stateNodeHash.Count == 0)
		{
			foreach(FigNodeStateMachineNode node in this.myNodes)
			{
				this.stateNodeHash.Add(node.nodeGUID, node);
			}	
		}
	
		if(this.stateNodeHash.ContainsKey(inNodeGUID))
			return this.stateNodeHash[inNodeGUID];
		
		return null;
	}
	
	public override string[] GetNodeTypes()
	{
		return new string[]{"State", "Switch", "Action"};
	}
				
	/// <summary>
	/// In edit mode the editor shows the authored baseNodes on a red background; during play it
	/// shows the runtime copies on white.
	/// </summary>
	public override List<FigNode> NodeEditorGetList()
	{
		if(!Application.isPlaying)
		{
			List<FigNodeStateMachineNode> testList = new List<FigNodeStateMachineNode>();
			testList.AddRange( this.baseNodes.myNodes );
		
			foreach(FigNodeStateMachineNode node in testList)
			{
				node.currentEditorComponent = this;
				node.nodeBGColor = Color.red;
			}
		
			return testList.Cast<FigNode>().ToList<FigNode>();
		}
		
		foreach(FigNodeStateMachineNode node in this.myNodes)
		{
			node.currentEditorComponent = this;
			node.nodeBGColor = Color.white;
		}
		
		return this.myNodes.Cast<FigNode>().ToList<FigNode>();
	}
	
	/// <summary>
	/// Editor additions and deletions change the authored baseNodes, not the runtime myNodes.
	/// </summary>
	public override FigNode NodeEditorAddNode(string inNodeType)
	{
		FigNodeStateMachineNode newNode = this.baseNodes.CreateNode<FigNodeStateMachineNode>( this.baseNodes.myNodes, inNodeType );
		
		return newNode;
	}
	
	public override void NodeEditorDeleteNode(string inNodeGUID)
	{
		FigNodeStateMachineNode delNode = null;
		
		foreach(FigNodeStateMachineNode node in this.baseNodes.myNodes)
		{
			if(node.nodeGUID == inNodeGUID)
			{
				delNode = node;
				break;
			}
		}
		
		this.baseNodes.myNodes.Remove( delNode );
	}	
}


/// <summary>
/// Base class the machine calls into: subclasses supply the public methods named by run actions and
/// socket queries, and override the Init, PreFSMUpdate and PostFSMUpdate hooks. The machine sets
/// the fields below before and during those calls.
/// </summary>
[System.Serializable]
public class FigNodeStateMachineActor : MonoBehaviour
{
	[System.NonSerialized]
	public float					currentStateTime;
	
	[System.NonSerialized]
	public FigNodeStateMachineNode	currentStateNode;
	
	/// <summary>
	/// Set only while an Action node's delegate runs, and it takes precedence over currentSocket
	/// for variable prefixing.
	/// </summary>
	[System.NonSerialized]
	public FigNodeStateMachineNode	currentActionNode;
	
	/// <summary>
	/// Set while a socket's condition query is evaluated.
	/// </summary>
	[System.NonSerialized]
	public FigNodeSMSocket			currentSocket;

	public FigVarList				vars;
	
	/// <summary>
	/// Default injectable IDs, which a subclass may override.
	/// </summary>
	public virtual List<string>		GetInjectableIDs()
	{
		return new List<string>() {"Standard", "Falls", "TimeBomb"};
	}

	/// <summary>
	/// Applies the same tag prefixing as GetVar before asking vars, but logs nothing when the
	/// variable is missing.
	/// </summary>
	public bool VarExists( string inName )
	{				
		FigVar var = null;
		bool varExists = false;

		if(this.currentActionNode != null)
		{
			inName = this.currentActionNode.varTag + (this.currentActionNode.varTag != string.Empty ? "_" : string.Empty) + inName;
		}
		else if(this.currentSocket != null)
		{
			inName = this.currentSocket.varTag + (this.currentSocket.varTag != string.Empty ? "_" : string.Empty) + inName;
		}
		
		if(var == null)
		{
			if(this.vars.VarExists( inName ))
				var = this.vars.GetVar(inName);
		}

		if(var == null)
		{
			varExists = false;
		}
		else
			varExists = true;

		return varExists;
	}

	/// <summary>
	/// Prefixes inName with the running action node's varTag, or else the running socket's, adding
	/// "_" only for a non-empty tag: "Jump" and "Speed" give "Jump_Speed". When vars has no such
	/// name, it logs the prefixed name with state, action and socket context and returns null.
	/// </summary>
	public FigVar GetVar( string inName )
	{
		FigVar var = null;

		if(this.currentActionNode != null)
		{
			inName = this.currentActionNode.varTag + (this.currentActionNode.varTag != string.Empty ? "_" : string.Empty) + inName;
		}
		else if(this.currentSocket != null)
		{
			inName = this.currentSocket.varTag + (this.currentSocket.varTag != string.Empty ? "_" : string.Empty) + inName;
		}

		if(var == null)
		{
			if(this.vars.VarExists( inName ))
				var = this.vars.GetVar(inName);
		}

		if(var == null)
		{
			string extraInfo = string.Empty;
			if(this.currentStateNode != null)
			{
				extraInfo += ", Node " + this.currentStateNode.name;
			}
			
			if(this.currentActionNode != null)
			{
				extraInfo += ", Action " + this.currentActionNode.name;
			}
			
			if(this.currentSocket != null)
			{
				extraInfo += ", Socket " + this.currentSocket.name;
			}
			
			Debug.LogError("Variable named: " + inName + " not found in Object " + this.gameObject.name + extraInfo);
		}
		
		return var;
	}

	public virtual void Init()
	{
	}

	public virtual void PreFSMUpdate()
	{
	}
	
	public virtual void PostFSMUpdate()
	{
	}
}


/// <summary>
/// Holds the authored node list that FigNodeStateMachine copies from and resolves inheritance
/// against, with its own editor hooks.
/// </summary>
[System.Serializable]
public class FigNodeStateMachineNodes : FigNodeComponent
{
	public List<FigNodeStateMachineNode>	myNodes = new List<FigNodeStateMachineNode>();

	public override string[] GetNodeTypes()
	{
		return new string[]{"State", "Switch", "Action"};
	}
	
	public override List<FigNode> NodeEditorGetList()
	{
		foreach(FigNodeStateMachineNode node in this.myNodes)
		{
			node.nodeBGColor = Color.white;
			node.currentEditorComponent = this;
		}
	
		return this.myNodes.Cast<FigNode>().ToList<FigNode>();
	}
	
	public override FigNode NodeEditorAddNode(string inNodeType)
	{
		FigNodeStateMachineNode newNode = this.CreateNode<FigNodeStateMachineNode>( this.myNodes, inNodeType );
		
		return newNode;
	}
	
	public override void NodeEditorDeleteNode(string inNodeGUID)
	{
		FigNodeStateMachineNode delNode = null;
		
		foreach(FigNodeStateMachineNode node in this.myNodes)
		{
			if(node.nodeGUID == inNodeGUID)
			{
				delNode = node;
				break;
			}
		}
		
		this.myNodes.Remove( delNode );
	}	
}
