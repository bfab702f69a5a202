/*
 * A MonoBehaviour that owns a node graph. Subclasses override the NodeEditor methods to list, add
 * and delete their nodes. The base versions do nothing, return an empty list or array, or return
 * null from NodeEditorAddNode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Flicker
{
	public class FigNodeComponent : MonoBehaviour
	{
		public virtual void Start()
		{
		}
		
		public virtual void InspectObject()
		{
		}
		
		public virtual void ApplyChanges()
		{
		}
		
		public virtual string[] GetNodeTypes()
		{
			return new string[0];
		}
		
		public virtual List<FigNode> NodeEditorGetList()
		{
			return new List<FigNode>();
		}
		
		public virtual FigNode NodeEditorAddNode(string inNodeType)
		{
			return null;
		}
		
		public virtual void NodeEditorDeleteNode(string inNodeGUID)
		{
		}
		
		/// <summary>
		/// Both name and nodeType start as inNodeType. The GUID is set here, before the node is
		/// returned, so any socket added afterwards records it as its owner.
		/// </summary>
		public T CreateNode<T>(List<T> inList, string inNodeType) where T : FigNode, new()
		{
			T newNode = new T();
			newNode.name = inNodeType;
			newNode.nodeType = inNodeType;
			newNode.nodeGUID = System.Guid.NewGuid().ToString();
			newNode.parentComponent = this;
			inList.Add(newNode);
			
			return newNode;
		}
	}
}
