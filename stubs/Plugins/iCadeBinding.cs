// Stand-in for the TouchScript, FingerGestures and iCade input plug-ins: touches come only from the host; no iCade device is ever attached.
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
