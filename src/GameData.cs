/*
 * The game's global data, made on first use and kept across scene loads: the chosen mode and
 * state, the laps to replay (ghost and challenger), the tracks' friendly names and packs, and the
 * lap files. A lap is saved as plain text in persistentDataPath, one snapshot a line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public delegate void OpponentNameChangedEvent(string name);

public class GameData
{
	public enum EGameMode { NoSelection, Race, Cup, TimeTrial }
	public enum EGameState { Countdown, Running, Finished }

	static GameData instance;
	public static GameData Instance
	{
		get
		{
			if (instance == null) instance = new GameData();
			return instance;
		}
	}

	public EGameState state = EGameState.Countdown;
	public EGameMode mode = EGameMode.NoSelection;
	public LapRecorder.SnapShot[] ghostLap = new LapRecorder.SnapShot[0];
	public LapRecorder.SnapShot[] multiplayerLap;
	public event OpponentNameChangedEvent opponentNameChanged;

	string opponentName = "Challenger";
	public string multiplayerOpponentName
	{
		get { return opponentName; }
		set
		{
			opponentName = value;
			if (opponentNameChanged != null) opponentNameChanged(value);
		}
	}

	// Tracks in the order each pack races them.
	public Dictionary<string, string> mapLevelsToPacks = new Dictionary<string, string>
	{
		{ "Duck", "Beach" }, { "LightHouse", "Beach" }, { "Valley", "Beach" },
		{ "Road", "Road" }, { "Road2", "Road" }, { "Road3", "Road" },
		{ "Castle", "Castle" }, { "Castle2", "Castle" }, { "Castle3", "Castle" }
	};

	public Dictionary<string, string> mapLevelsToFriendlyName = new Dictionary<string, string>
	{
		{ "Duck", "Quack Island" }, { "LightHouse", "Lighthouse" }, { "Valley", "Castaway Cove" },
		{ "Road", "Brands Hatched" }, { "Road2", "Beakington" }, { "Road3", "Featherstone" },
		{ "Castle", "Wingsor" }, { "Castle2", "Ruins" }, { "Castle3", "Village" }
	};

	public string FriendlyName
	{
		get { return mapLevelsToFriendlyName[Application.loadedLevelName]; }
	}

	List<string> PackTracks(string pack)
	{
		List<string> tracks = new List<string>();
		foreach (KeyValuePair<string, string> p in mapLevelsToPacks)
			if (p.Value == pack) tracks.Add(p.Key);
		return tracks;
	}

	public void BeginCup(string pack)
	{
		Application.LoadLevel(PackTracks(pack)[0]);
	}

	// The loaded track's next one in its pack, or the Menu after the last.
	public string NextCupLevel
	{
		get
		{
			List<string> tracks = PackTracks(mapLevelsToPacks[Application.loadedLevelName]);
			int next = tracks.IndexOf(Application.loadedLevelName) + 1;
			return next < tracks.Count ? tracks[next] : "Menu";
		}
	}

	static string LapFile(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".lap");
	}

	/// <summary>
	/// Saves the lap under name; an empty name saves it as the loaded track's next free AI lap.
	/// </summary>
	public bool SaveLapData(LapRecorder.SnapShot[] lap, string name)
	{
		if (name.Length < 1)
		{
			int ai = 1;
			while (File.Exists(LapFile(Application.loadedLevelName + "_AI" + ai))) ai++;
			name = Application.loadedLevelName + "_AI" + ai;
		}
		List<string> lines = new List<string>(lap.Length);
		foreach (LapRecorder.SnapShot s in lap)
		{
			lines.Add(string.Join(" ", Array.ConvertAll(new float[] { s.timeStamp, s.position.x, s.position.y, s.position.z,
				s.orientation.x, s.orientation.y, s.orientation.z, s.orientation.w }, f => f.ToString("R", CultureInfo.InvariantCulture))));
		}
		File.WriteAllLines(LapFile(name), lines);
		return true;
	}

	/// <summary>
	/// The lap saved as "track_name" for the loaded track, or an empty lap when there is none.
	/// </summary>
	public LapRecorder.SnapShot[] LoadMyLapData(string name)
	{
		string file = LapFile(Application.loadedLevelName + "_" + name);
		if (!File.Exists(file)) return new LapRecorder.SnapShot[0];
		return Array.ConvertAll(File.ReadAllLines(file), line =>
		{
			float[] f = Array.ConvertAll(line.Split(' '), v => float.Parse(v, CultureInfo.InvariantCulture));
			LapRecorder.SnapShot s;
			s.timeStamp = f[0];
			s.position = new Vector3(f[1], f[2], f[3]);
			s.orientation = new Quaternion(f[4], f[5], f[6], f[7]);
			return s;
		});
	}
}
