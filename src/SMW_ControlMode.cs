// The 4-way D-pad (0, the default) and the 2-way D-pad, each under two names.
public enum SMW_ControlMode
{
	DPAD = 0,
	Dpad = 0,
	TwoWay = 1,
	Compass = 1
}
