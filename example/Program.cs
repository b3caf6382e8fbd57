/*
 * The start: a console host that does the engine's part for the scripts. It builds the scene its
 * first argument names (Menu by default; --record gives the rider an AIRecorder), runs the player
 * loop, and plays typed commands, one a line, until the input ends or the game quits:
 *   tap NAME, press LABEL, ride SECONDS [TILT], wait SECONDS, key Escape, show
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public class Host
{
	readonly TextWriter output;

	public Host(string scene, bool record, string dataPath, TextWriter output)
	{
		this.output = output;
		PlayerLoop.Reset();
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		Application.levelNames = Scenes.Levels;
		Application.buildLevel = level => Scenes.Build(level, record);
		Application.LoadLevel(scene);
		PlayerLoop.Frame();
	}

	public static void Main(string[] args)
	{
		List<string> rest = new List<string>(args);
		bool record = rest.Remove("--record");
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GooseUnicycleRacing");
		Host host = new Host(rest.Count > 0 ? rest[0] : "Menu", record, data, Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null && host.Do(line))
		{
		}
	}

	// Plays one command; false once the game has quit.
	public bool Do(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
			case "tap":
				Tap(arg);
				break;
			case "press":
				GUILayout.pressed = arg;
				PlayerLoop.Frame();
				break;
			case "ride":
				string[] ride = arg.Split(' ');
				Input.acceleration = new Vector3(0, ride.Length > 1 ? Number(ride[1]) : 0, 0);
				Input.touches = new[] { new Touch { position = new Vector2(Screen.width * 0.9f, Screen.height * 0.5f), phase = TouchPhase.Stationary } };
				Run(Number(ride[0]));
				Input.touches = new Touch[0];
				break;
			case "wait":
				Run(Number(arg));
				break;
			case "key":
				Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), arg);
				PlayerLoop.Frame();
				Input.keyDown = KeyCode.None;
				break;
			case "show":
				Show();
				break;
			case "":
				break;
			default:
				output.WriteLine("Unknown command: " + line);
				break;
		}
		return !Application.quitRequested;
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	void Run(float seconds)
	{
		for (int i = (int)Math.Round(seconds / PlayerLoop.frameTime); i > 0 && !Application.quitRequested; i--) PlayerLoop.Frame();
	}

	// The player taps the object where the main camera shows it, for one frame.
	void Tap(string name)
	{
		Collider target = Tappables().Find(c => TapName(c) == name);
		if (target == null)
		{
			output.WriteLine("Nothing to tap called " + name);
			return;
		}
		Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
		Input.mousePosition = point;
		Input.mouseButtonUp = true;
		Input.touches = new[] { new Touch { position = point, phase = TouchPhase.Ended } };
		PlayerLoop.Frame();
		Input.mouseButtonUp = false;
		Input.touches = new Touch[0];
	}

	// A text box's backdrop is tapped under the text box's name.
	static string TapName(Collider c)
	{
		return c.GetComponent<ButtonBackground>() ? c.transform.parent.name : c.name;
	}

	static bool OnScreen(Vector3 position, float distance)
	{
		Camera cam = Camera.main;
		if (!cam) return false;
		Vector3 p = cam.WorldToScreenPoint(position);
		return p.z > 0 && p.z <= distance && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	// Colliders on the menu and text-box layers that the main camera shows within reach.
	static List<Collider> Tappables()
	{
		List<Collider> found = new List<Collider>();
		foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
		{
			Collider c = (Collider)o;
			if (c.enabled && (c.gameObject.layer == 9 || c.gameObject.layer == 11) && OnScreen(c.transform.position, 10)) found.Add(c);
		}
		return found;
	}

	// Prints the scene's name, the visible texts, the tappable objects and the on-screen buttons.
	public void Show()
	{
		output.WriteLine("scene: " + Application.loadedLevelName);
		foreach (Object o in Object.FindObjectsOfType(typeof(CCText)))
		{
			CCText t = (CCText)o;
			if (t.enabled && t.Text.Length > 0 && OnScreen(t.transform.position, 1000)) output.WriteLine("text: " + t.Text.Replace("\n", " | "));
		}
		foreach (Object o in Object.FindObjectsOfType(typeof(TextMesh)))
		{
			TextMesh t = (TextMesh)o;
			if (t.renderer.enabled && t.text.Length > 0 && OnScreen(t.transform.position, 1000)) output.WriteLine("text: " + t.text.Replace("\n", " | "));
		}
		List<string> names = Tappables().ConvertAll(TapName);
		output.WriteLine("tap: " + string.Join(", ", names));
		output.WriteLine("buttons: " + string.Join(", ", GUILayout.labels));
	}
}
