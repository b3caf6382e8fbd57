/*
 * Runs a 3D main menu. On each mouse release it casts a ray first against the info-box layer, then
 * against the menu-button layer, and the name of the collider that was hit picks the action. A
 * click on a shop item stores the item's name and cost in fields and shows a description box. That
 * box's button text ("Unlock", "Select", "Buy Item" and so on) then decides what a click on the
 * box does. Ownership flags, the bill balance, settings and current selections all live in
 * PlayerPrefs, and LoadPlayerPrefs copies them back onto the preview models. The camposition
 * string picks where Update eases the camera each frame, and CloseMenus steps one level back up
 * the menu tree on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Menu : MonoBehaviour
{
	/// <summary>
	/// The sound button shows soundoff while PlayerPrefs "sound" equals 1, which is the muted
	/// state, and soundon otherwise.
	/// </summary>
	public Material soundoff;
	public Material soundon;
	public Transform soundbutton;
	/// <summary>
	/// These materials only change how the soundtrack button looks; the code here stores the choice
	/// in PlayerPrefs "soundtrack" and plays or mutes nothing itself.
	/// </summary>
	public Material soundtrackoff;
	public Material soundtrackon;
	public Transform soundtrackbutton;
	/// <summary>
	/// This object's AudioSource is muted and unmuted together with this object's own source and
	/// the Goose's source whenever sound is toggled.
	/// </summary>
	public GameObject InAPP;

	/// <summary>
	/// Update assigns this as the SmoothLookAt target on every frame while camposition is "Tuning".
	/// </summary>
	public Transform lookatGoose;		// For unicycle menu camera centring
	/// <summary>
	/// Update assigns this as the SmoothLookAt target on every frame while camposition is "Engine".
	/// </summary>
	public Transform lookatEngine;		// For engine menu camera centring
	
	public AudioClip click;
	public AudioClip wrench;
	public AudioClip garage;
	/// <summary>
	/// garagedoor plays forward when the Store view opens. goosegarage's "pfCyclist_Menu" clip
	/// plays forward at speed 1 on entry and is reversed by CloseMenus on exit.
	/// </summary>
	public Animation garagedoor;
	public Animation goosegarage;
	
	public Material GooseColourWhite;
	public Material GooseColourGrey;
	public Material GooseColourBlack;
	public Material GooseColourGold;
	
	/// <summary>
	/// Outfit clicks swap this renderer's material as a preview only; LoadPlayerPrefs puts the
	/// saved outfit back.
	/// </summary>
	public Transform GooseBody;
	
	// Internal use variables
	private Ray myray = new Ray();
	/// <summary>
	/// These are reused for every click instead of being allocated each frame; myhit is refilled by
	/// each Physics.Raycast.
	/// </summary>
	private RaycastHit myhit = new RaycastHit();
	
	// Camera movement to desginated positions
	private string _camposition = "Home";
	/// <summary>
	/// Camera targets for Update's easing. "Store" uses GaragePosition and every other view uses
	/// the transform whose name matches its camposition value.
	/// </summary>
	public Transform GaragePosition;
	public Transform HomePosition;
	public Transform EnginePosition;
	public Transform OptionsPosition;
	public Transform TuningPosition;
	public Transform HelpPosition;
	
	// Groups of buttons for each Store/Garage setup
	public GameObject BillsMenu;
	/// <summary>
	/// These groups are switched with SetActiveRecursively, and CloseMenus tests their active flags
	/// in a fixed order to choose which one to close and which parent group to reopen.
	/// </summary>
	public GameObject BuyBills;
	public GameObject BuyAddons;
	public GameObject TuningMenu;
	public GameObject EngineMenu;
	public GameObject StartMenu;
	public GameObject GameTypes;
	public GameObject OutfitMenu;
	public GameObject UnicycleMenu;
	public GameObject WeightMenu;
	public GameObject ControlButtons;
	
	// Camera movement vars
	private bool moved = false;
	/// <summary>
	/// This is the camera rotation captured in Start; Update eases back toward it whenever
	/// lookAtScript is disabled. The moved flag just above records that Tuning switched
	/// lookAtScript on, so CloseMenus only disables it in that case.
	/// </summary>
	private Quaternion OrigCamRotation;

	// For engine menu camera centring
	public GameObject Engine1; //Unicycle	
	/// <summary>
	/// Only one engine model is meant to be active at a time; LoadPlayerPrefs and the Engine clicks
	/// each enable one after clearing the others.
	/// </summary>
	public GameObject Engine2; //Unicycle	
	public GameObject Engine3; //Unicycle
	
	// Unicycle parts
	public GameObject Unicycle1; //Weight	
	/// <summary>
	/// LoadPlayerPrefs leaves exactly one of these four active when CurrentUnicycle holds one of
	/// their names, and the preview clicks depend on that.
	/// </summary>
	public GameObject Unicycle2; //Weight	
	public GameObject Unicycle3; //Weight
	public GameObject Unicycle4; //Weight	

	// For enabling the Goose and displaying it while in the menu
	public GameObject Goose;
	
	// Unicycle sounds
	public AudioClip Engine1sound;
	public AudioClip Engine2sound;
	public AudioClip Engine3sound;
	
	// Cash sound
	public AudioClip cashSound;

	/// <summary>
	/// This is fetched from the main camera in Start. Its enabled flag decides whether the camera
	/// tracks a target or eases back to OrigCamRotation.
	/// </summary>
	private SmoothLookAt lookAtScript;
	/// <summary>
	/// These hold the clones of myButton on screen. At most one of the two arrays is non-null at a
	/// time, and null means that set is not shown.
	/// </summary>
	private GameObject[] trackButtons;
	private GameObject[] packButtons;
	/// <summary>
	/// This holds the name of the pack button that was clicked, or empty when none is chosen.
	/// GetTrackButtons needs it to be non-empty.
	/// </summary>
	private string selectedPack;

	// Pack and track selection buttons
	public GameObject myButton;
	/// <summary>
	/// The title plate's material switches between GameTypesMat, LevelPacksMat and TracksMat to
	/// label the current list of buttons.
	/// </summary>
	public Transform myTitle;
	public Material GameTypesMat;
	public Material LevelPacksMat;
	public Material TracksMat;
	/// <summary>
	/// Textures for the cloned pack and track buttons; the Greyed variants mark level packs that
	/// are not yet owned.
	/// </summary>
	public Texture2D imgBack;
	public Texture2D imgDuck;
	public Texture2D imgValley;
	public Texture2D imgLighthouse;
	public Texture2D imgRoad1;
	public Texture2D imgRoad2;
	public Texture2D imgRoad3;
	public Texture2D imgCastle1;
	public Texture2D imgCastle2;
	public Texture2D imgCastle3;
	public Texture2D imgBeaches;
	public Texture2D imgRoads;
	public Texture2D imgRoadsGreyed;
	public Texture2D imgCastles;
	public Texture2D imgCastlesGreyed;

	public GUISkin menuskin;
	/// <summary>
	/// OnGUI draws its IMGUI window only while this is true, and CloseMenus sets it back to false.
	/// </summary>
	private bool GUIWindow;
	/// <summary>
	/// Layer mask for the ordinary menu buttons. Update tests it only after textBoxesLayerMask has
	/// missed.
	/// </summary>
	private int guiLayerMask = 512;
	/// <summary>
	/// This is the title passed to the IMGUI area in OnGUI.
	/// </summary>
	private string menutext;
	/// <summary>
	/// The fields from here to ItemName carry state from an item click to the later click that
	/// confirms it: the store product id, whether the item is an in-app purchase, whether it is a
	/// one-time unlock, its bill cost and its collider name.
	/// </summary>
	private string inApplink;
	private bool inApp;
	private bool nonrenewable;
	private int ItemCost;
	private string ItemName;
	/// <summary>
	/// This object carries the InAppPurchase component whose PurchasedProducts list is read by "Buy
	/// Item" and "Recover".
	/// </summary>
	public GameObject iapScript;

	/// <summary>
	/// OnGUI rewrites Bills3DText on every pass. The Credits and Control texts are shown and hidden
	/// by toggling their renderers.
	/// </summary>
	public TextMesh Bills3DText;
	public TextMesh Credits3DText;
	public TextMesh Control3DText;

	// Sensitivity "radio-buttons"
	public GameObject LowSensitivityButton;
	public GameObject MedSensitivityButton;
	public GameObject HighSensitivityButton;
	/// <summary>
	/// Each sensitivity button has an On and an Off texture, and exactly one button shows On after
	/// a click or after LoadPlayerPrefs.
	/// </summary>
	public Texture2D LowSensitivityButtonOn;
	public Texture2D MedSensitivityButtonOn;
	public Texture2D HighSensitivityButtonOn;
	public Texture2D LowSensitivityButtonOff;
	public Texture2D MedSensitivityButtonOff;
	public Texture2D HighSensitivityButtonOff;

	/// <summary>
	/// Each of these has its renderer and collider toggled together, so a hidden link cannot be hit
	/// by the raycast.
	/// </summary>
	public Transform Twitter;
	public Transform TwitterZenravex;

	// Info GUI
	private CCText infoTextBox;
	/// <summary>
	/// Start finds these under the main camera's InfoGUI hierarchy. The dismiss button's renderer
	/// state also serves as the "box is showing" signal for InformMatchStatus.
	/// </summary>
	private CCText infoButtonTextBox;
	private GameObject infoDismissButton;
	private GameObject infoBackdrop;
	/// <summary>
	/// Layer mask for the info box's button. Update tests it before guiLayerMask so the box takes
	/// clicks ahead of menu buttons behind it.
	/// </summary>
	private int textBoxesLayerMask = 2048;
	/// <summary>
	/// LoadRequiredLevel sets this before its Invoke, and DelayedLoadLevel reads it one second
	/// later.
	/// </summary>
	private string delayedLoadLevelName;
	/// <summary>
	/// Every menu-button click resets this to true. Only Unicycle3, Unicycle4 and Engine3 can set
	/// it to false, when their prerequisite item is not owned.
	/// </summary>
	private bool isPurchaseAllowed = true;

	/// <summary>
	/// These are world positions for the first cloned button, since Instantiate takes world
	/// coordinates. The 4:3 position sits 0.033 units lower on x (1.288 against 1.255).
	/// </summary>
	private Vector3 myButtonPosWide = new Vector3(1.288f, 1.722434f, -5.720045f);
	private Vector3 myButtonPos4x3 = new Vector3(1.255f, 1.722434f, -5.720045f);
	private bool is4x3;

	// Items that have to be unlocked before the key item can be purchased
	private Dictionary<string, string> RequiredItems = new Dictionary<string, string>
	{
		{ "Engine3", "Engine2" },
		{ "Unicycle3", "Unicycle2" },
		{ "Unicycle4", "Unicycle3" },
		{ "Weight3", "Weight2" },
		{ "Weight4", "Weight3" }
	};

	// Position and scale overrides for 4:3 screens
	private Dictionary<string, Dictionary<string, float>> aspectShift = new Dictionary<string, Dictionary<string, float>>
	{
		{ "/CamPositionStart/StartGUI/Logo", new Dictionary<string, float> { { "xpos", -13f }, { "xscale", 0.82f }, { "zscale", 0.16f } } },
		{ "/MyTitle", new Dictionary<string, float> { { "xpos", 2.75f } } },
		{ "/CamPositionStart/StartGUI/Buttons_Start", new Dictionary<string, float> { { "xpos", -29.9f } } },
		{ "/CamPositionStart/StartGUI/Buttons_GameTypes", new Dictionary<string, float> { { "xpos", -29.9f } } },
		{ "/CamPositionHelp/HelpGUI/Buttons_Options", new Dictionary<string, float> { { "xpos", -28.33f } } },
		{ "/CamPositionHelp/HelpGUI/Buttons_Options/Back", new Dictionary<string, float> { { "xpos", 5.52f } } },
		{ "/CamPositionHelp/HelpGUI/Logo", new Dictionary<string, float> { { "xpos", -12.16f } } },
		{ "/CamPositionOptions/OptionsGUI/Buttons_Options", new Dictionary<string, float> { { "xpos", -30f } } },
		{ "/CamPositionOptions/OptionsGUI/Buttons_Options/Control/Control_Buttons", new Dictionary<string, float> { { "xpos", 12.1f } } },
		{ "/CamPositionOptions/OptionsGUI/Buttons_Options/Control/Control_Buttons/ControlText", new Dictionary<string, float> { { "xpos", 1.75f } } },
		{ "/CamPositionOptions/OptionsGUI/Buttons_Options/Credits/CreditsText", new Dictionary<string, float> { { "xpos", 20.17f } } },
		{ "/CamPositionOptions/OptionsGUI/Buttons_Options/Credits/Twitter", new Dictionary<string, float> { { "xpos", 16.35f } } },
		{ "/CamPositionOptions/OptionsGUI/Buttons_Options/Credits/TwitterZenravex", new Dictionary<string, float> { { "xpos", 16.56f } } },
		{ "/CamPositionOptions/OptionsGUI/Buttons_Options/Back", new Dictionary<string, float> { { "xpos", 6.15f } } },
		{ "/CamPositionOptions/OptionsGUI/Logo", new Dictionary<string, float> { { "xpos", -12.22f } } },
		{ "/CamPositionGarage/GarageGUI/Buttons_Garage", new Dictionary<string, float> { { "xpos", 5.08f } } },
		{ "/CamPositionGarage/GarageGUI/Buttons_Buy_Bills", new Dictionary<string, float> { { "xpos", 5.08f } } },
		{ "/CamPositionGarage/GarageGUI/Buttons_Buy_Addons", new Dictionary<string, float> { { "xpos", 5.08f } } },
		{ "/CamPositionGarage/GarageGUI/Purse", new Dictionary<string, float> { { "xpos", -14.53f } } },
		{ "/CamPositionGarage/GarageGUI/Back", new Dictionary<string, float> { { "xpos", -6.37f } } },
		{ "/CamPositionGarage/GarageGUI/Logo", new Dictionary<string, float> { { "xpos", -4.78f } } },
		{ "/CamPositionTuning/TuningGUI", new Dictionary<string, float> { { "xpos", 0.0317f }, { "zpos", 0.0149f } } },
		{ "/CamPositionTuning/TuningGUI/Buttons_Tuning/Back", new Dictionary<string, float> { { "xpos", -0.009f }, { "ypos", -0.18f }, { "zpos", 0.455f } } },
		{ "/CamPositionTuning/TuningGUI/Buttons_Unicycle/Back", new Dictionary<string, float> { { "xpos", -0.009f }, { "ypos", -0.18f }, { "zpos", 0.455f } } },
		{ "/CamPositionTuning/TuningGUI/Buttons_Weight/Back", new Dictionary<string, float> { { "xpos", -0.009f }, { "ypos", -0.18f }, { "zpos", 0.455f } } },
		{ "/CamPositionTuning/TuningGUI/Buttons_Outfit/Back", new Dictionary<string, float> { { "xpos", -0.009f }, { "ypos", -0.18f }, { "zpos", 0.455f } } },
		{ "/CamPositionEngine/EngineGUI", new Dictionary<string, float> { { "xpos", 4.235f }, { "ypos", -2.582f }, { "zpos", -1.817f } } },
		{ "/CamPositionEngine/EngineGUI/Buttons_Engine/Back", new Dictionary<string, float> { { "xpos", -3.303f }, { "ypos", -0.73f }, { "zpos", -4.586f } } }
	};

	// Info GUI text and button heights for each camera position
	private Dictionary<string, float[]> infoPositions = new Dictionary<string, float[]>
	{
		{ "Home", new float[] { 0.08f, 0f } },
		{ "Store", new float[] { 0.11f, 0.1f } },
		{ "Engine", new float[] { 0.161f, 0.068f } },
		{ "Tuning", new float[] { 0.1635f, 0.08f } }
	};
	
	/// <summary>
	/// Every assignment runs PositionInfoGUI, even one that repeats the current value, so the info
	/// box is laid out for the new view. The initial "Home" value is set on the backing field and
	/// skips this setter. Update only moves the camera for Home, Store, Tuning, Engine, Options and
	/// Help.
	/// </summary>
	private string camposition
	{
		get
		{
			return _camposition;
		}
		set
		{
			_camposition = value;
			PositionInfoGUI();
		}
	}
	
	/// <summary>
	/// Shortcut that reads GameData.Instance afresh on each access instead of caching it.
	/// </summary>
	private GameData GI
	{
		get
		{
			return GameData.Instance;
		}
	}
	
	// initiate menu
	void Start ()
	{
		// Clears the IMGUI area title so no stale text shows before an item sets it.
		menutext = null;
		
		// Example: 1024x768 gives 1.333, below 1.34, so the layout is 4:3. 960x640 gives 1.5 and
		// 1920x1080 gives 1.778, so both keep the wide layout.
		float aspect = (float)Screen.width / (float)Screen.height;
		is4x3 = aspect < 1.34f;
		
		// GameObject.Find only returns active objects. The hidden menu groups are therefore
		// switched on first so that the paths listed in aspectShift can be found and moved.
		if (is4x3)
		{
			GameTypes.SetActiveRecursively(true);
			TuningMenu.SetActiveRecursively(true);
			UnicycleMenu.SetActiveRecursively(true);
			WeightMenu.SetActiveRecursively(true);
			OutfitMenu.SetActiveRecursively(true);
			EngineMenu.SetActiveRecursively(true);
			BuyBills.SetActiveRecursively(true);
			ControlButtons.SetActiveRecursively(true);
			BuyAddons.SetActiveRecursively(true);
			
			// Each aspectShift entry holds absolute local values that replace single components;
			// they are not offsets. For example, the start Logo gets x = -13, x scale 0.82 and z
			// scale 0.16, and its y position is left alone.
			foreach (string objName in aspectShift.Keys)
			{
				GameObject go = GameObject.Find(objName);
				
				// A path that does not resolve is logged and skipped, so the rest of the overrides
				// still apply.
				if (go == null)
				{
					Debug.Log("Didn't find: " + objName);
					continue;
				}
				
				if (aspectShift[objName].ContainsKey("xpos"))
				{
					// localPosition returns a copied Vector3 struct, so it has to be read, edited
					// and assigned back for the change to take effect.
					Vector3 pos = go.transform.localPosition;
					pos.x = aspectShift[objName]["xpos"];
					go.transform.localPosition = pos;
				}
				
				if (aspectShift[objName].ContainsKey("ypos"))
				{
					Vector3 pos = go.transform.localPosition;
					pos.y = aspectShift[objName]["ypos"];
					go.transform.localPosition = pos;
				}
				
				if (aspectShift[objName].ContainsKey("zpos"))
				{
					Vector3 pos = go.transform.localPosition;
					pos.z = aspectShift[objName]["zpos"];
					go.transform.localPosition = pos;
				}
				
				if (aspectShift[objName].ContainsKey("xscale"))
				{
					Vector3 scale = go.transform.localScale;
					scale.x = aspectShift[objName]["xscale"];
					go.transform.localScale = scale;
				}
				
				if (aspectShift[objName].ContainsKey("zscale"))
				{
					Vector3 scale = go.transform.localScale;
					scale.z = aspectShift[objName]["zscale"];
					go.transform.localScale = scale;
				}
			}
			
			// The same groups are switched off again so the menu starts in its normal hidden
			// state. StartMenu is not in either list and keeps its scene state.
			GameTypes.SetActiveRecursively(false);
			TuningMenu.SetActiveRecursively(false);
			UnicycleMenu.SetActiveRecursively(false);
			WeightMenu.SetActiveRecursively(false);
			OutfitMenu.SetActiveRecursively(false);
			EngineMenu.SetActiveRecursively(false);
			BuyBills.SetActiveRecursively(false);
			BuyAddons.SetActiveRecursively(false);
			ControlButtons.SetActiveRecursively(false);
		}
		
		// Time.deltaTime is scaled by timeScale, so the camera Lerps in Update would not move if a
		// previous scene had left timeScale at 0.
		Time.timeScale = 1f;
		// The starting camera rotation is captured before any look-at tracking can change it.
		OrigCamRotation = transform.rotation;
		lookAtScript = Camera.main.GetComponent<SmoothLookAt>();
		selectedPack = string.Empty;
		
		// These paths are built from the main camera's name, so the InfoGUI objects must sit
		// directly under that camera for the lookups and the GetComponent calls to succeed.
		infoDismissButton = GameObject.Find(Camera.main.name + "/InfoGUI/Button/GoButton");
		infoBackdrop = GameObject.Find(Camera.main.name + "/InfoGUI/Info/Backdrop");
		infoTextBox = GameObject.Find(Camera.main.name + "/InfoGUI/Info").GetComponent<CCText>();
		infoButtonTextBox = GameObject.Find(Camera.main.name + "/InfoGUI/Button").GetComponent<CCText>();
		infoBackdrop.renderer.material.renderQueue = -1;
		
		// The box starts hidden, and its texts are cleared.
		EnableInfoGUI(false);
		
		// Code to determine if Sound is on or off		
		if (PlayerPrefs.GetInt("sound") == 1)
		{
			// A stored "sound" of 1 means muted. All three audio sources are muted and the button
			// shows the off material.
			audio.mute = true;
			Goose.audio.mute = true;
			InAPP.audio.mute = true;
			soundbutton.renderer.material = soundoff;
		}
		
		if (PlayerPrefs.GetInt("soundtrack") == 1)
		{
			// Only the button look follows the saved "soundtrack" value here.
			soundtrackbutton.renderer.material = soundtrackoff;
		}

		// This shows the saved unicycle, engine, outfit and sensitivity before the first frame.
		LoadPlayerPrefs();

		// The first tier of each category is marked owned on every start, so GetButtonText reports
		// "Select" or "Active" for these and never "Unlock". LoadPlayerPrefs reads only the
		// Current and Sensitivity keys, so it does not matter that these are written after it
		// runs.
		PlayerPrefs.SetInt("Unicycle1", 1);
		PlayerPrefs.SetInt("Weight1", 1);
		PlayerPrefs.SetInt("Engine1", 1);
		PlayerPrefs.SetInt("Outfit1", 1);
	}
	
	// Main interface code
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		// Escape quits from any menu level; the back navigation runs through the "Back" buttons
		// instead.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		
		// Clicks are handled on button release, once per release.
		if (Input.GetMouseButtonUp(0))
        { 
           	myray = Camera.main.ScreenPointToRay(Input.mousePosition);

			// The info-box layer is tested first with a 10-unit ray, and the return at the end of
			// this branch stops the same click from also hitting a menu button behind the box.
			if (Physics.Raycast(myray,out myhit, 10, textBoxesLayerMask)) 
			{
				audio.PlayOneShot(click);

				// When we click the "Go" button...
				switch(infoButtonTextBox.Text)
				{
					// The box's current button text selects the action, and it acts on ItemName
					// and ItemCost saved by the earlier item click that opened the box. Texts such
					// as "Active", "Need Previous!", "Not Enough Bills" or "Unlocked" match no
					// case and only close the box below.
					case "Select":
						audio.PlayOneShot(wrench);
						SelectLatestItem(ItemName);
						break;
				
					case "Unlock":
						audio.PlayOneShot(cashSound);
						// No balance check is made here because GetButtonText only returns
						// "Unlock" when ItemCost is not above BillAmount. Example: with 1200
						// bills, unlocking Weight3 for 750 leaves 450, sets Weight3 to 1 and makes
						// Weight3 the CurrentWeight.
						PlayerPrefs.SetInt("BillAmount", PlayerPrefs.GetInt("BillAmount") - ItemCost);
						PlayerPrefs.SetInt(ItemName, 1);
						SelectLatestItem(ItemName);
						// Every unlock made through the box is followed by the all-upgrades
						// achievement check.
						CheckForAllUnlocks();
						break;

					case "Buy Boosts":
						audio.PlayOneShot(cashSound);
						// The boost count is stored under the item's own key ("Pack1"), which
						// grows by 20 per purchase instead of acting as a 0/1 ownership flag.
						PlayerPrefs.SetInt("BillAmount", PlayerPrefs.GetInt("BillAmount") - ItemCost);
						
						PlayerPrefs.SetInt(ItemName, PlayerPrefs.GetInt(ItemName) + 20); // Buy 20 Boosts for 250 Bills

						break;

					case "Buy Item":
					
						// Only call GoogleIAB.purchaseProduct(inApplink); once the InAppPurchase.PurchasedProducts collection exists.
						List<GooglePurchase> purchases = iapScript.GetComponent<InAppPurchase>().PurchasedProducts;
						
						// The purchase starts only once the PurchasedProducts list exists.
						// Otherwise nothing is bought, and because the text still reads "Buy Item"
						// the box simply closes below.
						if (purchases != null)
						{
							GoogleIAB.purchaseProduct(inApplink);
							infoTextBox.Text = "Purchasing ...\nPlease wait";
							// The dismiss button's renderer is hidden and the button text emptied,
							// so the length check below keeps the box open and showing the waiting
							// message.
							infoDismissButton.GetComponent<Renderer>().enabled = false;
							infoButtonTextBox.Text = string.Empty;
						}
						
						break;
					
					case "I'll have a gander":
						// This is the button DontOwn offers. It opens the Store view the same way
						// the "Store" button does and also shows StartMenu again, which DontOwn
						// had hidden.
						camposition = "Store";
						garagedoor.Play();
						audio.PlayOneShot(garage);
						goosegarage["pfCyclist_Menu"].speed = 1;
						goosegarage.Play("pfCyclist_Menu");
						StartMenu.SetActiveRecursively(true);
						break;

					case "Ok":
					case "Stop Waiting":
						// "Ok" comes from InformMatchStatus. Both texts end the wait by showing
						// StartMenu and hiding the box.
						StopWaitingForGameCenter();
						break;
				}
				
				// Close info GUI if close button has been clicked
				if (infoButtonTextBox.Text.Length > 0)
				{
					// Any non-empty button text closes the box after its action has run. Empty
					// text, as left by "Buy Item" or LoadRequiredLevel, keeps it showing.
					EnableInfoGUI(false);
				}

				// This return stops the click from also reaching the menu-button raycast below.
				return;
			} 
			else if (Physics.Raycast(myray, out myhit, 10, guiLayerMask))
			{ 
				// These resets run on every menu-button click. ItemName takes the hit collider's
				// name even for plain navigation buttons, so later code must only read it after an
				// item click.
				isPurchaseAllowed = true;
				audio.PlayOneShot(click);
				inApp = false;
				nonrenewable = false;
				ItemName = myhit.collider.name;
				
				// Pack and track lists replace each other on screen, so having both at once is
				// treated as an error and the click is dropped.
				if (packButtons != null && trackButtons != null)
				{
					Debug.LogError("We've got track buttons and pack buttons at the same time!");
					return;
				}
				
				// Check pack buttons
				if (packButtons != null)
				{
					// Buttons are matched by name rather than by object, so any collider that
					// shares a pack button's name, such as a scene button called "Back", is
					// handled here while the pack list is up.
					foreach (GameObject track in packButtons)
					{
						if(myhit.collider.name == track.name)
						{
							if (track.name == "Back")
							{
								// Back from the pack list clears any pending multiplayer lap and
								// returns to the game-type choice.
								GI.multiplayerLap = null;
								myTitle.renderer.material = GameTypesMat;
								selectedPack = string.Empty;
								StartMenu.SetActiveRecursively(false);
								GameTypes.SetActiveRecursively(true);
							}
							else
							{
								selectedPack = track.name;
							
								// Go straight into the cup race, no need to select a
								// track.
								if (GI.mode == GameData.EGameMode.Cup)
								{
									// In Cup mode the chosen pack is passed straight to BeginCup
									// and the handler exits without building track buttons.
									GI.BeginCup(selectedPack);
									return;
								}
							
								// The track list is built only after selectedPack is set, as
								// GetTrackButtons requires.
								trackButtons = GetTrackButtons();
							}
							
							// The old pack clones are destroyed and the array nulled, then the
							// return keeps the name from also matching the general chain below,
							// where "Back" would run CloseMenus.
							foreach (GameObject track2 in packButtons)
							{
								Destroy(track2);
							}

							packButtons = null;
							return;
						}
					}
				}
				
				// Check track buttons
				if (trackButtons != null)
				{
					foreach (GameObject track in trackButtons)
					{
						if (myhit.collider.name == track.name)
						{
							if (track.name == "Back")
							{
								// Back from the track list swaps the track clones for a fresh pack
								// list and clears the chosen pack.
								foreach (GameObject track2 in trackButtons)
								{
									Destroy(track2);
								}

								trackButtons = null;

								packButtons = GetPackButtons();

								selectedPack = string.Empty;
							}
							else
							{
								GI.state = GameData.EGameState.Running;
								// The scene loaded has the same name as the button, for example
								// "Road2" from the Road pack.
								Application.LoadLevel(track.name);
							}

							return;
						}
					}
				}

				// The fixed menu buttons follow, matched by collider name in one else-if chain. A
				// name missing from the chain falls through to the radio-button and sound checks
				// after it.
				if (myhit.collider.name == "Start")
				{
					myTitle.renderer.enabled = true;
					myTitle.renderer.material = GameTypesMat;
					StartMenu.SetActiveRecursively(false);
					GameTypes.SetActiveRecursively(true);
				}
				else if (myhit.collider.name == "Store")
				{
					// The goose clip's speed is set back to 1 because CloseMenus leaves it at -1
					// after reversing it.
					camposition = "Store";
					garagedoor.Play();
					audio.PlayOneShot(garage);
					goosegarage["pfCyclist_Menu"].speed = 1;
					goosegarage.Play("pfCyclist_Menu");
				}
				else if (myhit.collider.name == "Engines")
				{
					// The group is enabled before camposition changes, so the info box is
					// repositioned with the Engine menu already visible.
					EngineMenu.SetActiveRecursively(true);
					camposition = "Engine";
				}
				else if (myhit.collider.name == "Tuning")
				{
					TuningMenu.SetActiveRecursively(true);
					camposition = "Tuning";
				}
				else if (myhit.collider.name == "Weight1")
				{
					// Weight1 is free and always owned, so the choice is only between "Active" and
					// "Select".
					ItemCost = 0;
					infoTextBox.Text = "Weight reduction Stage 1. Shed some lbs and increase your speed.\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = (PlayerPrefs.GetString("CurrentWeight", "Weight1") == "Weight1" ? "Active" : "Select");
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "Weight2")
				{
					ItemCost = 500;
					infoTextBox.Text = "Weight reduction Stage 2. Shed some more lbs and increase your speed some more.\n\nCost: " + ItemCost + " Bills";
					// GetButtonText compares against ItemCost, so ItemCost has to be set first, as
					// it is in every item branch.
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentWeight", "Weight1"));
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "Weight3")
				{
					ItemCost = 750;
					infoTextBox.Text = "Weight reduction Stage 3. Shed even more lbs and increase your speed even more.\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentWeight", "Weight1"));
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "Weight4")
				{
					ItemCost = 1000;
					infoTextBox.Text = "Weight reduction Stage 4. Make yourself as light as a feather!\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentWeight", "Weight1"));
					EnableInfoGUI(true);
				}

				else if (myhit.collider.name == "Unicycle1")
				{
					ItemCost = 0;
					infoTextBox.Text = "The Basic Unicycle. It's about as aerodynamic as a house.\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentUnicycle", "Unicycle1"));
					EnableInfoGUI(true);

					// This is a preview swap. The else-if disables only the first active model it
					// finds, which is enough because LoadPlayerPrefs leaves just one active.
					// Nothing is saved until Select or Unlock, and "Back" reloads the saved model.
					if (Unicycle2.active == true)
					{
						Unicycle2.SetActiveRecursively(false);
					}
					else if (Unicycle3.active == true)
					{
						Unicycle3.SetActiveRecursively(false);
					}
					else if (Unicycle4.active == true)
					{
						Unicycle4.SetActiveRecursively(false);
					}
					Unicycle1.SetActiveRecursively(true);
				}
				else if (myhit.collider.name == "Unicycle2")
				{
					ItemCost = 500;
					infoTextBox.Text = "The Branta unicycle. Reduce drag with a more aerodynamic Unicycle.\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentUnicycle", "Unicycle1"));
					EnableInfoGUI(true);

					if (Unicycle1.active == true)
					{
						Unicycle1.SetActiveRecursively(false);
					}
					else if (Unicycle3.active == true)
					{
						Unicycle3.SetActiveRecursively(false);
					}
					else if (Unicycle4.active == true)
					{
						Unicycle4.SetActiveRecursively(false);
					}
					Unicycle2.SetActiveRecursively(true);
				}
				else if (myhit.collider.name == "Unicycle3")
				{
					// Unicycle3 needs Unicycle2 (from RequiredItems). Without it,
					// isPurchaseAllowed is false here and GetButtonText returns "Need Previous!".
					isPurchaseAllowed = PlayerPrefs.GetInt(RequiredItems[myhit.collider.name], 0) == 1;
					ItemCost = 750;
					infoTextBox.Text = "the Chen Unicycle. More aerodynamic than the branta Unicycle, this thing should lower your drag.\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentUnicycle", "Unicycle1"));
					EnableInfoGUI(true);

					if (Unicycle1.active == true)
					{
						Unicycle1.SetActiveRecursively(false);
					}
					else if (Unicycle2.active == true)
					{
						Unicycle2.SetActiveRecursively(false);
					}
					else if (Unicycle4.active == true)
					{
						Unicycle4.SetActiveRecursively(false);
					}
					
					Unicycle3.SetActiveRecursively(true);
				}
				else if (myhit.collider.name == "Unicycle4")
				{
					isPurchaseAllowed = PlayerPrefs.GetInt(RequiredItems[myhit.collider.name], 0) == 1;
					ItemCost = 1000;
					infoTextBox.Text = "The Anser Unicycle. It's aerodynamic, it's fast!\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentUnicycle"));
					EnableInfoGUI(true);

					if (Unicycle1.active == true)
					{
						Unicycle1.SetActiveRecursively(false);
					}
					else if (Unicycle2.active == true)
					{
						Unicycle2.SetActiveRecursively(false);
					}
					else if (Unicycle3.active == true)
					{
						Unicycle3.SetActiveRecursively(false);
					}
					
					Unicycle4.SetActiveRecursively(true);
				}
				else if (myhit.collider.name == "Leaders")
				{
					// This opens the platform leaderboard through Unity's Social API.
					Social.ShowLeaderboardUI();
				}
				else if (myhit.collider.name == "Back")
				{		
					// Previews are reverted to the saved selections before the menu steps back one
					// level.
					LoadPlayerPrefs();
					CloseMenus();
				}
				else if (myhit.collider.name == "Options")
				{
					camposition = "Options";
				}
				else if (myhit.collider.name == "Help")
				{
					camposition = "Help";
				}

				else if (myhit.collider.name == "Credits")
				{
					// The Credits and Control panels replace each other: opening one hides the
					// other first.
					if (Control3DText.renderer.enabled)
					{
						ControlButtons.SetActiveRecursively(false);
						Control3DText.renderer.enabled = false;
					}

					Credits3DText.renderer.enabled = !Credits3DText.renderer.enabled;	// Toggle text 
					Credits3DText.text = "Designed & Developed by:\nSam Porter & Alex Morden\n\nAudio: FreeSFX.co.uk";
					// Renderer and collider flip together, so each link is clickable exactly while
					// it is visible.
					Twitter.renderer.enabled = !Twitter.renderer.enabled;  // Toggle text and box
					Twitter.collider.enabled = !Twitter.collider.enabled;
					TwitterZenravex.renderer.enabled = !TwitterZenravex.renderer.enabled;  // Toggle text and box
					TwitterZenravex.collider.enabled = !TwitterZenravex.collider.enabled;
				}
				else if (myhit.collider.name == "Control")
				{
					// Close Twitter
					if (Credits3DText.renderer.enabled)
					{
						Credits3DText.renderer.enabled = false;
					}

					if (Twitter.renderer.enabled)
					{
						Twitter.renderer.enabled = false;
						Twitter.collider.enabled = false;
						TwitterZenravex.renderer.enabled = false;
						TwitterZenravex.collider.enabled = false;
					}

					// Show Control info
					if (ControlButtons.active)
						ControlButtons.SetActiveRecursively(false);
					else ControlButtons.SetActiveRecursively(true);
					// The control text is toggled in step with the ControlButtons group above.
					Control3DText.renderer.enabled = !Control3DText.renderer.enabled;	// Toggle text 					
				}

				else if (myhit.collider.name == "Twitter")
				{
					// Links to web site for more info..
					Application.OpenURL("https://www.twitter.com/samporterdev");	
				}
				else if (myhit.collider.name == "TwitterZenravex")
				{
					// Links to web site for more info..
					Application.OpenURL("https://www.twitter.com/alexmordendev");									
				}

				// "Radio-button" clicks
				switch (myhit.collider.name)
				{
				// The chosen level is saved and its button alone shows the On texture;
				// LoadPlayerPrefs applies the same rule at start.
				case "Low":
				case "Med":
				case "High":
					PlayerPrefs.SetString("Sensitivity", myhit.collider.name);
					LowSensitivityButton.renderer.material.mainTexture = ((myhit.collider.name == "Low") ? LowSensitivityButtonOn : LowSensitivityButtonOff);
					MedSensitivityButton.renderer.material.mainTexture = ((myhit.collider.name == "Med") ? MedSensitivityButtonOn : MedSensitivityButtonOff);
					HighSensitivityButton.renderer.material.mainTexture = ((myhit.collider.name == "High") ? HighSensitivityButtonOn : HighSensitivityButtonOff);
					break;
				}

				// The sound toggles form a separate chain, which is safe because their names never
				// clash with the ones above.
				if (myhit.collider.name == "Sound")
				{
					// Code to determine if Sound is on or off. 
					if (PlayerPrefs.GetInt("sound") == 1)
					{
						// A stored 1 means muted, so this branch unmutes all three sources and
						// stores 0. An unset key reads as 0, so the first click mutes.
						audio.mute = false;
						Goose.audio.mute = false;
						InAPP.audio.mute = false;
						soundbutton.renderer.material = soundon;
						PlayerPrefs.SetInt("sound", 0);
					}
					else if (PlayerPrefs.GetInt("sound") == 0)
					{
						audio.mute = true;
						Goose.audio.mute = true;
						InAPP.audio.mute = true;
						soundbutton.renderer.material = soundoff;
						PlayerPrefs.SetInt("sound", 1);
					}
				}
				else if (myhit.collider.name == "SoundTrack")
				{
					// Code to determine if SoundTrack is on or off
					if (PlayerPrefs.GetInt("soundtrack") == 1)
					{
						// Only the button look and the stored flag change; 1 means the soundtrack
						// is off.
						soundtrackbutton.renderer.material = soundtrackon;
						PlayerPrefs.SetInt("soundtrack", 0);
					}
					else if (PlayerPrefs.GetInt("soundtrack") == 0)
					{
						soundtrackbutton.renderer.material = soundtrackoff;
						PlayerPrefs.SetInt("soundtrack", 1);
					}
				}
				else if (myhit.collider.name == "Bills")
				{
					// This swaps the bills group for the list of bill packs that can be bought.
					BillsMenu.SetActiveRecursively(false);
					BuyBills.SetActiveRecursively(true);
				}
				else if (myhit.collider.name == "500")
				{
					// Bill packs are in-app purchases. The stored product id is used when the
					// box's "Buy Item" is clicked, and ItemCost is not used for them.
					inApp = true;
					inApplink = "com.dramerix.quackyracesbills_500v2";
					infoTextBox.Text = "Buy yourself some treats with 500 bills to spend in the Garage.\n\nCost: 0.69";
					infoButtonTextBox.Text = "Buy Item";
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "1250")
				{
					inApp = true;
					inApplink = "com.dramerix.quackyracesbills_1250v2";
					infoTextBox.Text = "Need to blast your opponents with a new engine? 1250 bills is more than enough.\nCost: 1.49";
					infoButtonTextBox.Text = "Buy Item";
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "2000")
				{
					inApp = true;
					inApplink = "com.dramerix.quackyracesbills_2000v2";
					infoTextBox.Text = "Equip plenty of treats with 2000 bills.\n\nCost: 1.99";
					infoButtonTextBox.Text = "Buy Item";
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "3000")
				{
					inApp = true;
					inApplink = "com.dramerix.quackyracesbills_3000v2";
					infoTextBox.Text = "Give yourself a complete makeover with 3000 bills.\n\nCost: 2.49";
					infoButtonTextBox.Text = "Buy Item";
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "Addons")
				{
					BillsMenu.SetActiveRecursively(false);
					BuyAddons.SetActiveRecursively(true);
				}
				else if (myhit.collider.name == "Pack1")
				{
					// Boosts are paid in bills and can be bought again and again, so only the
					// balance decides the button text.
					ItemCost = 250;						// Boosts cost 250 Bills
					infoTextBox.Text = "Boost Pack containing 20 boosts to use in Cup & Quick race mode\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = (PlayerPrefs.GetInt("BillAmount", 0) >= ItemCost ? "Buy Boosts" : "Not Enough Bills");
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "AdPack")
				{
					// One-time unlocks show "Unlocked" once their flag is 1. That text matches no
					// case in the box handler, so a click on it only closes the box.
					inApp = true;
					nonrenewable = true;
					inApplink = "com.dramerix.quackyraces_adpackv2";
					infoTextBox.Text = "Remove the ads, this can also improve game performance\n\nCost: 0.69";
					infoButtonTextBox.Text = (PlayerPrefs.GetInt("AdPack", 0) == 1 ? "Unlocked" : "Buy Item");
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "LevelPack1")
				{
					inApp = true;
					nonrenewable = true;
					inApplink = "com.dramerix.quackyraces_roadpackv2";
					infoTextBox.Text = "Three new Road Circuits to race on\n\nCost: 0.69";
					infoButtonTextBox.Text = (PlayerPrefs.GetInt("LevelPack1", 0) == 1 ? "Unlocked" : "Buy Item");
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "LevelPack2")
				{
					inApp = true;
					nonrenewable = true;
					inApplink = "com.dramerix.quackyraces_castlepackv2";
					infoTextBox.Text = "Three castle tracks to race on\n\nCost: 0.69";
					infoButtonTextBox.Text = (PlayerPrefs.GetInt("LevelPack2", 0) == 1 ? "Unlocked" : "Buy Item");
					EnableInfoGUI(true);
				}
				else if (myhit.collider.name == "Recover")
				{
					// Restores ownership flags from the purchases the store reports. Each
					// recognised product sets its flag and plays the wrench sound, and any other
					// product id is ignored.
					EnableInfoGUI(false);
					
					List<GooglePurchase> purchases = iapScript.GetComponent<InAppPurchase>().PurchasedProducts;

					foreach (GooglePurchase purchase in purchases)
					{
						switch (purchase.productId)
						{
							case "com.dramerix.quackyraces_roadpackv2":
								PlayerPrefs.SetInt("LevelPack1", 1);
								audio.PlayOneShot(wrench);
								break;

							case "com.dramerix.quackyraces_castlepackv2":
								PlayerPrefs.SetInt("LevelPack2", 1);
								audio.PlayOneShot(wrench);
								break;

							case "com.dramerix.quackyraces_adpackv2":
								PlayerPrefs.SetInt("AdPack", 1);
								audio.PlayOneShot(wrench);
								break;
						}
					}
				}
				else if (myhit.collider.name == "Outfit")
				{
					// The same pattern opens each tuning sub-menu: the tuning group is hidden and
					// the sub-menu shown, and CloseMenus reverses it.
					TuningMenu.SetActiveRecursively(false);
					OutfitMenu.SetActiveRecursively(true);
				}
				else if (myhit.collider.name == "Unicycles")
				{
					TuningMenu.SetActiveRecursively(false);
					UnicycleMenu.SetActiveRecursively(true);
				}
				else if (myhit.collider.name == "Weight")
				{
					TuningMenu.SetActiveRecursively(false);
					WeightMenu.SetActiveRecursively(true);
				}				
				else if (myhit.collider.name == "Cup")
				{
					// Each game-type button sets the mode and marks the game as running, then
					// hands the screen over to the pack list.
					GI.mode = GameData.EGameMode.Cup;
					GI.state = GameData.EGameState.Running;
					GameTypes.SetActiveRecursively(false);
					packButtons = GetPackButtons();
				}
				else if (myhit.collider.name == "Quickrace")
				{
					GI.mode = GameData.EGameMode.Race;
					GI.state = GameData.EGameState.Running;
					GameTypes.SetActiveRecursively(false);
					packButtons = GetPackButtons();
				}
				else if (myhit.collider.name == "Timetrial")
				{
					GI.mode = GameData.EGameMode.TimeTrial;
					GI.state = GameData.EGameState.Running;
					GameTypes.SetActiveRecursively(false);
					packButtons = GetPackButtons();
				}
				else if (myhit.collider.name == "TypeBack")
				{
					// Returns from the game-type choice to the start buttons and hides the title
					// plate.
					GameTypes.SetActiveRecursively(false);
					StartMenu.SetActiveRecursively(true);
					myTitle.renderer.enabled = false;
				}

				else if (myhit.collider.name == "Outfit1")
				{
					ItemCost = 0;
					infoTextBox.Text = "The White feather look.\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentOutfit", "Outfit1"));
					EnableInfoGUI(true);
					// This is a preview only. The outfit is saved by Select or Unlock, and
					// LoadPlayerPrefs restores the saved colour on "Back".
					GooseBody.renderer.material = GooseColourWhite;
				}
				else if (myhit.collider.name == "Outfit2")
				{
					ItemCost = 500;
					infoTextBox.Text = "like a darker look? try some darker feathers.\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentOutfit", "Outfit1"));
					EnableInfoGUI(true);
					GooseBody.renderer.material = GooseColourBlack;
				}
				else if (myhit.collider.name == "Outfit3")
				{
					ItemCost = 500;
					infoTextBox.Text = "need a new look? give some grey feathers a whirl.\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentOutfit", "Outfit1"));
					EnableInfoGUI(true);
					GooseBody.renderer.material = GooseColourGrey;
				}
				else if (myhit.collider.name == "Outfit4")
				{
					ItemCost = 1000;
					infoTextBox.Text = "You're golden, you're a goose, you're the Golden Goose!\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentOutfit", "Outfit1"));
					EnableInfoGUI(true);
					GooseBody.renderer.material = GooseColourGold;
				}
				else if (myhit.collider.name == "Engine1")
				{
					ItemCost = 0;
					infoTextBox.Text = "The gosling engine with a low top speed.\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentEngine", "Engine1"));
					EnableInfoGUI(true);

					if (Engine2.active == true)
					{
						Engine2.SetActiveRecursively(false);
					}
					else if (Engine3.active == true)
					{
						Engine3.SetActiveRecursively(false);
					}
					
					Engine1.SetActiveRecursively(true);
					// Changing the clip needs a fresh Play so the preview engine's sound starts at
					// once.
					Goose.audio.clip = Engine1sound;
					Goose.audio.Play();
				}
				else if (myhit.collider.name == "Engine2")
				{
					ItemCost = 500;
					infoTextBox.Text = "Gain an advantage over your opponents with the quackmaster 1000. This engine has a medium top speed.\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentEngine", "Engine1"));
					EnableInfoGUI(true);

					if (Engine1.active == true)
					{
						Engine1.SetActiveRecursively(false);
					}
					else if (Engine3.active == true)
					{
						Engine3.SetActiveRecursively(false);
					}
					
					Engine2.SetActiveRecursively(true);
					Goose.audio.clip = Engine2sound;
					Goose.audio.Play();
				}
				else if (myhit.collider.name == "Engine3")
				{
					// Engine3 needs Engine2 from RequiredItems before it can be bought.
					isPurchaseAllowed = PlayerPrefs.GetInt(RequiredItems[myhit.collider.name], 0) == 1;
					ItemCost = 1000;
					infoTextBox.Text = "The finely tuned quackmaster 2000. Equip it and watch opponents eat your dust!\n\nCost: " + ItemCost + " Bills";
					infoButtonTextBox.Text = GetButtonText(myhit.collider.name, PlayerPrefs.GetString("CurrentEngine", "Engine1"));
					EnableInfoGUI(true);

					if (Engine1.active == true)
					{
						Engine1.SetActiveRecursively(false);
					}
					else if (Engine2.active == true)
					{
						Engine2.SetActiveRecursively(false);
					}
					
					Engine3.SetActiveRecursively(true);
					Goose.audio.clip = Engine3sound;
					Goose.audio.Play();
				}			
			}
		}
		
		if (camposition == "Store")
		{
			// The camera moves every frame, whether or not there was a click. A Lerp factor of
			// deltaTime * 2 closes a fraction of the remaining gap each frame: at 60 fps that is
			// about 0.033, or roughly 3.3%, so the camera slows as it nears the target and never
			// lands on it exactly.
			transform.position = Vector3.Lerp(transform.position, GaragePosition.position, Time.deltaTime * 2);
		}
		
		if (camposition == "Home")
		{
			transform.position = Vector3.Lerp(transform.position, HomePosition.position, Time.deltaTime * 2);
		}

		if (camposition == "Tuning")
		{
			transform.position = Vector3.Lerp(transform.position, TuningPosition.position, Time.deltaTime * 2);
			// The target is reassigned each frame, but tracking is switched on only on the first
			// Tuning frame, which is recorded by moved.
			lookAtScript.target = lookatGoose;
			if (moved == false)
			{
				lookAtScript.enabled = true;
				moved = true;
			}
		}

		if (camposition == "Engine")
		{
			transform.position = Vector3.Lerp(transform.position, EnginePosition.position, Time.deltaTime * 2);
			// Engine only changes the target. Tracking stays on from the Tuning view that leads
			// here.
			lookAtScript.target = lookatEngine;
		}

		if (camposition == "Options")
		{
			transform.position = Vector3.Lerp(transform.position, OptionsPosition.position, Time.deltaTime * 2);
		}
		
		if (camposition == "Help")
		{
			transform.position = Vector3.Lerp(transform.position, HelpPosition.position, Time.deltaTime * 2);
		}

		if (lookAtScript.enabled == false)
		{
			// While tracking is off, the rotation eases back to the start orientation at the same
			// rate as the position.
			transform.rotation = Quaternion.Lerp(transform.rotation, OrigCamRotation, Time.deltaTime * 2);
		}
	}
	
	/// <summary>
	/// Builds four clones of myButton stacked down the screen: three tracks for selectedPack plus a
	/// final "Back". The title plate is switched to the tracks label.
	/// </summary>
	private GameObject[] GetTrackButtons()
	{
		myTitle.renderer.material = TracksMat;
	
		// An empty pack logs an error and calls Debug.Break, and the method still goes on to build
		// the buttons.
		if (selectedPack.Length < 1)
		{
			Debug.LogError("Attempt to select track before selecting pack!");
			Debug.Break();
		}

		// The step is rotated by the camera's rotation so the stack runs down the camera's view.
		// Button i sits at the base position plus i steps of 0.05905.
		Vector3 offset = (transform.rotation * new Vector3(0f, -0.05905f, 0f));
		// A scale of (-1,-1) flips each button texture on both axes.
		Vector2 textureScale = new Vector2(-1f, -1f);
		GameObject[] buttons = new GameObject[4];
		
		Quaternion rotation = myButton.transform.rotation;
		buttons[0] = (GameObject)Instantiate(myButton, is4x3 ? myButtonPos4x3 : myButtonPosWide, rotation);
		buttons[0].renderer.material.mainTextureScale = textureScale;

		buttons[1] = (GameObject)Instantiate(myButton, is4x3 ? myButtonPos4x3 : myButtonPosWide, rotation);
		buttons[1].transform.position += offset;
		buttons[1].renderer.material.mainTextureScale = textureScale;

		buttons[2] = (GameObject)Instantiate(myButton, is4x3 ? myButtonPos4x3 : myButtonPosWide, rotation);
		buttons[2].transform.position += offset * 2f;
		buttons[2].renderer.material.mainTextureScale = textureScale;

		buttons[3] = (GameObject)Instantiate(myButton, is4x3 ? myButtonPos4x3 : myButtonPosWide, rotation);
		// The last slot is always "Back", which the track handler checks for by name.
		buttons[3].name = "Back";
		buttons[3].transform.position += offset * 3f;
		buttons[3].renderer.material.mainTexture = imgBack;
		buttons[3].renderer.material.mainTextureScale = textureScale;

		// A pack name not listed here leaves the first three buttons with their clone names and
		// myButton's texture.
		switch (selectedPack)
		{
			case "Beach":
			
				buttons[0].name = "Duck";
				buttons[1].name = "LightHouse";
				buttons[2].name = "Valley";
				buttons[0].renderer.material.mainTexture = imgDuck;
				buttons[1].renderer.material.mainTexture = imgLighthouse;
				buttons[2].renderer.material.mainTexture = imgValley;

			break;

			case "Road":

				buttons[0].name = "Road";
				buttons[1].name = "Road2";
				buttons[2].name = "Road3";
				buttons[0].renderer.material.mainTexture = imgRoad1;
				buttons[1].renderer.material.mainTexture = imgRoad2;
				buttons[2].renderer.material.mainTexture = imgRoad3;
			
			break;

			case "Castle":

				buttons[0].name = "Castle";
				buttons[1].name = "Castle2";
				buttons[2].name = "Castle3";
				buttons[0].renderer.material.mainTexture = imgCastle1;
				buttons[1].renderer.material.mainTexture = imgCastle2;
				buttons[2].renderer.material.mainTexture = imgCastle3;

			break;
		}

		return buttons;
	}
	
	/// <summary>
	/// Builds the pack list the same way: Beach always, Road and Castle depending on ownership,
	/// then "Back".
	/// </summary>
	private GameObject[] GetPackButtons()
	{
		myTitle.renderer.material = LevelPacksMat;
	
		Vector3 offset = transform.rotation * new Vector3(0f, -0.05905f, 0f);
		Vector2 textureScale = new Vector2(-1f, -1f);

		GameObject[] buttons = new GameObject[4];
		
		Quaternion rotation = myButton.transform.rotation;
		buttons[0] = (GameObject)Instantiate(myButton, is4x3 ? myButtonPos4x3 : myButtonPosWide, rotation);
		buttons[0].name = "Beach";
		buttons[0].renderer.material.mainTexture = imgBeaches;
		buttons[0].renderer.material.mainTextureScale = textureScale;

		buttons[1] = (GameObject)Instantiate(myButton, is4x3 ? myButtonPos4x3 : myButtonPosWide, rotation);
		buttons[1].name = "Road";
		buttons[1].transform.position += offset;
		buttons[1].renderer.material.mainTexture = imgRoads;

		// A pack that is not owned gets the greyed texture and a disabled collider, so the raycast
		// cannot hit it and it cannot be chosen.
		if (PlayerPrefs.GetInt("LevelPack1") == 1)
		{
			buttons[1].renderer.material.mainTexture = imgRoads;
			buttons[1].collider.enabled = true;
		}
		else
		{
			buttons[1].renderer.material.mainTexture = imgRoadsGreyed;
			buttons[1].collider.enabled = false;
		}

		buttons[1].renderer.material.mainTextureScale = textureScale;

		buttons[2] = (GameObject)Instantiate(myButton, is4x3 ? myButtonPos4x3 : myButtonPosWide, rotation);
		buttons[2].name = "Castle";
		buttons[2].transform.position += offset * 2f;

		if (PlayerPrefs.GetInt("LevelPack2") == 1)
		{
			buttons[2].renderer.material.mainTexture = imgCastles;
			buttons[2].collider.enabled = true;
		}
		else
		{
			buttons[2].renderer.material.mainTexture = imgCastlesGreyed;
			buttons[2].collider.enabled = false;
		}
		
		buttons[2].renderer.material.mainTextureScale = textureScale;

		buttons[3] = (GameObject)Instantiate(myButton, is4x3 ? myButtonPos4x3 : myButtonPosWide, rotation);
		buttons[3].name = "Back";
		buttons[3].transform.position += offset * 3f;
		buttons[3].renderer.material.mainTexture = imgBack;
		buttons[3].renderer.material.mainTextureScale = textureScale;

		return buttons;
	}
	
	void OnGUI()
	{
		// OnGUI can run several times per frame. The bill total on the 3D text is refreshed from
		// PlayerPrefs on each pass, so changes show without extra calls.
		GUI.skin = menuskin;
		
		// Displays the in game number of bills
		Bills3DText.text = PlayerPrefs.GetInt("BillAmount").ToString();
		
		// The area starts at 44% of the screen width and is 55% wide. Example: on a
		// 1000-pixel-wide screen it spans x 440 to 990.
		if (GUIWindow == true)
		{
			// Make a background box
			GUILayout.BeginArea(new Rect(Screen.width - (Screen.width * 0.56f), Screen.height * 0.18f, Screen.width * 0.55f, Screen.height * 0.45f), menutext, menuskin.customStyles[0]);

			// Make the flexible space
			GUILayout.BeginHorizontal();
			// Flexible space before the controls in both directions pushes them toward the far
			// corner of the area.
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();

			// Code for purchasing in-app items
			if (inApp == true)
			{
				// A one-time item already owned shows a button whose click result is ignored.
				if (nonrenewable == true && PlayerPrefs.GetInt(ItemName) == 1)
				{
					// Nonrenewable Unlock code
					GUILayout.Button("Unlocked");
				}
				else if (GUILayout.Button("BUY ITEM"))
				{
					// The four bill products go through consumeProduct; every other product id
					// goes through purchaseProduct.
					if (inApplink == "com.dramerix.quackyracesbills_500v2" ||
					    inApplink == "com.dramerix.quackyracesbills_1250v2" ||
					    inApplink == "com.dramerix.quackyracesbills_2000v2" ||
					    inApplink == "com.dramerix.quackyracesbills_3000v2")
					{
						GoogleIAB.consumeProduct(inApplink);
					}
					else
					{
						GoogleIAB.purchaseProduct(inApplink);
					}
				}
			} else {
				// Aquire locked items code
				if (PlayerPrefs.GetInt(ItemName) == 0 || ItemName == "Pack1")	// Boost can be pruchased repeatedly..
				{
					// The prerequisite is checked before the balance, so a missing earlier tier
					// shows its own message even when the player can afford the item.
					if (isPurchaseAllowed == false)
					{
						GUILayout.Label("Need previous upgrade first!");
					}
					else if (ItemCost <= PlayerPrefs.GetInt("BillAmount"))
					{
						if (GUILayout.Button("UNLOCK"))
						{
							audio.PlayOneShot(cashSound);
							PlayerPrefs.SetInt("BillAmount", PlayerPrefs.GetInt("BillAmount") - ItemCost);

							// Boost packs add to the stored count; every other item becomes owned
							// and is selected at once.
							if (ItemName == "Pack1")
							{
						    	PlayerPrefs.SetInt(ItemName, PlayerPrefs.GetInt(ItemName) + 20); // Buy 20 Boosts for 250 Bills
						    }
							else
							{
								PlayerPrefs.SetInt(ItemName, 1);
								SelectLatestItem(ItemName);
							}
						}
					}
					else if (GUILayout.Button("NOT ENOUGH BILLS"))
					{
						// The player is sent from the item list to the bills purchase list:
						// sub-menus close, the view steps back one level, and the bill packs group
						// opens.
						BuyBills.SetActiveRecursively(false);
						BuyAddons.SetActiveRecursively(false);
						OutfitMenu.SetActiveRecursively(false);
						UnicycleMenu.SetActiveRecursively(false);
						WeightMenu.SetActiveRecursively(false);
						EngineMenu.SetActiveRecursively(false);
						camposition = "Tuning";
						LoadPlayerPrefs();
						CloseMenus();

						BillsMenu.SetActiveRecursively(false);
						BuyBills.SetActiveRecursively(true);
					}
				}
				// Aquire selected unlocked items code
				else if (PlayerPrefs.GetString("CurrentUnicycle","Unicycle1") == ItemName ||
				         PlayerPrefs.GetString("CurrentEngine","Engine1") == ItemName ||
				         PlayerPrefs.GetString("CurrentWeight","Weight1") == ItemName ||
				         PlayerPrefs.GetString("CurrentOutfit","Outfit1") == ItemName)
				{
					// The button for the current selection has no effect when clicked.
					GUILayout.Button("Active");
				}
				else if (GUILayout.Button("Select"))
				{
					audio.PlayOneShot(wrench);

					// Marking the exclusive clicked outfit as active
					SelectLatestItem(ItemName);
				}
			}
			
			// End the groups and close the area
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();	
			GUILayout.EndArea();
		}
	}
	
	/// <summary>
	/// Applies the saved selections and settings to the menu objects
	/// </summary>
	public void LoadPlayerPrefs()
	{
		// Each model is switched on or off from the same comparison, so exactly one shows for a
		// known name and none shows for an unknown one.
		Unicycle1.SetActiveRecursively(PlayerPrefs.GetString("CurrentUnicycle", "Unicycle1") == "Unicycle1");
		Unicycle2.SetActiveRecursively(PlayerPrefs.GetString("CurrentUnicycle", "Unicycle1") == "Unicycle2");
		Unicycle3.SetActiveRecursively(PlayerPrefs.GetString("CurrentUnicycle", "Unicycle1") == "Unicycle3");
		Unicycle4.SetActiveRecursively(PlayerPrefs.GetString("CurrentUnicycle", "Unicycle1") == "Unicycle4");
		
		// All engines are cleared first so that the matching branch below leaves a single engine
		// visible with its sound playing.
		Engine1.SetActiveRecursively(false);
		Engine2.SetActiveRecursively(false);
		Engine3.SetActiveRecursively(false);

		// An unset sensitivity counts as "Med".
		if (PlayerPrefs.GetString("Sensitivity", "Med") == "Low")
		{
			LowSensitivityButton.renderer.material.mainTexture = LowSensitivityButtonOn;
			MedSensitivityButton.renderer.material.mainTexture = MedSensitivityButtonOff;
			HighSensitivityButton.renderer.material.mainTexture = HighSensitivityButtonOff;
		}
		else if (PlayerPrefs.GetString("Sensitivity", "Med") == "Med")
		{
			LowSensitivityButton.renderer.material.mainTexture = LowSensitivityButtonOff;
			MedSensitivityButton.renderer.material.mainTexture = MedSensitivityButtonOn;
			HighSensitivityButton.renderer.material.mainTexture = HighSensitivityButtonOff;
		}
		else if (PlayerPrefs.GetString("Sensitivity", "Med") == "High")
		{
			LowSensitivityButton.renderer.material.mainTexture = LowSensitivityButtonOff;
			MedSensitivityButton.renderer.material.mainTexture = MedSensitivityButtonOff;
			HighSensitivityButton.renderer.material.mainTexture = HighSensitivityButtonOn;
		}

		if (PlayerPrefs.GetString("CurrentEngine", "Engine1") == "Engine1")
		{
			Engine1.SetActiveRecursively(true);
			Goose.audio.clip = Engine1sound;
			Goose.audio.Play();
		}
		else if (PlayerPrefs.GetString("CurrentEngine", "Engine1") == "Engine2")
		{
			Engine2.SetActiveRecursively(true);
			Goose.audio.clip = Engine2sound;
			Goose.audio.Play();
		}
		else if (PlayerPrefs.GetString("CurrentEngine", "Engine1") == "Engine3")
		{
			Engine3.SetActiveRecursively(true);
			Goose.audio.clip = Engine3sound;
			Goose.audio.Play();
		}
		
		// The saved outfit colour replaces any preview material.
		if (PlayerPrefs.GetString("CurrentOutfit", "Outfit1") == "Outfit1")
		{
			GooseBody.renderer.material = GooseColourWhite;
		}
		else if (PlayerPrefs.GetString("CurrentOutfit", "Outfit1") == "Outfit2")
		{
			GooseBody.renderer.material = GooseColourBlack;
		}
		else if (PlayerPrefs.GetString("CurrentOutfit", "Outfit1") == "Outfit3")
		{
			GooseBody.renderer.material = GooseColourGrey;
		}
		else if (PlayerPrefs.GetString("CurrentOutfit", "Outfit1") == "Outfit4")
		{
			GooseBody.renderer.material = GooseColourGold;
		}
	}

	/// <summary>
	/// When a menu has been opened and when the back
	/// button has been clicked
	/// </summary>
	public void CloseMenus()
	{
		// Close any open toggles
		if (Credits3DText.renderer.enabled)
		{
			// Open Credits, link and Control overlays are hidden before any navigation step.
			Credits3DText.renderer.enabled = false;
		}

		if (Twitter.renderer.enabled)
		{
			Twitter.renderer.enabled = false;
			Twitter.collider.enabled = false;
			TwitterZenravex.renderer.enabled = false;
			TwitterZenravex.collider.enabled = false;
		}

		if (Control3DText.renderer.enabled)
		{
			ControlButtons.SetActiveRecursively(false);
			Control3DText.renderer.enabled = false;
		}
		
		// Every call hides both the IMGUI window and the info box.
		GUIWindow = false;
		EnableInfoGUI(false);
		
		// Closing sub-menus and back to top-levels menus
		if (BuyBills.active)
		{
			// Only the first matching branch runs, so each call moves back exactly one level.
			// Example: in the outfit list (camposition "Tuning"), the first Back reopens
			// TuningMenu and the second moves the camera to "Store".
			BuyBills.SetActiveRecursively(false);
			BillsMenu.SetActiveRecursively(true);
		}
		else if (BuyAddons.active)
		{
			BuyAddons.SetActiveRecursively(false);
			BillsMenu.SetActiveRecursively(true);
		}
		else if (OutfitMenu.active)
		{
			OutfitMenu.SetActiveRecursively(false);
			TuningMenu.SetActiveRecursively(true);
		}
		else if (UnicycleMenu.active)
		{
			UnicycleMenu.SetActiveRecursively(false);
			TuningMenu.SetActiveRecursively(true);
		}
		else if (WeightMenu.active)
		{
			WeightMenu.SetActiveRecursively(false);
			TuningMenu.SetActiveRecursively(true);
		}
		// Close camera reposition from menu to main screen
		else if (camposition == "Store")
		{
			// Setting speed to -1 and starting at the clip's end plays the garage animation
			// backwards, undoing the entry animation.
			goosegarage["pfCyclist_Menu"].speed = -1;
			goosegarage["pfCyclist_Menu"].time = goosegarage["pfCyclist_Menu"].length;
			goosegarage.Play("pfCyclist_Menu");
			camposition = "Home";
		}
		else if (camposition == "Engine")
		{
			camposition = "Tuning";
			EngineMenu.SetActiveRecursively(false);
		}
		else if (camposition == "Tuning")
		{
			camposition = "Store";
			
			// Tracking is switched off only if Tuning switched it on, and moved is cleared so the
			// next Tuning visit enables it again.
			if (moved)
			{
				lookAtScript.enabled = false;
			}
			
			moved = false;
			TuningMenu.SetActiveRecursively(false);
		}
		else if (camposition == "Help")
		{
			camposition = "Options";
		}
		else if (camposition == "Options")
		{
			camposition = "Home";
		}
	}

	// Generic code to check and see it all the upgrades have been unlocked
	public void CheckForAllUnlocks()
	{
		// The achievement needs the top tier of all four categories; it is checked after each
		// unlock made through the info box.
		if (PlayerPrefs.GetInt("Unicycle4") == 1 &&
			PlayerPrefs.GetInt("Weight4") == 1 &&
			PlayerPrefs.GetInt("Engine3") == 1 &&
			PlayerPrefs.GetInt("Outfit4") == 1)
		{
			LapRecorder.ReportAchievement("quackachieve_unlock");
		}
	}

	public void SelectChallengeTrack()
	{
		// Stops any pending wait timeout, starts a time trial, shows the pack list and hides the
		// info box.
		CancelInvoke("StopWaitingForGameCenter");
		
		GI.mode = GameData.EGameMode.TimeTrial;
		GI.state = GameData.EGameState.Running;
		myTitle.renderer.enabled = true;
		GameTypes.SetActiveRecursively(false);
		packButtons = GetPackButtons();
		EnableInfoGUI(false);
		
		// ResetInputAxes clears input state for the frame, so the click that led here is not also
		// read by Update.
		Input.ResetInputAxes();
	}

	public void EnableInfoGUI(bool e)
	{
		// The dismiss button's renderer and collider are switched together, which decides whether
		// Update's text-box raycast can hit it.
		infoDismissButton.GetComponent<MeshRenderer>().enabled = e;
		infoDismissButton.GetComponent<MeshCollider>().enabled = e;

		infoBackdrop.GetComponent<MeshRenderer>().enabled = e;
		
		if (e == false)
		{
			// Hiding the box also clears both texts, so no earlier button label can steer a later
			// click.
			infoButtonTextBox.Text = infoTextBox.Text = string.Empty;
		}
	}
	
	/// <summary>
	/// Setting the currently selected, exclusive textures
	/// </summary>
	/// <param name="ItemSelected">Item selected.</param>
	private void SelectLatestItem(string ItemSelected)
	{
		// The item's name is saved as the current choice for its category. Names outside the four
		// families, such as "Pack1" or bill packs, change nothing.
		if (ItemSelected == "Unicycle1" || ItemSelected == "Unicycle2" || ItemSelected == "Unicycle3" || ItemSelected == "Unicycle4")
		{
			PlayerPrefs.SetString("CurrentUnicycle", ItemSelected);
		}
		else if (ItemSelected == "Engine1" || ItemSelected == "Engine2" || ItemSelected == "Engine3")
		{
			PlayerPrefs.SetString("CurrentEngine", ItemSelected);
		}
		else if (ItemSelected == "Weight1" || ItemSelected == "Weight2" || ItemSelected == "Weight3" || ItemSelected == "Weight4")
		{
			PlayerPrefs.SetString("CurrentWeight", ItemSelected);
		}
		else if (ItemSelected == "Outfit1" || ItemSelected == "Outfit2" || ItemSelected == "Outfit3" || ItemSelected == "Outfit4")
		{
			PlayerPrefs.SetString("CurrentOutfit", ItemSelected);
		}
	}
	
	public void StopWaitingForGameCenter()
	{
		// Cancels any pending invoke of this same method, then brings back the start buttons and
		// hides the box.
		CancelInvoke("StopWaitingForGameCenter");
		StartMenu.SetActiveRecursively(true);
		EnableInfoGUI(false);
	}

	/// <summary>
	/// Displays the race details text and sets a
	/// couple of vars to some activated values. The
	/// level will load in 1 second.
	/// </summary>
	public void LoadRequiredLevel(string levelName)
	{
		// The menus and the box's button are hidden, leaving only the race message on the backdrop
		// until the level loads.
		StartMenu.SetActiveRecursively(false);
		GameTypes.SetActiveRecursively(false);
		myTitle.renderer.enabled = false;
		
		infoDismissButton.GetComponent<MeshRenderer>().enabled = false;
		infoDismissButton.GetComponent<MeshCollider>().enabled = false;
		
		infoButtonTextBox.Text = string.Empty;
		
		// The name "Challenger" gets the shorter message without an opponent line.
		if (GI.multiplayerOpponentName != "Challenger")
		{
			infoTextBox.Text = string.Format("Race against\n{0}\nat\n{1}", GI.multiplayerOpponentName, GI.mapLevelsToFriendlyName[levelName]);
		}
		else
		{
			infoTextBox.Text = "Racing at:\n\n" + GI.mapLevelsToFriendlyName[levelName];
		}
		
		infoBackdrop.GetComponent<MeshRenderer>().enabled = true;
		delayedLoadLevelName = levelName;
		
		// The load happens one second later, through delayedLoadLevelName, so the message can be
		// read first.
		Invoke("DelayedLoadLevel", 1);
	}

	public void DontOwn(string levelName)
	{
		StartMenu.SetActiveRecursively(false);
		GameTypes.SetActiveRecursively(false);
		myTitle.renderer.enabled = false;
		infoTextBox.Text = string.Format("You must buy the\n{0} Pack\nto accept this challenge!\nVisit the garage", GI.mapLevelsToPacks[levelName]);
		infoButtonTextBox.Text = "I'll have a gander";
		GI.multiplayerLap = null;
		
		EnableInfoGUI(true);
		CancelInvoke("StopWaitingForGameCenter");
	}
	
	private void DelayedLoadLevel()
	{
		// Loads the level saved by LoadRequiredLevel.
		Application.LoadLevel(delayedLoadLevelName);
	}

	public void InformMatchStatus(GKTurnBasedMatch match)
	{
		// This method is sometimes called before anything is
		// really wanting to receive it, so this is a failsafe.
		if (infoDismissButton.GetComponent<MeshRenderer>().enabled == false)
		{
			return;
		}

		CancelInvoke("StopWaitingForGameCenter");
		// "Ok" is set first, so every outcome below, including a null match, can be dismissed
		// through StopWaitingForGameCenter.
		infoButtonTextBox.Text = "Ok";

		if (match == null)
		{
			infoTextBox.Text = "Failed to load selected match";
			return;
		}

		// A status not listed here keeps whatever message the box was already showing.
		switch (match.status)
		{
		case GKTurnBasedMatchStatus.Ended:
			infoTextBox.Text = "That match has ended";
			break;
		case GKTurnBasedMatchStatus.Matching:
			infoTextBox.Text = "That match is\nawaiting\nan opponent";
			break;
		case GKTurnBasedMatchStatus.Open:
			infoTextBox.Text = "It's your\nopponents turn\nin that match";
			break;
		case GKTurnBasedMatchStatus.Unknown:
			infoTextBox.Text = "That match is in an unexpected state";
			break;
		}
	}

	private void PositionInfoGUI()
	{
		// Only views listed in infoPositions move the box. Options and Help return here and keep
		// the previous layout.
		if (!infoPositions.ContainsKey(camposition))
		{
			return;
		}

		var infoTextBoxPosition = infoTextBox.transform.localPosition;
		// Index 0 is the message's local y and index 1 the button's. Example: Store puts them at
		// 0.11 and 0.1.
		infoTextBoxPosition.y = infoPositions[camposition][0];
		infoTextBox.transform.localPosition = infoTextBoxPosition;

		var buttonTextBoxPosition = infoButtonTextBox.transform.localPosition;
		buttonTextBoxPosition.y = infoPositions[camposition][1];
		infoButtonTextBox.transform.localPosition = buttonTextBoxPosition;

		// The backdrop is a child of the message object. Detaching it before the message is
		// rescaled keeps its world size unchanged, and reattaching afterwards keeps that size too.
		var p = infoBackdrop.transform.parent;
		infoBackdrop.transform.parent = null;

		if (camposition != "Home")
		{
			infoTextBox.transform.localScale = new Vector3(0.035f, 0.035f, 0.035f);
			infoTextBox.Width = 11f;
			infoDismissButton.transform.localScale = new Vector3(0.8f, 1f, 0.1f);
		}
		else
		{
			infoTextBox.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
			infoTextBox.Width = 9f;
			infoDismissButton.transform.localScale = new Vector3(0.9f, 1f, 0.1f);
		}

		// The parent is restored, and the local position below is then set in the rescaled
		// parent's space.
		infoBackdrop.transform.parent = p;

		if (camposition == "Home")
		{
			infoBackdrop.transform.localPosition = new Vector3(0f, -1.15f, 0.1f);
		}
		else
		{
			infoBackdrop.transform.localPosition = new Vector3(0f, -2.05f, 0.1f);
		}
	}

	private string GetButtonText(string buttonName, string current)
	{
		// Checks run in priority order: current, owned, prerequisite missing, cannot afford, else
		// unlockable. Example: Weight3 costs 750; with Weight2 not owned and 900 bills it returns
		// "Need Previous!", and with Weight2 owned and 600 bills it returns "Not Enough Bills".
		// ItemCost must already be set.
		if (current == buttonName)
		{
			return "Active";
		}

		if (PlayerPrefs.GetInt(buttonName) == 1)
		{
			return "Select";
		}

		if (RequiredItems.ContainsKey(buttonName) &&
		    PlayerPrefs.GetInt(RequiredItems[buttonName], 0) != 1)
		{
			return "Need Previous!";
		}

		if (ItemCost > PlayerPrefs.GetInt("BillAmount"))
		{
			return "Not Enough Bills";
		}

		return "Unlock";
	}

	public void ShowPurchaseFailed()
	{
		// Only the message changes; the button text and the dismiss button are left as they are.
		infoTextBox.Text = "Purchase Failed";
	}

}
