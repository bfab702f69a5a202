// Stand-in for the iCade binding: no iCade device is ever attached.
using System;
using UnityEngine;

public struct iCadeState
{
	public bool JoystickUp, JoystickDown, JoystickLeft, JoystickRight;
	public bool ButtonA, ButtonB, ButtonC, ButtonD, ButtonE, ButtonF, ButtonG, ButtonH;
}
