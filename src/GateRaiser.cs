/*
 * Raises its gate once, by height over riseTime, when its button is hit.
 */
using UnityEngine;

public class GateRaiser : MonoBehaviour
{
	public float height = 3f;
	public float riseTime = 2f;

	private bool raised;
	private float timer;
	private Vector3 startPosition;

	public void ButtonHit()
	{
		if (raised) return;
		raised = true;
		startPosition = transform.position;
	}

	void Update()
	{
		if (!raised || timer >= riseTime) return;
		timer = Mathf.Min(riseTime, timer + Time.deltaTime);
		transform.position = startPosition + Vector3.up * (height * timer / riseTime);
	}
}
