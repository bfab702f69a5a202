using UnityEngine;

// Moves its rigidbody onto the target by velocity each physics step, so the velocity is the real one.
public class RigidBodyFollow : MonoBehaviour
{
	public Transform target;
	
	void FixedUpdate()
	{
		rigidbody.velocity = (target.position - transform.position) / Time.fixedDeltaTime;
	}
}
