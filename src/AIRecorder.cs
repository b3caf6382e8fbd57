/*
 * Records the object's position and rotation every frame while recording, stamped with the time
 * since StartLap. When the on-screen button stops recording, the list is saved as lap data, and
 * the same button starts the next lap.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIRecorder : MonoBehaviour
{
	List<LapRecorder.SnapShot> animData;
	
	private bool recording;
	private float timer;
	
	//Functions
	void Start()
	{
		// Room is reserved up front so a long lap can add frames without the list having to grow.
		animData = new List<LapRecorder.SnapShot>(9000);
		recording = false;
	}
	
	void Update()
	{
		if(!recording) return;
		
		timer += Time.deltaTime;
		LapRecorder.SnapShot snapShot;
		snapShot.position = transform.position;
		snapShot.orientation = transform.rotation;
		snapShot.timeStamp = timer;
		animData.Add(snapShot);
	}
	
	public void StartLap()
	{
		timer = 0;
		recording = true;
		animData.Clear();
		LapRecorder.SnapShot snapShot;
		snapShot.position = transform.position;
		snapShot.orientation = transform.rotation;
		// The first frame is stamped zero so a replay starts exactly at the starting position.
		snapShot.timeStamp = 0;
		animData.Add(snapShot);				
		
	}

	public bool SaveAI()
	{
		Debug.LogWarning(string.Format("Saving AI lap with a total time of {0}", animData.LapTimeDisplay()));
		return GameData.Instance.SaveLapData(animData.ToArray(), string.Empty);
	}

	void OnGUI()
	{
        float sw = Screen.width;
        float sh = Screen.height;
	    GUILayout.BeginArea(new Rect(0, sh/3, sw/8, sh/3));
		if(GUILayout.Button(recording ? "Stop Recording" : "Start Recording"))
		{
			if(recording)
			{
				SaveAI();
				recording = false;
			}
			else
				StartLap();
		}
		GUILayout.EndArea();
	}
}
