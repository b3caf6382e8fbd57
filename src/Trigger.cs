/*
 * Calls ButtonHit on the gate's GateRaiser whenever anything enters this trigger; the audio mute
 * follows the sound preference.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
	public Transform gate;
	
	void OnEnable()
	{
		audio.mute = PlayerPrefs.GetInt("sound") == 1;
	}
	void OnTriggerEnter(Collider other)
	{
		gate.GetComponent<GateRaiser>().ButtonHit();

	}
}
