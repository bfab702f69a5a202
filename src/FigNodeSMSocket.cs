/*
 * A state-machine socket of a kind set by socketType, with a condition query named by
 * conditionQueryName ("None" by default) and a conditionNot flag. Its GUID fields tie it to other
 * sockets.
 */
using System.Collections.Generic;

namespace Flicker
{
	[System.Serializable]
	public class FigNodeSMSocket
	{
		public string name = string.Empty;
		public FigNodeSMSocketType socketType;
		public string conditionQueryName = "None";
		public bool conditionNot;
		public string varTag = string.Empty;
		
		public string smSocketGUID = string.Empty;
		public string socketGUID = string.Empty;
		public string inheritsGUID = string.Empty;
		public string overridesGUID = string.Empty;
		public bool isInstance;
		public List<string> injectIDs = new List<string>();
		
		/// <summary>
		/// This field and connectedNodes are not serialized, so they are left out of saved data.
		/// </summary>
		[System.NonSerialized]
		public QueryDelegate conditionQueryDelegate;
		[System.NonSerialized]
		public List<FigNodeStateMachineNode> connectedNodes = new List<FigNodeStateMachineNode>();
	}
}
