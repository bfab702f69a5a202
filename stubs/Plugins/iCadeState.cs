// Stand-in for the TouchScript, FingerGestures and iCade input plug-ins: touches come only from the host; no iCade device is ever attached.
using System;
using UnityEngine;

public struct iCadeState
{
	public bool JoystickUp, JoystickDown, JoystickLeft, JoystickRight;
	public bool ButtonA, ButtonB, ButtonC, ButtonD, ButtonE, ButtonF, ButtonG, ButtonH;
}
