/*
 * Checks the race rules one piece at a time. The pieces are LapProgress lap counting,
 * CheckpointInfo ordering and distance conversion, Progress ordering and TimedStateMachine timing.
 * The tests also cover LapRecorder ghost keeping, GameData lap slots, rider setup from
 * PlayerPrefs, terrain grip, pads, bumps and AI replay. Most tests start a Game on a level, set
 * state directly (rider position, PlayerPrefs, saved laps or Time.deltaTime) and then advance with
 * short waits. Lap builds a synthetic lap from the given timestamps, with positions and yaws that
 * change at each index, so that save and load comparisons can check every snapshot.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests
{
	static GameObject Rider
	{
		get { return RaceTests.Rider; }
	}

	static LapRecorder.SnapShot[] Lap(params float[] timeStamps)
	{
		LapRecorder.SnapShot[] lap = new LapRecorder.SnapShot[timeStamps.Length];
		for (int i = 0; i < lap.Length; i++)
		{
			lap[i].timeStamp = timeStamps[i];
			// The second snapshot sits at (1, 0.5, -0.25) and faces 10 degrees, so a load that
			// reorders or drops snapshots compares unequal.
			lap[i].position = new Vector3(i, 0.5f, -i * 0.25f);
			lap[i].orientation = Quaternion.Euler(0, i * 10, 0);
		}
		return lap;
	}

	[Fact]
	public void LapsCountAtTheStartLineOnlyAfterEveryCheckpointAndBackwardsUndoesOne()
	{
		Game game = new Game("Duck", GameData.EGameMode.Race);
		LapProgress progress = Rider.GetComponent<LapProgress>();
		int crossings = 0;
		// Counts the crossedLine events separately from the Lap value.
		progress.crossedLine += rider => crossings++;
		// Placing the rider at 20 and then 40 degrees gives Lap 1; stepping back to 20 crosses
		// backwards and drops it to 0.
		foreach (float degrees in new float[] { 20, 40 })
		{
			Rider.transform.position = Scenes.OnRing(degrees, 0.5f);
			game.Play("wait 0.02");
		}
		Assert.Equal(1, progress.GetProgress.Lap);
		Rider.transform.position = Scenes.OnRing(20, 0.5f);
		game.Play("wait 0.02");
		Assert.Equal(0, progress.GetProgress.Lap);
		// Nine placements from 40 to 400 degrees in steps of 45 visit every checkpoint and end 40
		// degrees past the start, reaching Lap 2 with three events fired.
		for (float degrees = 40; degrees <= 400; degrees += 45)
		{
			Rider.transform.position = Scenes.OnRing(degrees, 0.5f);
			game.Play("wait 0.02");
		}
		Assert.Equal(2, progress.GetProgress.Lap);
		Assert.Equal(3, crossings);
		Assert.False(progress.RaceOver);
	}

	[Fact]
	public void CheckpointsRunInNumberOrderAndConvertProgressToDistance()
	{
		Game game = new Game("Dev");
		// The checkpoints are made in the order CP10, StartFinish, CP2 to show that they are
		// sorted by number with StartFinish first, so CP2 comes before CP10.
		Transform checkpoints = new GameObject("Checkpoints").transform;
		foreach (string name in new[] { "CP10", "StartFinish", "CP2" })
		{
			GameObject cp = new GameObject(name);
			cp.AddComponent<BoxCollider>();
			cp.transform.parent = checkpoints;
			// StartFinish is at the origin, CP2 at (0,0,10) and CP10 at (10,0,10).
			cp.transform.position = name == "CP2" ? new Vector3(0, 0, 10) : name == "CP10" ? new Vector3(10, 0, 10) : Vector3.zero;
		}
		CheckpointInfo info = new CheckpointInfo();
		Assert.Equal(new[] { "StartFinish", "CP2", "CP10" }, System.Array.ConvertAll(info.CheckPoints, c => c.name));
		Assert.Equal(10, info.FinalCheckpointNumber);

		// The lap length is 10 to CP2, plus 10 to CP10, plus sqrt(200) of about 14.14 back to the
		// start, about 34.14 in all.
		float lap = 20 + System.MathF.Sqrt(200);
		// Progress(2,1,3) is one full lap, plus the 10 to checkpoint 1, plus 3 past it.
		Assert.Equal(lap + 10 + 3, info.AsDistanceRaced(new Progress(2, 1, 3)), 3);
		// AsProgress inverts that sum: lap+13 gives lap 2, checkpoint 1 and distance 3, and a
		// distance of 0 gives lap 1 at checkpoint 0.
		Progress back = info.AsProgress(lap + 13);
		Assert.Equal(new[] { 2, 1 }, new[] { back.Lap, back.Checkpoint });
		Assert.Equal(3, back.Distance, 3);
		Progress start = info.AsProgress(0);
		Assert.Equal(new[] { 1, 0 }, new[] { start.Lap, start.Checkpoint });
		// Lap 0 counts as no distance, whatever its checkpoint and distance are.
		Assert.Equal(0, info.AsDistanceRaced(new Progress(0, 2, 5)));

		// From the last two checkpoints the line heads for the next one, and from the last back to the start.
		Assert.Equal(new Vector3(5, 0, 10), info.PositionOnRaceLine(new Progress(1, 1, 5)));
		// Checkpoint 2 is CP10. Going on from it by lap-20-sqrt(50), about 7.07, which is half of
		// the 14.14 leg home, lands at (5,0,5).
		Assert.True((info.PositionOnRaceLine(new Progress(1, 2, lap - 20 - System.MathF.Sqrt(50))) - new Vector3(5, 0, 5)).magnitude < 0.001f);
	}

	[Fact]
	public void PlaceAtTheFinishCountsTheOpponentsAhead()
	{
		Game game = new Game("Duck", GameData.EGameMode.Race);
		// Opponents at 90 and at 80 degrees a second are both ahead at the finish, so the rider
		// places third and the win key stays unset.
		RaceTests.SaveRingLap("Duck_AI1", 20, 90, 15);
		RaceTests.SaveRingLap("Duck_AI2", 20, 80, 15);
		Application.LoadLevel("Duck");
		string end = game.Play("wait 3", "ride 19 -0.5", "show");
		Assert.Contains("text: Place: 3\n", end);
		Assert.False(PlayerPrefs.HasKey("quackachieve_quackwin"));
	}

	[Fact]
	public void ProgressOrdersByLapThenCheckpointThenDistance()
	{
		// Lap outranks checkpoint, and checkpoint outranks distance; equal values are neither less
		// nor greater.
		Assert.True(new Progress(2, 0, 0) > new Progress(1, 7, 9));
		Assert.True(new Progress(1, 3, 0) > new Progress(1, 2, 9));
		Assert.True(new Progress(1, 3, 2) < new Progress(1, 3, 2.5f));
		Assert.False(new Progress(1, 3, 2) < new Progress(1, 3, 2) || new Progress(1, 3, 2) > new Progress(1, 3, 2));
	}

	[Fact]
	public void TimedStateMachineCarriesAnOverrunIntoTheNextStatesAndEnds()
	{
		// State names alternate with durations, so A, B and C last one second each.
		TimedStateMachine machine = new TimedStateMachine(new[] { "A", "1", "B", "1", "C", "1" });
		// A single update of 2.5 seconds passes A and B and leaves C half done.
		Time.deltaTime = 2.5f;
		machine.Update();
		Assert.True(machine.StateChanged());
		Assert.Equal("C", machine.CurrentStateName);
		Assert.Equal(0.5f, machine.Progress, 3);
		// 0.4 seconds brings C to 0.9 with no change; the next 0.4 passes its end and the machine
		// enters END.
		Time.deltaTime = 0.4f;
		machine.Update();
		Assert.False(machine.StateChanged());
		machine.Update();
		Assert.Equal("END", machine.CurrentStateName);
		Assert.True(machine.StateChanged());
	}

	[Fact]
	public void TimeTrialKeepsOnlyABetterLapAndUnlocksItsAchievementOnce()
	{
		Game game = new Game("Duck", GameData.EGameMode.TimeTrial);
		LapRecorder recorder = Rider.GetComponent<LapRecorder>();
		// The ghost lap takes 30 seconds, so a 31-second lap is rejected and no ghost file is
		// written.
		GameData.Instance.ghostLap = Lap(0, 30);
		bool unlocked;
		recorder.StartLap();
		// The snapshot stamped 31 is added as the end of the current lap.
		recorder.GetCurrentLap.Add(Lap(0, 31)[1]);
		Assert.False(recorder.TimeTrialLapEnded(out unlocked));
		Assert.False(unlocked);
		Assert.Equal(30, GameData.Instance.ghostLap.LapTime());
		Assert.False(File.Exists(Path.Combine(game.data, "Duck_Ghost.lap")));

		// 29 seconds beats the ghost, is saved as Ghost and unlocks the achievement; 28 seconds
		// beats it again, but the achievement does not unlock a second time.
		recorder.StartLap();
		recorder.GetCurrentLap.Add(Lap(0, 29)[1]);
		Assert.True(recorder.TimeTrialLapEnded(out unlocked));
		Assert.True(unlocked);
		Assert.Equal(29, GameData.Instance.LoadMyLapData("Ghost").LapTime());

		recorder.StartLap();
		recorder.GetCurrentLap.Add(Lap(0, 28)[1]);
		Assert.True(recorder.TimeTrialLapEnded(out unlocked));
		Assert.False(unlocked);
	}

	[Fact]
	public void LapsAreSavedAsTheTracksNextAILapAndLoadBackUnchanged()
	{
		Game game = new Game("Duck", GameData.EGameMode.Race);
		LapRecorder.SnapShot[] lap = Lap(0, 0.02f, 0.04f);
		// An empty name saves to the track's next slot: AI1 first, then AI2.
		Assert.True(GameData.Instance.SaveLapData(lap, string.Empty));
		Assert.True(GameData.Instance.SaveLapData(Lap(0), string.Empty));
		// A lap loads equal to what was saved, and an unused slot loads as an empty array.
		Assert.Equal(lap, GameData.Instance.LoadMyLapData("AI1"));
		Assert.Single(GameData.Instance.LoadMyLapData("AI2"));
		Assert.Empty(GameData.Instance.LoadMyLapData("AI3"));

		// Once Valley is loaded, NextCupLevel is Menu and Valley's AI1 slot is empty.
		Application.LoadLevel("Valley");
		game.Play("wait 0.02");
		Assert.Equal("Menu", GameData.Instance.NextCupLevel);
		Assert.Empty(GameData.Instance.LoadMyLapData("AI1"));
	}

	[Fact]
	public void SavedEquipmentAndSensitivityAreAppliedToTheRider()
	{
		Game game = new Game("Dev");
		// These keys are set before Duck loads so that the rider reads them at start.
		PlayerPrefs.SetString("CurrentEngine", "Engine3");
		PlayerPrefs.SetString("CurrentUnicycle", "Unicycle4");
		PlayerPrefs.SetString("CurrentOutfit", "Outfit4");
		PlayerPrefs.SetString("CurrentWeight", "Weight3");
		PlayerPrefs.SetString("Sensitivity", "High");
		PlayerPrefs.SetInt("sound", 1);
		Application.LoadLevel("Duck");
		game.Play("wait 3");
		Cyclist cyclist = Rider.GetComponent<Cyclist>();
		Assert.True(cyclist.Engine3.active && !cyclist.Engine1.active && !cyclist.Engine2.active);
		Assert.True(cyclist.Unicycle4.active && !cyclist.Unicycle1.active);
		// The top speed, drag and mass asserted here come from this mix of engine, unicycle and
		// weight.
		Assert.Equal(14.4f, cyclist.TopSpeed);
		Assert.Same(cyclist.Engine3sound, cyclist.audio.clip);
		Assert.Same(cyclist.GoldGoose, cyclist.Goose.renderer.sharedMaterial);
		Assert.Equal(0.19f, Rider.GetComponent<Rigidbody>().drag);
		Assert.Equal(0.95f, Rider.GetComponent<Rigidbody>().mass);
		Assert.True(cyclist.audio.mute);

		// High sensitivity turns 45/1150 radians (2.24 degrees) a physics step at a tilt of -0.5, Med
		// 1.36 degrees: a second is about fifty steps.
		game.Play("ride 1 -0.5");
		// The bounds allow 48 to 51 steps at 2.24 degrees each.
		Assert.InRange(Rider.transform.rotation.eulerAngles.y, 48 * 2.24f, 51 * 2.24f);
	}

	[Fact]
	public void TerrainSetsTheGripWaterSlowsBoostPadsPushAndBumpsHonk()
	{
		Game game = new Game("Duck", GameData.EGameMode.Race);
		// AI1 at 0 degrees a second stays at 300 degrees, where the rider can bump into it.
		RaceTests.SaveRingLap("Duck_AI1", 300, 0, 30);
		Application.LoadLevel("Duck");
		game.Play("wait 3", "ride 0.5");
		WheelCollider wheel = Rider.GetComponent<WheelCollider>();
		// The untouched terrain gives a grip of 0.3.
		Assert.Equal(0.3f, wheel.forwardFriction.stiffness, 3);
		TerrainData terrain = Terrain.activeTerrain.terrainData;
		// Every alphamap cell is set to 0.6 of layer 0 and 0.4 of layer 1; after one more step the
		// grip reads 0.42.
		for (int z = 0; z < terrain.alphamapHeight; z++)
			for (int x = 0; x < terrain.alphamapWidth; x++)
			{
				terrain.alphamap[z, x, 0] = 0.6f;
				terrain.alphamap[z, x, 1] = 0.4f;
			}
		game.Play("ride 0.1");
		Assert.Equal(0.42f, wheel.forwardFriction.stiffness, 3);

		Rigidbody body = Rider.GetComponent<Rigidbody>();
		float speed = body.velocity.magnitude;
		// Standing on Pad raises the speed by more than 4 within 0.06 seconds.
		Rider.transform.position = Game.Find("Pad").transform.position;
		game.Play("wait 0.06");
		Assert.True(body.velocity.magnitude > speed + 4, body.velocity.magnitude.ToString());

		ReplayLap ai = Game.Find("/AI1").GetComponent<ReplayLap>();
		// Hitting AI1 gives it a penalty of over 0.4 seconds and sets the rider's private honking
		// flag.
		Rider.transform.position = ai.transform.position;
		game.Play("wait 0.04");
		Assert.True(ai.penaltyTimer > 0.4f);
		Assert.True(Game.Private<bool>(Rider.GetComponent<Cyclist>(), "honking"));

		Game wet = new Game("Duck", GameData.EGameMode.Race);
		// With the water raised to height 1, the grip stays at 0.3 but the rider is nearly stopped
		// after riding 2 seconds.
		Game.Find("Daylight Simple Water").transform.position = new Vector3(0, 1, 0);
		wet.Play("wait 3", "ride 2");
		Assert.Equal(0.3f, Rider.GetComponent<WheelCollider>().forwardFriction.stiffness, 3);
		Assert.True(Rider.GetComponent<Rigidbody>().velocity.magnitude < 0.1f);
	}

	[Fact]
	public void ReplayStopsAtItsLapsEndAndSlowsWhenFarAheadOfTheRider()
	{
		Game game = new Game("Duck", GameData.EGameMode.Race);
		RaceTests.SaveRingLap("Duck_AI1", 20, 90, 6);
		RaceTests.SaveRingLap("Duck_AI2", 20, 90, 1);
		Application.LoadLevel("Duck");
		game.Play("wait 0.02");
		// LapProgress is switched off and the rider is moved far away so that both opponents end
		// up far ahead.
		Rider.GetComponent<LapProgress>().enabled = false;
		Rider.transform.position = new Vector3(100, 0.5f, 190);
		game.Play("wait 3");
		Transform ai1 = Game.Find("/AI1").transform, ai2 = Game.Find("/AI2").transform;
		// At the start AI2's meshes are tilted 13 degrees about x.
		Assert.True((Game.Find("/AI2/Meshes").transform.localEulerAngles - new Vector3(13, 0, 0)).magnitude < 0.001f);

		game.Play("wait 2");
		// AI2's one-second lap ends at 20 + 90 = 110 degrees, where it stays with its meshes
		// level.
		Assert.True((ai2.position - Scenes.OnRing(110, 0.5f)).magnitude < 0.01f);
		Assert.Equal(Vector3.zero, Game.Find("/AI2/Meshes").transform.localEulerAngles);

		// Far ahead it replays at about 0.6 of its speed: under the 45 degrees of half a second.
		Vector3 before = ai1.position - Scenes.centre;
		game.Play("wait 0.5");
		Vector3 after = ai1.position - Scenes.centre;
		// Gives the signed turn about y from atan2 of the cross product's y and the dot product.
		float turned = Mathf.Rad2Deg * (float)System.Math.Atan2(Vector3.Cross(before, after).y, Vector3.Dot(before, after));
		Assert.InRange(turned, 20, 35);
	}
}
