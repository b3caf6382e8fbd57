/*
 * Shows a pause menu of tappable 3D text buttons, built when the component is enabled and
 * destroyed when it is disabled. BuildMenu picks the buttons from the game mode and multiplayer
 * state, and in single-player Time Trials it adds social login or post buttons. Update rebuilds
 * the menu whenever the login state changes, raycasts finished touches against the button layer
 * and dispatches each hit by the button's name. The static posted and tweeted flags persist across
 * rebuilds; Start resets both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;

public class PauseMenu : MonoBehaviour
{
	public GameObject pfTextBox;

	List<GameObject> menuButtons;
	Cyclist cyclistScript;
	LevelManager levelManager;
	bool wasFacebookSessionValid;
	public static bool facebookScorePosted = false;
	public static bool scoreTweeted;
	bool wasTwitterLoggedIn;
	Vector3 vTopButtonPos = new Vector3(0f, 0.125f, 0.5f);

	public Color redBackground = new Color(133/255f, 7/255f, 8/255f);
	public Color blueBackground = new Color(35/255f, 30/255f, 159/255f);

	public AudioClip click;
	public AudioClip cashSound;

	Renderer AccelerateButton;

	/// <summary>
	/// Raycast mask selecting only layer 11, so taps hit nothing but colliders on that layer.
	/// </summary>
	int layerTextBoxes = 1 << 11;

	GameData GI	// global data for all levels, to access standard data derived from Scene Name (level name).
	{
		get { return GameData.Instance; }	// and "singleton" ensures this is always initialised.
	}

	void Start()
	{
		cyclistScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Cyclist>();
		levelManager = GameObject.Find("/LocalScripts").GetComponent<LevelManager>();

		AccelerateButton = GameObject.Find(Camera.main.name + "/AccelerateButton").GetComponent<Renderer>();

		facebookScorePosted = false;
		scoreTweeted = false;
	}

	void OnEnable()
	{
		BuildMenu();
	}

	void OnDisable()
	{
		DestroyMenu();
	}

	void DestroyMenu()
	{
		if (menuButtons != null)
		{
			foreach (var b in menuButtons)
				Destroy(b);
			menuButtons = null;
		}
	}

	void BuildMenu()
	{
		// Existing buttons are destroyed first, so repeated rebuilds from Update never stack
		// duplicate buttons.
		DestroyMenu();
		menuButtons = new List<GameObject>(8);

		MakeNextButton("Resume", blueBackground);

		if (GI.multiplayerLap == null)
		{
			if(GI.mode != GameData.EGameMode.Cup)
				MakeNextButton("Restart", redBackground);
			MakeNextButton("Main Menu", redBackground);
		}
		else
		{
			MakeNextButton("I give up!", redBackground);
		}

		if (GI.mode == GameData.EGameMode.TimeTrial && GI.multiplayerLap == null)	// Show social buttons only in Time Trials and non multiplayer
		{
			if (!FacebookAndroid.isSessionValid())
				MakeNextButton("Facebook Login", redBackground);
			else if(facebookScorePosted)
				MakeNextButton("5 Bills Earned!", redBackground);
			else
				MakeNextButton("Post score to FB", redBackground);

			if (!TwitterAndroid.isLoggedIn())
				MakeNextButton("Twitter Login", redBackground);
			else if(scoreTweeted)
				MakeNextButton("5 Bills Earned!", redBackground);
			else
				MakeNextButton("Tweet fastest lap", redBackground);
		}
	}

	private void MakeNextButton(string txt, Color bgColour)
	{
		GameObject obj = Instantiate(pfTextBox) as GameObject;
		obj.transform.parent = transform;
		// The first button sits at vTopButtonPos, and each later one sits 0.06 below the previous
		// one. For example, the third button is at y = 0.125 - 0.12 = 0.005.
		obj.transform.localPosition = menuButtons.Count < 1 ? vTopButtonPos : menuButtons[menuButtons.Count - 1].transform.localPosition - new Vector3(0f, 0.06f, 0f);
		obj.transform.rotation = transform.rotation;
		obj.GetComponentInChildren<ButtonBackground>().bgColour = bgColour;
		obj.GetComponent<CCText>().Text = txt;
		// The switch in Update matches on this name, so button labels and case strings must stay
		// identical. Labels with no matching case, such as the earned message, do nothing when
		// tapped.
		obj.name = string.Format("Button({0})", txt);
		menuButtons.Add(obj);
	}

	void Update()
	{
		// Login state is polled every frame; a change flips the cached flag and rebuilds the menu
		// so the social buttons stay current.
		if (FacebookAndroid.isSessionValid() != wasFacebookSessionValid)
		{
			wasFacebookSessionValid = !wasFacebookSessionValid;
			BuildMenu();
		}
		if (TwitterAndroid.isLoggedIn() != wasTwitterLoggedIn)
		{
			wasTwitterLoggedIn = !wasTwitterLoggedIn;
			BuildMenu();
		}

		if (Input.touchCount < 1)
			return;

		List<Vector2> aTouches = new List<Vector2>();

		foreach (Touch t in Input.touches)
		{
			// Only touches that end this frame count as taps.
			if (t.phase == TouchPhase.Ended)
				aTouches.Add(t.position);
		}

		if (aTouches.Count < 1) return;

		foreach (Vector3 touch in aTouches)
		{
			RaycastHit hit;
			if (Physics.Raycast(camera.ScreenPointToRay(touch), out hit, Mathf.Infinity, layerTextBoxes))
			{
				levelManager.audio.PlayOneShot(click);
				// The hit collider belongs to a child of the button object, so the parent's name
				// identifies which button was tapped.
				switch (hit.collider.transform.parent.name)
				{
					case "Button(Resume)":
						Time.timeScale = 1f;
						levelManager.EnableGUIPlanes(true);
						cyclistScript.EnableSound(true);
						levelManager.EnableOpponentsSound(true);
						// Disabling this component triggers OnDisable, which destroys the buttons.
						this.enabled = false;
						AccelerateButton.enabled = true;
						break;
					case "Button(Restart)":
						DestroyMenu();
						Application.LoadLevel(Application.loadedLevel);
						break;
					case "Button(Main Menu)":
						Time.timeScale = 1f;
						GI.mode = GameData.EGameMode.NoSelection;
						DestroyMenu();
						Application.LoadLevel("Menu");
						break;
					case "Button(Facebook Login)":
						FacebookAndroid.loginWithReadPermissions(new[] { "user_games_activity" });
						break;
					case "Button(Post score to FB)":
						byte[] pngData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/Quacky.png");
						Facebook.instance.postImage(pngData, "Checkout my fastest lap at " + GI.FriendlyName + " https://itunes.apple.com/us/app/quacky-races/idYOUR_APP_ID?ls=1&mt=8", completionHandler);
						// The flag is set and the menu rebuilt immediately, before the post
						// completes; the reward is paid only in completionHandler.
						facebookScorePosted = true;
						BuildMenu();
						break;
					case "Button(Twitter Login)":
						TwitterAndroid.showLoginDialog();
						break;
					case "Button(Tweet fastest lap)":
						byte[] data = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/Quacky.png");
						TwitterAndroid.postUpdateWithImage("Checkout my fastest lap at " + GI.FriendlyName + " #QuackyRaces https://itunes.apple.com/us/app/quacky-races/idYOUR_APP_ID?ls=1&mt=8", data);
						// This branch only sets the flag and rebuilds the menu; it adds no bills
						// itself.
						scoreTweeted = true;
						BuildMenu();
						break;
				}
			}
		}
	}
	/// <summary>
	/// Callback for the image post. On error it logs the error and awards nothing. On success it
	/// logs the result, adds 5 to the stored BillAmount (treated as 0 if unset) and plays the cash
	/// sound.
	/// </summary>
	void completionHandler(string error, object result)
	{
		if (error != null)
		{
			Debug.LogError(error);
			return;
		}
		Prime31.Utils.logObject(result);
		
		PlayerPrefs.SetInt("BillAmount", PlayerPrefs.GetInt("BillAmount") + 5);
		levelManager.audio.PlayOneShot(cashSound);
	}
}
