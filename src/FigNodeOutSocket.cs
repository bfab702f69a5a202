/*
 * An output socket: its name, its GUID, its owner node's GUID, a colour, the noConnection and
 * disabled flags, and its list of connections.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Flicker
{
	[System.Serializable]
	public class FigNodeOutSocket
	{
		public string name = string.Empty;
		public string socketGUID = string.Empty;
		public string ownerNodeGUID = string.Empty;
		public Color color = Color.white;
		public bool noConnection;
		public bool disabled;
		public List<FigNodeSocketConnection> connectedSockets = new List<FigNodeSocketConnection>();
	}
}
