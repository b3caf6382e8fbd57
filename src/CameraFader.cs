/*
 * Fades a child mesh's material alpha toward opaque or clear. Fade sets the duration and target,
 * then Update steps alpha by deltaTime over duration each frame and snaps to the target when the
 * timer runs out.
 */
using UnityEngine;

public class CameraFader : MonoBehaviour
{
	public Color faderColour = Color.black;
	
	private float timer;
	private float fadeDuration;
	private Material fadeMat;
	private float targetOpacity;
	// Use this for initialization
	void Start ()
	{
		fadeMat = GetComponentInChildren<MeshRenderer>().sharedMaterial;
		faderColour.a = 0;
		fadeMat.color = faderColour;
	}

	void Update()
	{
		if(timer <= 0) return;
		timer -= Time.deltaTime;
		if(timer <= 0)
		{
			faderColour.a = targetOpacity;
		}
		else 
		{
			float upDown = targetOpacity > 0 ? 1f : -1f;
			faderColour.a += (upDown * Time.deltaTime/fadeDuration);
		}

		fadeMat.color = faderColour;
	}

	public void Fade(float duration, bool toOpaque)
	{
		fadeDuration = timer = duration;
		targetOpacity = toOpaque ? 1f : 0f;
	}
}
