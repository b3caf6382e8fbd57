using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the host as a player would: commands in, what the host prints out.
// Each game gets a fresh save folder and fresh global data; the store is unpaid unless the test
// says otherwise.
class Game
{
	public readonly Host host;
	public readonly string data;
	readonly StringWriter output = new StringWriter();

	public Game(string scene = "Menu", GameData.EGameMode mode = GameData.EGameMode.NoSelection, bool record = false, string data = null, bool paid = false)
	{
		typeof(GameData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		GameData.Instance.mode = mode;
		GoogleIAB.paid = paid;
		this.data = data ?? Path.Combine(Path.GetTempPath(), "goose-tests", Guid.NewGuid().ToString("N"));
		host = new Host(scene, record, this.data, output);
	}

	public string Play(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string c in commands) host.Do(c);
		return output.ToString();
	}

	public string Show()
	{
		return Play("show");
	}

	public static GameObject Find(string path)
	{
		return GameObject.Find(path);
	}

	public static T Private<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	// What the game printed to the console while the commands ran.
	public string Console(params string[] commands)
	{
		TextWriter was = System.Console.Out;
		StringWriter console = new StringWriter();
		System.Console.SetOut(console);
		try
		{
			Play(commands);
		}
		finally
		{
			System.Console.SetOut(was);
		}
		return console.ToString();
	}
}
