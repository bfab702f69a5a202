using UnityEngine;

// A beam that is on while its object is active; a beam with damage hurts the worm it touches.
public class SMW_Beam : MonoBehaviour
{
	public int damageAmount;
	
	public void Activate()
	{
		gameObject.SetActive(true);
	}
	
	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider inCollider)
	{
		if(damageAmount > 0 && (inCollider.tag == "WojiraMouth" || inCollider.tag == "Player"))
		{
			SMW_Player.instance.SubHealth(damageAmount);
		}
	}
}
