/*
 * Points at one socket by its node's GUID and the socket's GUID.
 */
namespace Flicker
{
	[System.Serializable]
	public class FigNodeSocketConnection
	{
		public string nodeGUID = string.Empty;
		public string socketGUID = string.Empty;
	}
}
