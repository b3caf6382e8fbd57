/*
 * Drives whole races through the Game harness, whose Play runs scripted steps such as taps, key
 * presses, waits and "ride seconds tilt"; the text that a "show" step returns is what the
 * assertions search. Each test starts a fresh Game and then checks several kinds of result: scene
 * objects found by path or by tag, lap files under game.data, PlayerPrefs keys and Time.timeScale.
 * SaveRingLap writes a synthetic lap through GameData before a level is reloaded, so that the
 * reloaded track finds it as an opponent's lap. Rider and Marker look their object up again on
 * every access.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RaceTests
{
	// A lap round the track's ring, saved for the track as if it had been recorded.
	public static void SaveRingLap(string name, float fromDegrees, float degreesPerSecond, float seconds)
	{
		List<LapRecorder.SnapShot> lap = new List<LapRecorder.SnapShot>();
		// Takes one snapshot every tenth of a second, from zero while i*0.1 stays within seconds.
		// The angle grows linearly, so 90 degrees a second for 20 seconds sweeps 1800 degrees,
		// which is five rings.
		for (int i = 0; i * 0.1f <= seconds; i++)
		{
			LapRecorder.SnapShot s;
			s.timeStamp = i * 0.1f;
			s.position = Scenes.OnRing(fromDegrees + degreesPerSecond * s.timeStamp, 0.5f);
			// Yaw is the current ring angle plus a quarter turn, so at fromDegrees 20 and time 0
			// it is 110.
			s.orientation = Quaternion.Euler(0, fromDegrees + degreesPerSecond * s.timeStamp + 90, 0);
			lap.Add(s);
		}
		// The name, such as Duck_AI1, decides which slot a later LoadLevel of that track reads.
		GameData.Instance.SaveLapData(lap.ToArray(), name);
	}

	static PowerUpMarker Marker()
	{
		Object[] markers = Object.FindObjectsOfType(typeof(PowerUpMarker));
		// Gives null when no marker exists, and the polling loops use that as their keep-going
		// condition.
		return markers.Length > 0 ? (PowerUpMarker)markers[0] : null;
	}

	public static GameObject Rider
	{
		// The rider is looked up by the Player tag on each read, so it is whichever rider the
		// loaded level has.
		get { return GameObject.FindGameObjectWithTag("Player"); }
	}

	[Fact]
	public void RaceCountsDownRunsThreeLapsThenShowsThePlaceAndReturnsToTheMenu()
	{
		Game game = new Game();
		// Just after the menu taps the countdown shows 3, the Cyclist is still disabled and the
		// LocalScripts audio is playing; Go enables it.
		Assert.Contains("text: 3", game.Play("tap Start", "tap Quickrace", "tap Beach", "tap Duck", "wait 0.1", "show"));
		Assert.False(Rider.GetComponent<Cyclist>().enabled);
		Assert.True(Game.Private<bool>(Game.Find("/LocalScripts").audio, "playing"));
		Assert.Contains("text: Go", game.Play("wait 3", "show"));
		Assert.True(Rider.GetComponent<Cyclist>().enabled);

		// Twelve seconds at tilt -0.5 pass the line once, so Lap reads 2; eight more finish the
		// race in first place.
		game.Play("ride 12 -0.5");
		Assert.Equal(2, Rider.GetComponent<LapProgress>().GetProgress.Lap);
		Assert.Contains("text: Place: 1 | Achievement unlocked!", game.Play("ride 8 -0.5", "show"));
		// A first-place finish sets the quackwin key to 1, and four seconds later the Menu level
		// is loaded.
		Assert.Equal(1, PlayerPrefs.GetInt("quackachieve_quackwin"));
		game.Play("wait 4");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void CupGoesOnToThePacksNextTrack()
	{
		// A Cup race on LightHouse loads Valley afterwards instead of returning to Menu.
		Game game = new Game("LightHouse", GameData.EGameMode.Cup);
		game.Play("wait 3", "ride 19 -0.5", "wait 4");
		Assert.Equal("Valley", Application.loadedLevelName);
	}

	[Fact]
	public void TimeTrialTimesEachLapAndRidesTheBestAsTheGhost()
	{
		Game game = new Game();
		game.Play("tap Start", "tap Timetrial", "tap Beach", "tap Duck", "wait 4");
		// No Ghost object exists until a best lap has been saved.
		Assert.Null(Game.Find("/Ghost"));
		// A nine-second ride completes a lap of just over five seconds, which is written to
		// Duck_Ghost.lap as the new best.
		string lap = game.Play("ride 9 -0.5", "show");
		Assert.Contains("text: Lap time: 5.", lap);
		Assert.Contains("New best lap! | Achievement unlocked!", lap);
		Assert.True(File.Exists(Path.Combine(game.data, "Duck_Ghost.lap")));
		Assert.Equal(1, PlayerPrefs.GetInt("quackachieve_quacklap"));
		Vector3 ghostAt = Game.Find("/Ghost").transform.position;
		// The ghost moving within half a second shows that it replays the saved lap.
		game.Play("wait 0.5");
		Assert.NotEqual(ghostAt, Game.Find("/Ghost").transform.position);

		// ResetAchievements removes the quacklap key that was set above.
		LapRecorder.ResetAchievements();
		Assert.False(PlayerPrefs.HasKey("quackachieve_quacklap"));
	}

	[Fact]
	public void RiderLeavingTheTrackIsPutBackOnTheLineBehindAFade()
	{
		Game game = new Game("Duck", GameData.EGameMode.Race);
		// The fade state is read from the alpha of the material on the first MeshRenderer under
		// the main camera.
		Material fade = Camera.main.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		// Riding 3.8 seconds with no tilt leaves the ring and starts the fade-out.
		game.Play("wait 3", "ride 3.8 0");
		Assert.True(fade.color.a > 0, "fading out");
		game.Play("wait 0.4");
		// After 0.4 seconds the rider is back between 10 units from the centre and the ring
		// radius, with its velocity zeroed.
		float fromCentre = (Rider.transform.position - Scenes.centre).magnitude;
		Assert.InRange(fromCentre, 10f, Scenes.ringRadius);
		Assert.Equal(Vector3.zero, Rider.GetComponent<Rigidbody>().velocity);
		game.Play("wait 0.6");
		Assert.Equal(0, fade.color.a);

		// Far off the racing line the lap counter asks for the rescue and is switched back on.
		LapProgress progress = Rider.GetComponent<LapProgress>();
		// Within 0.1 seconds LapProgress is off; 0.5 seconds later it is on again and the rider is
		// back inside the ring band.
		Rider.transform.position = Scenes.centre + new Vector3(40, 0.5f, 0);
		game.Play("wait 0.1");
		Assert.False(progress.enabled);
		game.Play("wait 0.5");
		Assert.True(progress.enabled);
		Assert.InRange((Rider.transform.position - Scenes.centre).magnitude, 10f, Scenes.ringRadius);
	}

	[Fact]
	public void TrailingRiderGetsAPowerUpThatHitsTheOpponents()
	{
		Game game = new Game("Duck", GameData.EGameMode.Race);
		// AI1 starts at 20 degrees and moves 90 degrees a second for 20 seconds; the level is
		// reloaded so that the opponent uses this lap.
		SaveRingLap("Duck_AI1", 20, 90, 20);
		Application.LoadLevel("Duck");
		game.Play("wait 3");
		PowerUpMarker marker = null;
		// Polls once a second for up to 30 seconds. A missing or destroyed Unity object converts
		// to false, so !marker keeps the loop going.
		for (int i = 0; i < 30 && !marker; i++)
		{
			game.Play("wait 1");
			marker = Marker();
		}
		Assert.True(marker);
		// A marker sits 1 unit up and within 11 units of the ring radius from the centre.
		Assert.Equal(1f, marker.transform.position.y, 2);
		Assert.InRange((marker.transform.position - Scenes.centre).magnitude, Scenes.ringRadius - 11, Scenes.ringRadius + 11);

		ReplayLap ai = Game.Find("/AI1").GetComponent<ReplayLap>();
		Rider.AddComponent<BoxCollider>();	// a second collider of the rider hits the marker in the same step
		Rider.transform.position = marker.transform.position;
		// Console.Error is swapped out for the pickup step and restored afterwards, so errors
		// raised while both colliders touch the marker can be checked.
		System.IO.TextWriter was = System.Console.Error;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetError(log);
		game.Play("wait 0.1");
		System.Console.SetError(was);
		Assert.False(marker);
		Assert.DoesNotContain("Error", log.ToString());
		// A hit opponent either plays its animation or has its particles turned black.
		Assert.True(Game.Private<bool>(ai.animation, "playing") || ai.GetComponentInChildren<ParticleSystem>().startColor.Equals(Color.black));

		// Whether or not a second marker appears within 30 seconds, none is left after 12.5
		// seconds more.
		for (int i = 0; i < 30 && !marker; i++)
		{
			game.Play("wait 1");
			marker = Marker();
		}
		game.Play("wait 12.5");
		Assert.False(marker);
	}

	[Fact]
	public void PauseStopsTheRaceAndItsMenuResumesPostsAndLeaves()
	{
		Game game = new Game("Duck", GameData.EGameMode.TimeTrial);
		game.Play("wait 3", "ride 1");
		// Escape sets timeScale to 0, lists the pause buttons and hides HUDText.
		string paused = game.Play("key Escape", "wait 0.1", "show");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("tap: Button(Resume), Button(Restart), Button(Main Menu), Button(Facebook Login), Button(Twitter Login)", paused);
		Assert.False(Game.Find("HUDText"));

		// Console returns the output of the tap, and the first post earns 5 Bills, which are
		// stored in BillAmount.
		game.Play("tap Button(Facebook Login)", "wait 0.1");
		Assert.Contains("Facebook: posted", game.Console("tap Button(Post score to FB)"));
		Assert.Equal(5, PlayerPrefs.GetInt("BillAmount"));
		game.Play("tap Button(Twitter Login)", "wait 0.1");
		Assert.Contains("Twitter: posted", game.Console("tap Button(Tweet fastest lap)"));
		Assert.Contains("text: 5 Bills Earned!", game.Play("wait 0.1", "show"));

		// Resume restores timeScale 1, the HUD and the accelerate button, and removes every
		// button.
		game.Play("tap Button(Resume)");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game.Find("HUDText") && Game.Find("AccelerateButton").renderer.enabled);
		Assert.DoesNotContain("Button(", game.Show());

		// Restart returns to the countdown; Main Menu loads Menu with timeScale back at 1.
		game.Play("key Escape", "tap Button(Restart)", "wait 0.1");
		Assert.Contains("text: 3", game.Show());
		game.Play("key Escape", "tap Button(Main Menu)", "wait 0.1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);

		Game cup = new Game("Duck", GameData.EGameMode.Cup);
		// The pause menu in Cup mode leaves Restart out.
		Assert.DoesNotContain("Restart", cup.Play("key Escape", "wait 0.1", "show"));
	}

	[Fact]
	public void RecordedLapsBecomeTheNextAILapsThatOpponentsReplay()
	{
		// With record on, two recordings are saved as Duck_AI1 and then Duck_AI2.
		Game game = new Game("Duck", GameData.EGameMode.Race, record: true);
		Assert.Contains("buttons: Start Recording", game.Show());
		game.Play("press Start Recording", "wait 3", "ride 5 -0.5", "press Stop Recording", "press Start Recording", "wait 1", "press Stop Recording");
		Assert.True(File.Exists(Path.Combine(game.data, "Duck_AI1.lap")));
		Assert.True(File.Exists(Path.Combine(game.data, "Duck_AI2.lap")));

		// A race that shares the same data folder starts AI1 where the recording began and moves
		// it more than 5 units in 7 seconds.
		Game race = new Game("Duck", GameData.EGameMode.Race, data: game.data);
		race.Play("wait 3");
		Vector3 at = Game.Find("/AI1").transform.position;
		Assert.True((at - Rider.transform.position).magnitude < 1, "starts where the recording started");
		race.Play("wait 7");
		Assert.True((Game.Find("/AI1").transform.position - at).magnitude > 5, "rides the recorded lap");
	}
}
