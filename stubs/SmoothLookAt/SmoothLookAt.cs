/*
 * Stand-in for the SmoothLookAt camera script: each LateUpdate it turns its object smoothly
 * toward the target.
 */
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
	public Transform target;
	const float damping = 6f;

	void LateUpdate()
	{
		if (target == null) return;
		Quaternion look = Quaternion.LookRotation(target.position - transform.position);
		transform.rotation = Quaternion.Lerp(transform.rotation, look, Time.deltaTime * damping);
	}
}
