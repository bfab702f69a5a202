/*
 * Casts five upward rays, 150 long, from the centre and at 7.5 and 15 to each side, against layer
 * 16 only. It sets the parent player's foodDetected flag only when the result changes, using
 * detectAmount as the last state.
 */
using UnityEngine;

public class SMW_HeadDetect : MonoBehaviour
{
	public SMW_Player parentPlayer;
	
	public int detectAmount;		//0 == false, 1 == true
	
	public void Update()
	{
		// 1 << 16 is the mask that selects only layer 16.
		int layer = (1 << 16);
		if(Physics.Raycast(transform.position + transform.right * 15, transform.up, 150, layer) ||
			Physics.Raycast(transform.position - transform.right * 15, transform.up, 150, layer) ||
			Physics.Raycast(transform.position + transform.right * 7.5f, transform.up, 150, layer) ||
			Physics.Raycast(transform.position - transform.right * 7.5f, transform.up, 150, layer) ||
			Physics.Raycast(transform.position, transform.up, 150, layer))
		{
			if(detectAmount == 0)
			{
				parentPlayer.foodDetected = true;
				detectAmount = 1;
			}
		}else
		{
			if(detectAmount == 1)
			{
				parentPlayer.foodDetected = false;
				detectAmount = 0;
			}
		}
	}
}
