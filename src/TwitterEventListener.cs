/*
 * Holds one audio clip, assigned in the Unity inspector, with no behaviour.
 */
using UnityEngine;

public class TwitterEventListener : MonoBehaviour
{
	public AudioClip cashSound;
}
