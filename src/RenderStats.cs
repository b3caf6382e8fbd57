/*
 * Estimates frame rate by recording a timestamp at each camera pre-render and dropping any older
 * than one second. FPS is the number remaining, so 60 renders in the last second give 60.
 */
using UnityEngine;

public class RenderStats : MonoBehaviour
{
	System.Collections.Generic.Queue<float> renderTimes;
	float fps;

	void Start()
	{
		renderTimes = new System.Collections.Generic.Queue<float>(100);
	}

	void OnPreRender()	// doesnt work when using OnWillRenderObject.
	{
		renderTimes.Enqueue(Time.realtimeSinceStartup);
		while (Time.realtimeSinceStartup - renderTimes.Peek() > 1f)
		{
			renderTimes.Dequeue();
		}
	}

	public int FPS
	{
		get { return renderTimes.Count; }
	}
}
