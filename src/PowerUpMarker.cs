/*
 * Marks a power-up pickup. When a collider whose root object is named pfCyclist enters the
 * trigger, it raises markerHitEvent with the marker's own object, possibly once per collider;
 * GoAway destroys the marker.
 */
using UnityEngine;

public delegate void PowerUpMarkerHitEvent(GameObject sender);

public class PowerUpMarker : MonoBehaviour
{
	public event PowerUpMarkerHitEvent markerHitEvent;

	public void GoAway()
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider other)
	{

		GameObject obj = other.gameObject;
		while (obj.transform.parent != null) obj = obj.transform.parent.gameObject;	// return root game object.

		if (obj.name != "pfCyclist") return;	// only cyclists can pick these up.

		if (markerHitEvent != null)
		{
			markerHitEvent(gameObject);
		}
	}
}
