/*
 * A serializable graph node that holds lists of input and output sockets with its name, type,
 * position and colours. When a socket is added, it gets a fresh GUID and copies the node's current
 * nodeGUID as its owner. So nodeGUID has to be set before sockets are added, and changing it later
 * leaves existing sockets pointing at the old value. FigNodeComponent.CreateNode sets the GUID
 * when it builds a node.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Flicker
{
	[System.Serializable]
	public class FigNode
	{
		public string name = string.Empty;
		public string nodeGUID = string.Empty;
		public string nodeType = string.Empty;
		
		public Vector2 position;
		public Vector2 size;
		public Color nodeTypeColor = Color.white;
		public Color nodeBGColor = Color.white;
		public bool highlight;
		
		public FigNodeComponent parentComponent;
		public FigNodeComponent currentEditorComponent;
		
		public List<FigNodeInSocket> inputSockets = new List<FigNodeInSocket>();
		public List<FigNodeOutSocket> outputSockets = new List<FigNodeOutSocket>();
		
		public virtual void InitNode()
		{
		}
		
		// With inUnique an existing socket of that name is kept rather than added again.
		public FigNodeInSocket AddInput(string inName, bool inUnique)
		{
			if(inUnique)
			{
				foreach(FigNodeInSocket socket in this.inputSockets)
				{
					if(socket.name == inName)
						return socket;
				}
			}
			
			FigNodeInSocket newSocket = new FigNodeInSocket();
			newSocket.name = inName;
			newSocket.socketGUID = System.Guid.NewGuid().ToString();
			newSocket.ownerNodeGUID = this.nodeGUID;
			this.inputSockets.Add(newSocket);
			
			return newSocket;
		}
		
		/// <summary>
		/// This works as AddInput does, for outputs. With inUnique false, a second socket of the
		/// same name is added, with its own GUID.
		/// </summary>
		public FigNodeOutSocket AddOutput(string inName, bool inUnique)
		{
			if(inUnique)
			{
				foreach(FigNodeOutSocket socket in this.outputSockets)
				{
					if(socket.name == inName)
						return socket;
				}
			}
			
			FigNodeOutSocket newSocket = new FigNodeOutSocket();
			newSocket.name = inName;
			newSocket.socketGUID = System.Guid.NewGuid().ToString();
			newSocket.ownerNodeGUID = this.nodeGUID;
			this.outputSockets.Add(newSocket);
			
			return newSocket;
		}
		
		/// <summary>
		/// Only output sockets are searched, in list order, so the first match wins. The result is
		/// null when no output has that GUID.
		/// </summary>
		public FigNodeOutSocket GetOutputSocketWithGUID(string inGUID)
		{
			foreach(FigNodeOutSocket socket in this.outputSockets)
			{
				if(socket.socketGUID == inGUID)
					return socket;
			}
			
			return null;
		}
	}
}
