/*
 * Moves the object up and down around its start position on a sine wave, advancing the phase by
 * bobSpeed degrees per pump update regardless of frame time.
 */
using UnityEngine;

public class FigBobObject : FigPumpObject
{
	public	float	bobSpeed;
	public	float	bobHeight;
	public	float	bobSin;
	
	Vector3	startPos;
	
	void Start()
	{
		startPos = transform.position;
		PumpRegister(UpdateType.Update, 100);
	}
	
	public override void PumpUpdate (float deltaTime)
	{
		bobSin += bobSpeed;
		if (bobSin > 360)
			bobSin -= 360;
		
		transform.position = startPos + new Vector3(0, Mathf.Sin(Mathf.Deg2Rad * (bobSin)) * bobHeight, 0);
	}
}
