/*
 * An input socket: its name, its own GUID, its owning node's GUID, and the connections made to it.
 */
using System.Collections.Generic;

namespace Flicker
{
	[System.Serializable]
	public class FigNodeInSocket
	{
		public string name = string.Empty;
		public string socketGUID = string.Empty;
		public string ownerNodeGUID = string.Empty;
		public List<FigNodeSocketConnection> connectedSockets = new List<FigNodeSocketConnection>();
	}
}
