using UnityEngine;

// A weakpoint of the giant robot: while open, a bite or spit destroys it and counts it off the robot.
public class SMW_Weakpoints : MonoBehaviour
{
	public FigSprite sprite;
	public bool isOpen;
	
	public void SetWeakpointOpen()
	{
		isOpen = true;
		WeakPointSetAnim("Open");
	}
	
	public void SetWeakpointClose()
	{
		isOpen = false;
		WeakPointSetAnim("Close");
	}
	
	public void SetWeakpointIdle()
	{
		isOpen = false;
		WeakPointSetAnim("Idle");
	}
	
	public void WeakPointSetAnim(string inAnimName)
	{
		sprite.SetAnimWithName(inAnimName);
	}
	
	void OnTriggerEnter(Collider inCollider)
	{
		if(isOpen && (inCollider.tag == "WojiraMouth" || inCollider.tag.StartsWith("WojiraSpit")))
		{
			isOpen = false;
			((SMW_GiantRobot)FindObjectOfType(typeof(SMW_GiantRobot))).SubtrackWeakpoint();
			MonoSingleton<SMW_FXManager>.instance.Play("Explosion", transform.position);
			gameObject.SetActive(false);
		}
	}
}
