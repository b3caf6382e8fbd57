/*
 * Keeps a shadow object on the ground below its parent by raycasting down every frame, ignoring
 * layers 8 and 2. The shadow is lifted 0.08 above the hit point and oriented from the surface
 * normal; if nothing is hit, it stays where it was.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
	int allLayersExceptUnicycle = ~((1 << 8) | (1 << 2));

	Vector3 heightAdjust = new Vector3(0, 0.08f, 0);
	/// <summary>
	/// Turns the surface normal 90 degrees about Z before LookRotation; on flat ground the normal
	/// (0,1,0) becomes (-1,0,0).
	/// </summary>
	Quaternion planeRot = Quaternion.AngleAxis(90f, Vector3.forward);

	void Update()
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.parent.position, Vector3.down, out hit, Mathf.Infinity, allLayersExceptUnicycle))
		{
			transform.position = hit.point + heightAdjust;
			Vector3 relativeNormal = planeRot * hit.normal;
			transform.rotation = Quaternion.LookRotation(relativeNormal);
		}
	}
}
