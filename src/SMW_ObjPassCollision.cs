/*
 * Passes trigger entries on this object's collider to parentObj's handler.
 */
using UnityEngine;

public class SMW_ObjPassCollision : MonoBehaviour
{
	public SMW_ActorBase parentObj;
	
	void OnTriggerEnter (Collider inCollider)
	{
		parentObj.OnTriggerEnter(inCollider);
	}
}
