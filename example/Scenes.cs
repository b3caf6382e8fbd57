/*
 * Builds each scene in code when Application.LoadLevel asks for it: the objects, names, tags,
 * layers and components that the scripts look up, with their inspector values. Art (materials,
 * textures, clips, skins) is a blank placeholder. One race scene serves all nine tracks.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Every scene is assembled from GameObjects in code, so each name, tag and layer set here must
/// match what the scripts and the Host look up by string; a renamed object is simply not found.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Host hands this array to Application.levelNames, but Build matches only "Menu" and "Dev" by
	/// name, so any other level name, listed here or not, becomes the race scene.
	/// </summary>
	public static readonly string[] Levels = { "Menu", "Duck", "LightHouse", "Valley", "Road", "Road2", "Road3", "Castle", "Castle2", "Castle3", "Dev" };
	/// <summary>
	/// The menu (9) and text-box (11) layers are the only ones Host.Tappables accepts, so a
	/// tappable object needs one of them; triggers and checkpoints go on layer 2.
	/// </summary>
	const int menuLayer = 9, textBoxLayer = 11, powerUpLayer = 12, riderLayer = 8, ignoreRaycastLayer = 2;

	/// <summary>
	/// Called through Application.buildLevel with the --record flag, which only the race scene
	/// reads.
	/// </summary>
	public static void Build(string level, bool record)
	{
		if (level == "Menu")
			BuildMenu();
		else if (level == "Dev")
			BuildDev();
		else
			BuildRace(record);
	}

	/// <summary>
	/// The position is local to the parent, and world when parent is null; rotation is reset so a
	/// child takes only its parent's turn.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localRotation = Quaternion.identity;
		return g;
	}

	// Adds the component with blank art in each of its empty public art fields.
	static T Add<T>(GameObject g) where T : Component, new()
	{
		T c = g.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields already set, for example by a field initialiser, are kept, and fields of
			// other types are left alone; callers may still overwrite any field after Add returns,
			// as BuildRace does with the music clip.
			if (f.GetValue(c) != null) continue;
			if (f.FieldType == typeof(Material))
				f.SetValue(c, new Material((Shader)null) { name = f.Name });
			else if (f.FieldType == typeof(Texture2D) || f.FieldType == typeof(Texture))
				f.SetValue(c, new Texture2D(1, 1) { name = f.Name });
			else if (f.FieldType == typeof(AudioClip))
				f.SetValue(c, new AudioClip { name = f.Name });
			else if (f.FieldType == typeof(GUISkin))
				f.SetValue(c, new GUISkin());
		}
		return c;
	}

	static GameObject Box(string name, Transform parent, float x, float y, float z, Vector3 scale, int layer)
	{
		GameObject g = Obj(name, parent, x, y, z);
		g.transform.localScale = scale;
		g.layer = layer;
		// Each box gets its own material named after it, so no two boxes share one.
		Add<MeshRenderer>(g).sharedMaterial = new Material((Shader)null) { name = name };
		Add<BoxCollider>(g);
		return g;
	}

	static GameObject Button(string name, Transform parent, float x, float y)
	{
		// The box's name is the name Host's tap command looks for, and layer 9 makes it tappable.
		return Box(name, parent, x, y, 0, new Vector3(0.25f, 0.08f, 0.02f), menuLayer);
	}

	// A group of buttons in a row; an inactive group is hidden until the Menu shows it.
	static GameObject Group(string name, Transform parent, bool active, float y, params string[] buttons)
	{
		GameObject g = Obj(name, parent, 0, 0, 0);
		// Buttons step 0.3 along x from -0.9: four sit at -0.9, -0.6, -0.3 and 0, and a fifth at
		// 0.3; the loose buttons placed later use the same columns.
		for (int i = 0; i < buttons.Length; i++) Button(buttons[i], g.transform, -0.9f + 0.3f * i, y);
		// Set after the buttons exist so the whole group, children included, starts in the given
		// state.
		g.SetActiveRecursively(active);
		return g;
	}

	static TextMesh Text3D(string name, Transform parent, float x, float y, bool shown)
	{
		GameObject g = Obj(name, parent, x, y, 0);
		// Host.Show lists a TextMesh only while its renderer is enabled, so shown decides whether
		// the text appears there.
		Add<MeshRenderer>(g).enabled = shown;
		return Add<TextMesh>(g);
	}

	static GameObject Prefab(string name, int layer)
	{
		// Marked as a prefab, it serves as a template for Menu.myButton or the power-up rather
		// than as a scene object.
		GameObject g = new GameObject(name) { isPrefab = true, layer = layer };
		Add<MeshRenderer>(g);
		// The collider's transform is the prefab's own transform, so this scales the whole prefab.
		Add<BoxCollider>(g).transform.localScale = new Vector3(0.25f, 0.05f, 0.01f);
		return g;
	}

	// A text box with a coloured backdrop that is tapped on the text-box layer.
	static GameObject TextBoxPrefab()
	{
		GameObject box = new GameObject("pfTextBox") { isPrefab = true };
		Add<CCText>(box);
		// The backdrop carries ButtonBackground, so Host's TapName reports it under the name of
		// the text box that holds it.
		GameObject backdrop = Box("Backdrop", box.transform, 0, 0, 0, new Vector3(0.25f, 0.05f, 0.01f), textBoxLayer);
		Add<ButtonBackground>(backdrop);
		return box;
	}

	static Transform Position(string name, float x)
	{
		// Stations share height 1.63 and depth -7 and differ only in x, fifty apart, so the camera
		// at one station sees none of the other stations' buttons.
		return Obj(name, null, x, 1.63f, -7f).transform;
	}

	static void BuildMenu()
	{
		Transform home = Position("CamPositionStart", 1.288f), garage = Position("CamPositionGarage", 50), engine = Position("CamPositionEngine", 100),
			tuning = Position("CamPositionTuning", 150), options = Position("CamPositionOptions", 200), help = Position("CamPositionHelp", 250);

		// It starts at home; the MainCamera tag is what Camera.main, and therefore every tap and
		// Show, goes through.
		GameObject cam = Obj("Main Camera", null, home.position.x, home.position.y, home.position.z);
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		Add<AudioSource>(cam);
		Add<SmoothLookAt>(cam).enabled = false;
		Menu menu = Add<Menu>(cam);

		GameObject infoGUI = Obj("InfoGUI", cam.transform, 0, 0, 1);
		GameObject info = Obj("Info", infoGUI.transform, 0, 0.08f, 0);
		Add<CCText>(info);
		Add<MeshRenderer>(Obj("Backdrop", info.transform, 0, 0, 0));
		// The go button sits under a text holder scaled to a tenth; having no ButtonBackground, it
		// is tapped as GoButton, on the text-box layer with a mesh collider.
		GameObject goText = Obj("Button", infoGUI.transform, 0.5f, 0, 0);
		goText.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		Add<CCText>(goText);
		GameObject goButton = Obj("GoButton", goText.transform, 0, 0, 0);
		goButton.layer = textBoxLayer;
		Add<MeshRenderer>(goButton);
		Add<MeshCollider>(goButton);

		// Each page's GUI sits 1.3 in front of its station, well within the reach of 10 that
		// Tappables allows.
		Transform start = Obj("StartGUI", home, 0, 0, 1.3f).transform;
		menu.StartMenu = Group("Buttons_Start", start, true, -0.4f, "Start", "Store", "Leaders", "Options");
		// It shares the start row at y -0.4 but begins inactive, so at first only the start
		// buttons are tappable.
		menu.GameTypes = Group("Buttons_GameTypes", start, false, -0.4f, "Cup", "Quickrace", "Timetrial", "TypeBack");
		menu.myTitle = Obj("MyTitle", start, 0, 0.5f, 0).transform;
		Add<MeshRenderer>(menu.myTitle.gameObject).enabled = false;
		menu.myButton = Prefab("myButton", menuLayer);

		Transform store = Obj("GarageGUI", garage, 0, 0, 1.3f).transform;
		menu.BillsMenu = Group("Buttons_Garage", store, true, 0.3f, "Bills", "Addons", "Tuning");
		menu.BuyBills = Group("Buttons_Buy_Bills", store, false, 0.3f, "500", "1250", "2000", "3000");
		menu.BuyAddons = Group("Buttons_Buy_Addons", store, false, 0.3f, "Pack1", "AdPack", "LevelPack1", "LevelPack2", "Recover");
		// Several pages own a button named Back; Tap takes the first match among on-screen
		// colliders, so the Back tapped is the one on the page the camera faces.
		Button("Back", store, -0.9f, -0.4f);
		menu.Bills3DText = Text3D("Purse", store, -0.9f, 0.5f, true);
		menu.garagedoor = Add<Animation>(Obj("GarageDoor", store, 0, 0, 3));
		GameObject goose = Obj("Goose", store, 0, -0.5f, 2);
		Add<AudioSource>(goose);
		menu.goosegarage = Add<Animation>(goose);
		menu.Goose = goose;
		menu.GooseBody = Obj("GooseBody", goose.transform, 0, 0, 0).transform;
		Add<MeshRenderer>(menu.GooseBody.gameObject);
		// The array order maps the part names onto the Menu fields below, index 0 to Engine1
		// through index 6 to Unicycle4.
		GameObject[] parts = new GameObject[7];
		string[] partNames = { "Engine1", "Engine2", "Engine3", "Unicycle1", "Unicycle2", "Unicycle3", "Unicycle4" };
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = Obj(partNames[i], goose.transform, 0, 0, 0);
			Add<MeshRenderer>(parts[i]);
		}
		menu.Engine1 = parts[0];
		menu.Engine2 = parts[1];
		menu.Engine3 = parts[2];
		menu.Unicycle1 = parts[3];
		menu.Unicycle2 = parts[4];
		menu.Unicycle3 = parts[5];
		menu.Unicycle4 = parts[6];

		Transform engineGUI = Obj("EngineGUI", engine, 0, 0, 1.3f).transform;
		menu.EngineMenu = Group("Buttons_Engine", engineGUI, false, 0.3f, "Engine1", "Engine2", "Engine3", "Back");
		menu.lookatEngine = Obj("LookAtEngine", engine, 0, 0, 4).transform;

		Transform tuningGUI = Obj("TuningGUI", tuning, 0, 0, 1.3f).transform;
		menu.TuningMenu = Group("Buttons_Tuning", tuningGUI, false, 0.3f, "Engines", "Outfit", "Unicycles", "Weight", "Back");
		menu.UnicycleMenu = Group("Buttons_Unicycle", tuningGUI, false, 0.3f, "Unicycle1", "Unicycle2", "Unicycle3", "Unicycle4", "Back");
		menu.WeightMenu = Group("Buttons_Weight", tuningGUI, false, 0.3f, "Weight1", "Weight2", "Weight3", "Weight4", "Back");
		menu.OutfitMenu = Group("Buttons_Outfit", tuningGUI, false, 0.3f, "Outfit1", "Outfit2", "Outfit3", "Outfit4", "Back");
		menu.lookatGoose = Obj("LookAtGoose", tuning, 0, 0, 4).transform;

		Transform optionsGUI = Obj("OptionsGUI", options, 0, 0, 1.3f).transform;
		GameObject optionButtons = Group("Buttons_Options", optionsGUI, true, 0.3f, "Sound", "SoundTrack", "Low", "Med", "High");
		// Find returns null for a missing name, so these names must match the group's button list.
		menu.soundbutton = Find(optionButtons, "Sound");
		menu.soundtrackbutton = Find(optionButtons, "SoundTrack");
		menu.LowSensitivityButton = Find(optionButtons, "Low").gameObject;
		menu.MedSensitivityButton = Find(optionButtons, "Med").gameObject;
		menu.HighSensitivityButton = Find(optionButtons, "High").gameObject;
		Button("Credits", optionsGUI, -0.9f, 0);
		Button("Control", optionsGUI, -0.6f, 0);
		Button("Help", optionsGUI, -0.3f, 0);
		Button("Back", optionsGUI, -0.9f, -0.4f);
		menu.Credits3DText = Text3D("CreditsText", optionsGUI, 0, -0.2f, false);
		menu.Twitter = Button("Twitter", optionsGUI, -0.6f, -0.4f).transform;
		menu.TwitterZenravex = Button("TwitterZenravex", optionsGUI, -0.3f, -0.4f).transform;
		// Disabling both renderer and collider hides these two buttons and keeps them out of
		// Tappables, which requires an enabled collider.
		foreach (Transform t in new[] { menu.Twitter, menu.TwitterZenravex })
		{
			t.renderer.enabled = false;
			t.collider.enabled = false;
		}
		menu.ControlButtons = Obj("Control_Buttons", optionsGUI, 0, 0, 0);
		menu.Control3DText = Text3D("ControlText", menu.ControlButtons.transform, 0, -0.2f, false);
		menu.Control3DText.text = "Hold the right of the screen to accelerate.\nTilt the device to steer.";
		// Deactivated after the text is set, so the control text is written but hidden until the
		// group is shown.
		menu.ControlButtons.SetActiveRecursively(false);

		Button("Back", Obj("HelpGUI", help, 0, 0, 1.3f).transform, -0.9f, -0.4f);

		menu.HomePosition = home;
		menu.GaragePosition = garage;
		menu.EnginePosition = engine;
		menu.TuningPosition = tuning;
		menu.OptionsPosition = options;
		menu.HelpPosition = help;

		GameObject iap = Obj("InAppPurchase", null, 0, 0, 0);
		Add<AudioSource>(iap);
		Add<InAppPurchase>(iap);
		// Both Menu fields point at the same object.
		menu.InAPP = menu.iapScript = iap;

		GameObject fly = Obj("FlyCamera", null, 0, 0, 0);
		Add<Camera>(fly);
		Add<MenuCamera>(fly);
		Add<MeshRenderer>(Obj("Fade", fly.transform, 0, 0, 0.5f)).sharedMaterial = new Material((Shader)null) { name = "Fade" };
		GameObject paths = Obj("CameraPaths", null, 0, 0, 0);
		Obj("Node1", paths.transform, 100, 10, 100);
		Obj("Node2", paths.transform, 140, 20, 120).transform.localEulerAngles = new Vector3(0, 90, 0);
		Obj("Node3", paths.transform, 160, 30, 80).transform.localEulerAngles = new Vector3(20, 180, 0);
	}

	/// <summary>
	/// Searches the parent and everything under it and returns the first transform with the name,
	/// or null when none has it.
	/// </summary>
	static Transform Find(GameObject parent, string name)
	{
		foreach (Transform t in parent.GetComponentsInChildren<Transform>())
			if (t.name == name) return t;
		return null;
	}

	// The track: a ring of eight checkpoints round a centre, which a rider holding the
	// accelerator with a tilt of -0.5 circles clockwise after a short curl from the start.
	public static readonly Vector3 centre = new Vector3(100, 0, 100);
	public const float ringRadius = 11.8f;

	/// <summary>
	/// Angles run from +z toward +x: 0 degrees gives (100, y, 111.8) and 90 gives (111.8, y, 100),
	/// so rising angles go clockwise seen from above.
	/// </summary>
	public static Vector3 OnRing(float degrees, float y)
	{
		float r = degrees * Mathf.Deg2Rad;
		return centre + new Vector3(Mathf.Sin(r) * ringRadius, y, Mathf.Cos(r) * ringRadius);
	}

	static void BuildRace(bool record)
	{
		GameObject local = Obj("LocalScripts", null, 0, 0, 0);
		LevelManager levelManager = Add<LevelManager>(local);
		Add<AudioSource>(local).clip = new AudioClip { name = "Music" };
		PowerUpManager powerUps = Add<PowerUpManager>(local);
		powerUps.pfPowerUp = Prefab("pfPowerUp", powerUpLayer);
		powerUps.pfPowerUp.collider.isTrigger = true;
		powerUps.pfPowerUp.transform.localScale = new Vector3(2, 2, 2);
		Add<PowerUpMarker>(powerUps.pfPowerUp);

		GameObject checkpoints = Obj("Checkpoints", null, 0, 0, 0);
		for (int i = 0; i < 8; i++)
		{
			// Checkpoints sit every 45 degrees from 30 to 345, with index 0, at 30 degrees, named
			// StartFinish.
			float degrees = 30 + 45 * i;
			Vector3 at = OnRing(degrees, 1.5f);
			GameObject cp = Box(i == 0 ? "StartFinish" : "CP" + i, checkpoints.transform, at.x, at.y, at.z, new Vector3(4, 3, 0.5f), ignoreRaycastLayer);
			// Turning by degrees + 90 lays the box's thin z axis along the ring's tangent, (cos,
			// 0, -sin) of the angle, so the 4-wide face stands across the track and the rider
			// passes through it.
			cp.transform.localEulerAngles = new Vector3(0, degrees + 90, 0);
			cp.collider.isTrigger = true;
		}

		// Track texture on the ring, grass elsewhere.
		TerrainData td = new TerrainData { size = new Vector3(200, 1, 200), alphamap = new float[64, 64, 2] };
		td.splatPrototypes = new[] { new SplatPrototype { texture = new Texture2D(1, 1) { name = "track" } }, new SplatPrototype { texture = new Texture2D(1, 1) { name = "grass" } } };
		for (int z = 0; z < 64; z++)
			for (int x = 0; x < 64; x++)
			{
				// Each of the 64 by 64 cells covers 200/64 = 3.125 units; cell (35, 32) has its
				// centre at (110.94, 0, 101.56), 11.05 from the centre and 0.75 off the ring, so
				// it is track, while cell (32, 32) is 9.6 off and stays grass.
				float fromRing = Mathf.Abs((new Vector3(x + 0.5f, 0, z + 0.5f) * (200f / 64) - centre).magnitude - ringRadius);
				// Exactly one of the two layers is set to 1 per cell; the other keeps its zero.
				td.alphamap[z, x, fromRing < 6 ? 0 : 1] = 1;
			}
		GameObject terrain = Obj("Terrain", null, 100, -0.5f, 100);
		terrain.transform.localScale = new Vector3(200, 1, 200);
		Add<Terrain>(terrain).terrainData = td;
		Add<TerrainCollider>(terrain).terrainData = td;
		Obj("Daylight Simple Water", null, 100, -1, 100);

		// The boost pad sits at 120 degrees; the out-of-bounds zone lies 22 north of the centre,
		// far outside the ring's 11.8; the gate stands 20 west of the centre, off the ring, with
		// its button at 210 degrees.
		Trigger("Pad", "Boost", OnRing(120, 0.5f), new Vector3(4, 1, 4));
		Trigger("Zone", "OutOfBounds", new Vector3(100.4f, 0.5f, 122), new Vector3(10, 2, 4));
		GameObject gate = Box("Gate", null, 80, 1.5f, 100, new Vector3(4, 3, 0.5f), 0);
		GameObject gateButton = Trigger("GateButton", "GateButtons", OnRing(210, 0.5f), new Vector3(3, 1, 3));
		Add<AudioSource>(gateButton);
		// The Trigger on the button holds the transform of the gate, the object that carries the
		// GateRaiser.
		Add<Trigger>(gateButton).gate = Add<GateRaiser>(gate).transform;

		// The rider starts about 2.64 from the centre, well inside the ring, about 8 degrees round
		// from +z.
		GameObject rider = Obj("pfCyclist", null, centre.x + 0.36f, 0.5f, centre.z + 2.62f);
		// LevelManager finds the rider by the Player tag.
		rider.tag = "Player";
		rider.layer = riderLayer;
		Add<Rigidbody>(rider);
		Add<WheelCollider>(rider);
		Add<AudioSource>(rider);
		Cyclist cyclist = Add<Cyclist>(rider);
		cyclist.boostFactor = 5;	// a push this small keeps the rider on the small ring
		Add<LapProgress>(rider);
		Add<LapRecorder>(rider);
		// The recorder is added only for --record.
		if (record) Add<AIRecorder>(rider);
		GameObject meshes = Obj("Meshes", rider.transform, 0, 0, 0);
		// These mesh holders carry the same names as the Menu's parts.
		cyclist.Engine1 = Obj("Engine1", meshes.transform, 0, 0, 0);
		cyclist.Engine2 = Obj("Engine2", meshes.transform, 0, 0, 0);
		cyclist.Engine3 = Obj("Engine3", meshes.transform, 0, 0, 0);
		cyclist.Unicycle1 = Obj("Unicycle1", meshes.transform, 0, 0, 0);
		cyclist.Unicycle2 = Obj("Unicycle2", meshes.transform, 0, 0, 0);
		cyclist.Unicycle3 = Obj("Unicycle3", meshes.transform, 0, 0, 0);
		cyclist.Unicycle4 = Obj("Unicycle4", meshes.transform, 0, 0, 0);
		GameObject body = Obj("Goose", meshes.transform, 0, 0.5f, 0);
		Add<MeshRenderer>(body);
		Add<Animation>(body);
		Add<goose_animation>(body);
		cyclist.Goose = body.transform;
		Add<ParticleSystem>(Obj("Exhaust", rider.transform, 0, 0.3f, -0.5f));
		Add<Shadow>(Obj("Shadow", rider.transform, 0, -0.4f, 0));

		// A child of the rider, 3 up and 7 behind and pitched 15 degrees down, so it follows the
		// rider; its tag lets LevelManager reach CameraFader and PauseMenu through Camera.main.
		GameObject cam = Obj("Main Camera", rider.transform, 0, 3, -7);
		cam.tag = "MainCamera";
		cam.transform.localEulerAngles = new Vector3(15, 0, 0);
		Add<Camera>(cam);
		Add<CameraFader>(cam);
		Add<MeshRenderer>(Obj("Fader", cam.transform, 0, 0, 0.4f)).sharedMaterial = new Material((Shader)null) { name = "Fader" };
		PauseMenu pause = Add<PauseMenu>(cam);
		pause.pfTextBox = TextBoxPrefab();
		// It stays off until LevelManager.Pause switches it on.
		pause.enabled = false;
		GameObject accelerate = Obj("AccelerateButton", cam.transform, 0.5f, -0.3f, 1);
		Add<MeshRenderer>(accelerate);
		// LevelManager.Pause switches this object's renderer off, so the button needs one.
		cyclist.AccelerateButton = accelerate.transform;
		GameObject hud = Obj("HUD", cam.transform, 0, 0, 0);
		Add<MeshRenderer>(Obj("LapPlane", hud.transform, -0.5f, 0.35f, 1));
		levelManager.hudText = Add<CCText>(Obj("HUDText", hud.transform, 0, 0.35f, 1));
		// EnableGUIPlanes shows or hides only the HUD listed here.
		levelManager.guiPlanes = new[] { hud };

		// LevelManager keeps the Ghost in a time trial and the two AI riders otherwise, matching
		// these exact names; each needs LapProgress for the place count and an AudioSource for
		// EnableOpponentsSound.
		foreach (string name in new[] { "AI1", "AI2", "Ghost" })
		{
			// All three start 3 behind the rider.
			GameObject o = Obj(name, null, rider.transform.position.x, 0.5f, rider.transform.position.z - 3);
			Add<BoxCollider>(o);
			Add<AudioSource>(o).clip = new AudioClip { name = "Engine" };
			Add<Animation>(o);
			Add<ReplayLap>(o);
			Add<LapProgress>(o);
			GameObject oMeshes = Obj("Meshes", o.transform, 0, 0, 0);
			GameObject oBody = Obj(name + "Goose", oMeshes.transform, 0, 0.5f, 0);
			Add<MeshRenderer>(oBody);
			Add<Animation>(oBody);
			Add<goose_animation>(oBody);
			Add<ParticleSystem>(Obj("Exhaust", o.transform, 0, 0.3f, -0.5f));
			Add<CCText>(Obj("Label", o.transform, 0, 2, 0)).Text = name;
		}
	}

	/// <summary>
	/// Each call creates a fresh parent object named parent at the origin, then moves the trigger
	/// to its world position after parenting, so scale is the trigger's own size.
	/// </summary>
	static GameObject Trigger(string name, string parent, Vector3 position, Vector3 scale)
	{
		GameObject g = Box(name, Obj(parent, null, 0, 0, 0).transform, 0, 0, 0, scale, ignoreRaycastLayer);
		g.transform.position = position;
		g.collider.isTrigger = true;
		return g;
	}

	static void BuildDev()
	{
		// The camera keeps the identity rotation from Obj, so it looks along +z at the wall 30
		// ahead.
		GameObject cam = Obj("Main Camera", null, 0, 5, -20);
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		Add<RenderStats>(cam);
		Add<devMenu>(cam).pfTextBox = TextBoxPrefab();
		Add<BlankLevel>(Obj("BlankLevel", null, 0, 0, 0));
		// The wall comes from CreatePrimitive rather than Box, so its layer and material are not
		// set here.
		GameObject wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
		wall.name = "Wall";
		wall.transform.position = new Vector3(0, 1, 10);
		wall.transform.localScale = new Vector3(10, 2, 1);
		Add<WallFixer>(wall);
		GameObject sign = Obj("BillsSign", null, 0, 3, -15);
		Add<MeshRenderer>(sign);
		Add<BillEarnedFader>(sign);
	}
}
