/*
 * Runs a race scene from /LocalScripts. It sets up the rider and the opponents (the Ghost alone
 * in a time trial, the AI riders otherwise), counts down on the HUD and then lets them go. It
 * times each lap of a time trial and sends the Ghost off again, ends a race after the rider's
 * last lap with its place, rescues a rider that went out of bounds behind a camera fade, and
 * pauses on the back key.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public GameObject[] guiPlanes;
	public CCText hudText;
	public float fadeTime = 0.5f;
	public float endDelay = 4f;

	TimedStateMachine countdown;
	Cyclist cyclist;
	LapProgress playerProgress;
	LapRecorder lapRecorder;
	CameraFader fader;
	GameObject[] opponents;
	Vector3 rescuePos;
	Quaternion rescueRot;

	GameData GI
	{
		get { return GameData.Instance; }
	}

	public GameObject[] GetOpponents
	{
		get { return opponents; }
	}

	void Start()
	{
		Time.timeScale = 1f;
		GI.state = GameData.EGameState.Countdown;
		GI.ghostLap = GI.LoadMyLapData("Ghost");

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		cyclist = player.GetComponent<Cyclist>();
		playerProgress = player.GetComponent<LapProgress>();
		lapRecorder = player.GetComponent<LapRecorder>();
		fader = Camera.main.GetComponent<CameraFader>();
		cyclist.LoadPlayerPrefs();
		cyclist.enabled = false;	// held still until Go

		List<GameObject> riders = new List<GameObject>();
		foreach (ReplayLap r in FindObjectsOfType(typeof(ReplayLap)))
		{
			if ((r.name == "Ghost") == (GI.mode == GameData.EGameMode.TimeTrial))
				riders.Add(r.gameObject);
			else
				r.gameObject.SetActiveRecursively(false);
		}
		opponents = riders.ToArray();

		playerProgress.crossedLine += CrossedLine;
		playerProgress.outOfBounds += GoneOutOfBounds;

		audio.mute = PlayerPrefs.GetInt("sound") == 1;
		if (PlayerPrefs.GetInt("soundtrack") != 1) audio.Play();

		countdown = new TimedStateMachine(new string[] { "3", "1", "2", "1", "1", "1", "Go", "1" });
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) Pause();

		if (countdown == null) return;
		countdown.Update();
		if (!countdown.StateChanged()) return;

		hudText.Text = countdown.CurrentStateName;
		if (countdown.CurrentStateName == "Go")
		{
			GI.state = GameData.EGameState.Running;
			cyclist.enabled = true;
			foreach (GameObject o in opponents)
			{
				o.GetComponent<ReplayLap>().Go();
			}
			if (GI.mode != GameData.EGameMode.TimeTrial)
				GetComponent<PowerUpManager>().StartWork(opponents);
		}
		else if (countdown.CurrentStateName == "END")
		{
			hudText.Text = string.Empty;
			countdown = null;
		}
	}

	void CrossedLine(GameObject rider)
	{
		if (GI.mode == GameData.EGameMode.TimeTrial)
		{
			// The first crossing starts the clock; each later one ends a lap.
			if (playerProgress.GetProgress.Lap > 1)
			{
				bool unlockedAchievement;
				hudText.Text = "Lap time: " + lapRecorder.GetCurrentLap.LapTimeDisplay();
				if (lapRecorder.TimeTrialLapEnded(out unlockedAchievement)) hudText.Text += "\nNew best lap!";
				if (unlockedAchievement) hudText.Text += "\nAchievement unlocked!";
			}
			lapRecorder.StartLap();

			ReplayLap ghost = opponents[0].GetComponent<ReplayLap>();
			opponents[0].SetActiveRecursively(true);
			ghost.GetReady();
			ghost.Go();
		}
		else if (playerProgress.RaceOver && GI.state == GameData.EGameState.Running)
		{
			GI.state = GameData.EGameState.Finished;
			int place = 1;
			foreach (GameObject o in opponents)
			{
				if (o.GetComponent<LapProgress>().GetProgress > playerProgress.GetProgress) place++;
			}
			hudText.Text = "Place: " + place;
			if (place == 1 && LapRecorder.CheckPlaceforAchievement()) hudText.Text += "\nAchievement unlocked!";
			Invoke("EndRace", endDelay);
		}
	}

	void EndRace()
	{
		Application.LoadLevel(GI.mode == GameData.EGameMode.Cup ? GI.NextCupLevel : "Menu");
	}

	public void GoneOutOfBounds(Vector3 pos, Quaternion rot)
	{
		rescuePos = pos;
		rescueRot = rot;
		fader.Fade(fadeTime, true);
		Invoke("Rescue", fadeTime);
	}

	void Rescue()
	{
		cyclist.transform.position = rescuePos;
		cyclist.transform.rotation = rescueRot;
		cyclist.rigidbody.velocity = Vector3.zero;
		playerProgress.enabled = true;	// it switched itself off when it asked for the rescue
		fader.Fade(fadeTime, false);
	}

	public void EnableGUIPlanes(bool enable)
	{
		foreach (GameObject plane in guiPlanes)
		{
			plane.SetActiveRecursively(enable);
		}
	}

	public void EnableOpponentsSound(bool enable)
	{
		foreach (GameObject o in opponents)
		{
			o.audio.enabled = enable;
		}
	}

	void Pause()
	{
		Time.timeScale = 0f;
		EnableGUIPlanes(false);
		cyclist.EnableSound(false);
		EnableOpponentsSound(false);
		cyclist.AccelerateButton.renderer.enabled = false;
		Camera.main.GetComponent<PauseMenu>().enabled = true;
	}
}
