/*
 * An item FigSync sells: its name, the appleID passed to the store, and whether it is purchased.
 */
using System;

[Serializable]
public class FigSyncDLCItem
{
	public string name;
	public string appleID;
	public bool purchased;
}
