// Stand-in for the iCade binding: no iCade device is ever attached.
using System;
using UnityEngine;

public static class iCadeBinding
{
	public static iCadeState state;

	public static void setActive(bool active)
	{
	}

	public static void updateState()
	{
		state = new iCadeState();
	}
}
