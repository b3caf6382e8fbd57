/*
 * Drives the main menu through the Game helper: each test taps labels, waits and shows the screen,
 * then checks the printed "tap:" and "text:" lines, PlayerPrefs values, and the state the engine
 * stubs keep. Private flags such as an Animation's playing are read by reflection, because the
 * stubs keep them hidden. A new Game starts from fresh global data, so tests that need a clean
 * store or save make another one partway through. Static Menu calls stand in for the challenge
 * callbacks, so their screens can be checked without a match.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// This is looked up on every access rather than cached, so it follows whichever camera is
	/// tagged MainCamera at the moment of the call.
	/// </summary>
	static Menu Menu
	{
		get { return Camera.main.GetComponent<Menu>(); }
	}

	[Fact]
	public void MainMenuOpensEachScreenAndBackStepsBackOneLevel()
	{
		Game game = new Game();
		Assert.Contains("tap: Cup, Quickrace, Timetrial, TypeBack", game.Play("tap Start", "show"));
		Assert.Contains("tap: Start, Store, Leaders, Options", game.Play("tap TypeBack", "show"));

		Assert.Contains("tap: Bills, Addons, Tuning, Back", game.Play("tap Store", "wait 3", "show"));
		// Entering the store starts the garage door animation and runs the goose's menu animation
		// at speed 1. Backing out to the main menu sets that speed to -1, so the animation plays
		// in reverse.
		Assert.True(Game.Private<bool>(Menu.garagedoor, "playing"));
		Assert.Equal(1, Menu.goosegarage["pfCyclist_Menu"].speed);
		Assert.Contains("tap: Engines, Outfit, Unicycles, Weight, Back", game.Play("tap Tuning", "wait 3", "show"));
		Assert.Contains("tap: Engine1, Engine2, Engine3, Back", game.Play("tap Engines", "wait 3", "show"));
		Assert.Contains("tap: Engines, Outfit, Unicycles, Weight, Back", game.Play("tap Back", "wait 3", "show"));
		Assert.Contains("tap: Bills, Addons, Tuning, Back", game.Play("tap Back", "wait 3", "show"));
		Assert.Contains("tap: Start, Store, Leaders, Options", game.Play("tap Back", "wait 3", "show"));
		Assert.Equal(-1, Menu.goosegarage["pfCyclist_Menu"].speed);

		Assert.Contains("tap: Sound, SoundTrack, Low, Med, High, Credits, Control, Help, Back", game.Play("tap Options", "wait 3", "show"));
		// The newline after Back means Back is the only button on the Help screen.
		Assert.Contains("tap: Back\n", game.Play("tap Help", "wait 3", "show"));
		Assert.Contains("tap: Sound,", game.Play("tap Back", "wait 3", "show"));
		Assert.Contains("tap: Start,", game.Play("tap Back", "wait 3", "show"));

		// The Social stub prints "leaderboard" to the console, so only Console, not Play, can see
		// it.
		Assert.Contains("leaderboard", game.Console("tap Leaders"));
		Assert.False(game.host.Do("key Escape"));
	}

	[Fact]
	public void OptionsSaveSoundAndSensitivityAndToggleTheirTexts()
	{
		Game game = new Game();
		// Each toggle starts from its default, so one tap each saves sound and soundtrack as 1.
		// Here sound = 1 means muted: all three audio sources mute and the button shows the off
		// material, and tapping Sound again saves 0 and unmutes them.
		game.Play("tap Options", "wait 3", "tap Sound", "tap SoundTrack", "tap Low");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.True(Menu.audio.mute && Menu.Goose.audio.mute && Menu.InAPP.audio.mute);
		Assert.Same(Menu.soundoff, Menu.soundbutton.renderer.sharedMaterial);
		Assert.Equal(1, PlayerPrefs.GetInt("soundtrack"));
		Assert.Equal("Low", PlayerPrefs.GetString("Sensitivity"));
		// Reading through material gives the renderer its own copy on first use, so this checks
		// the texture the menu set on that renderer.
		Assert.Same(Menu.LowSensitivityButtonOn, Menu.LowSensitivityButton.renderer.material.mainTexture);
		Assert.Same(Menu.MedSensitivityButtonOff, Menu.MedSensitivityButton.renderer.material.mainTexture);
		game.Play("tap Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.False(Menu.audio.mute || Menu.Goose.audio.mute || Menu.InAPP.audio.mute);

		Assert.Contains("text: Designed & Developed by", game.Play("tap Credits", "show"));
		Assert.Contains("https://www.twitter.com/alexmordendev", game.Console("tap TwitterZenravex"));
		string control = game.Play("tap Control", "show");
		Assert.DoesNotContain("Designed", control);
		Assert.DoesNotContain("Twitter", control);
		Assert.Contains("text: Hold the right of the screen to accelerate.", control);
		Assert.True(Menu.Control3DText.renderer.enabled);
		// A second tap on Control hides the instructions again and turns off the 3D text's
		// renderer.
		Assert.DoesNotContain("accelerate", game.Play("tap Control", "show"));
		Assert.False(Menu.Control3DText.renderer.enabled);

		// The race's music follows the saved SoundTrack setting.
		Application.LoadLevel("Duck");
		game.Play("wait 0.1");
		Assert.False(Game.Private<bool>(Game.Find("/LocalScripts").audio, "playing"));
	}

	[Fact]
	public void GarageSellsUpgradesInOrderForBills()
	{
		Game game = new Game();
		// The bills are set before the store opens, so the store shows 1000 on entry.
		PlayerPrefs.SetInt("BillAmount", 1000);
		Assert.Contains("text: 1000", game.Play("tap Store", "wait 3", "show"));
		game.Play("tap Tuning", "wait 3", "tap Unicycles");
		// Unicycle3 is locked until Unicycle2 is owned. Once Unicycle2 is bought, the same tap
		// instead reports that the 500 bills left are not enough.
		Assert.Contains("text: Need Previous!", game.Play("tap Unicycle3", "show"));
		string preview = game.Play("tap Unicycle2", "show");
		Assert.Contains("Cost: 500 Bills", preview);
		Assert.Contains("text: Unlock", preview);
		Assert.True(Menu.Unicycle2.active && !Menu.Unicycle1.active);

		game.Play("tap GoButton");
		// 1000 - 500 for Unicycle2 leaves 500, and buying also makes Unicycle2 the current
		// unicycle.
		Assert.Equal(500, PlayerPrefs.GetInt("BillAmount"));
		Assert.Equal("Unicycle2", PlayerPrefs.GetString("CurrentUnicycle"));
		Assert.Contains("text: Active", game.Play("tap Unicycle2", "show"));
		Assert.Contains("text: Select", game.Play("tap Unicycle1", "show"));
		Assert.Contains("text: Not Enough Bills", game.Play("tap Unicycle3", "show"));

		game.Play("tap Back", "tap Back", "wait 3", "tap Addons");
		Assert.Contains("text: Buy Boosts", game.Play("tap Pack1", "show"));
		game.Play("tap GoButton");
		Assert.Equal(20, PlayerPrefs.GetInt("Pack1"));
		// Pack1 costs the other 250 bills (500 - 250 = 250) and adds 20 boosts.
		Assert.Equal(250, PlayerPrefs.GetInt("BillAmount"));
	}

	[Fact]
	public void StoreFailsUnpaidAndGrantsPaidPurchases()
	{
		Game game = new Game();
		game.Play("tap Store", "wait 3", "tap Addons", "tap LevelPack1");
		// The unpaid store stub fails the purchase. The short wait lets the result arrive before
		// the screen is shown.
		Assert.Contains("text: Purchase Failed", game.Play("tap GoButton", "wait 0.1", "show"));
		Assert.Equal(0, PlayerPrefs.GetInt("LevelPack1"));

		GoogleIAB.paid = true;
		// With paid set, both purchases go through: the level pack, and the 500-bill pack, which
		// takes BillAmount from 0 to 500.
		game.Play("tap LevelPack1", "tap GoButton", "wait 0.1", "tap Back", "tap Bills", "tap 500", "tap GoButton", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("LevelPack1"));
		Assert.Equal(500, PlayerPrefs.GetInt("BillAmount"));

		// After a reinstall the store still knows the pack, and Recover restores it.
		Game again = new Game(paid: true);
		again.Play("tap Store", "wait 3", "tap Addons", "tap Recover");
		Assert.Equal(1, PlayerPrefs.GetInt("LevelPack1"));
		// Only the pack that was bought comes back; LevelPack2 stays 0.
		Assert.Equal(0, PlayerPrefs.GetInt("LevelPack2"));
	}

	[Fact]
	public void RaceSelectionOffersOwnedPacksAndLoadsTheTrackInItsMode()
	{
		Game game = new Game();
		// Without LevelPack1 only Beach is offered and the Road entry shows the greyed texture.
		// Setting LevelPack1 to 1 in the second game adds Road to the list.
		Assert.Contains("tap: Beach, Back\n", game.Play("tap Start", "tap Quickrace", "show"));
		Assert.Same(Menu.imgRoadsGreyed, Game.Find("Road").renderer.material.mainTexture);
		Assert.Contains("tap: Duck, LightHouse, Valley, Back", game.Play("tap Beach", "show"));
		Assert.Contains("tap: Beach, Back\n", game.Play("tap Back", "show"));
		Assert.Contains("tap: Cup, Quickrace, Timetrial, TypeBack", game.Play("tap Back", "show"));
		game.Play("tap Timetrial", "tap Beach", "tap Valley", "wait 0.1");
		Assert.Equal("Valley", Application.loadedLevelName);
		// The track loads in the mode picked on the way in: Timetrial gives TimeTrial here, and
		// Cup gives Cup below.
		Assert.Equal(GameData.EGameMode.TimeTrial, GameData.Instance.mode);

		Game cup = new Game();
		PlayerPrefs.SetInt("LevelPack1", 1);
		Assert.Contains("tap: Beach, Road, Back", cup.Play("tap Start", "tap Cup", "show"));
		cup.Play("tap Road", "wait 0.1");
		Assert.Equal("Road", Application.loadedLevelName);
		Assert.Equal(GameData.EGameMode.Cup, GameData.Instance.mode);
	}

	[Fact]
	public void ChallengeCallsShowTheirInfoAndLeadOn()
	{
		Game game = new Game();
		Menu.SelectChallengeTrack();
		Assert.Contains("Beach, Back", game.Show());
		Assert.Equal(GameData.EGameMode.TimeTrial, GameData.Instance.mode);

		game = new Game();
		Menu.DontOwn("Road2");
		string dontOwn = game.Show();
		// The track name passed to DontOwn decides the message; for "Road2" it names the Road
		// Pack. For "Castle", GoButton leads to the store instead of back to the main menu.
		Assert.Contains("text: You must buy the | Road Pack | to accept this challenge! | Visit the garage", dontOwn);
		Assert.Contains("text: I'll have a gander", dontOwn);
		Menu.InformMatchStatus(new GKTurnBasedMatch { status = GKTurnBasedMatchStatus.Ended });
		Assert.Contains("text: That match has ended", game.Show());
		Assert.Contains("tap: Start, Store, Leaders, Options", game.Play("tap GoButton", "show"));

		Menu.DontOwn("Castle");
		Assert.Contains("tap: Bills, Addons, Tuning, Back", game.Play("tap GoButton", "wait 3", "show"));

		game = new Game();
		GameData.Instance.multiplayerOpponentName = "Mallard";
		Menu.LoadRequiredLevel("Road");
		Assert.Contains("text: Race against | Mallard | at | Brands Hatched", game.Show());
		// The race info stays up for about a second before the track loads, so the wait is 1.1.
		game.Play("wait 1.1");
		Assert.Equal("Road", Application.loadedLevelName);
	}

	[Fact]
	public void FlythroughCameraGlidesAlongThePlacedPathAndFadesAtItsEnds()
	{
		Game game = new Game();
		Transform fly = Game.Find("/FlyCamera").transform;
		Material fade = fly.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		Assert.True(fade.color.a > 0.9f);
		// The fade starts nearly opaque (alpha above 0.9). At 2.27 s the camera is within 0.5 of
		// (120, 15, 110) and fully clear (alpha 0). About 7 s later it has faded back above 0.5,
		// near the end of the path.
		game.Play("wait 2.27");
		Assert.True((fly.position - new Vector3(120, 15, 110)).magnitude < 0.5f);
		Assert.Equal(0, fade.color.a);
		game.Play("wait 6.7");
		Assert.True(fade.color.a > 0.5f);
		game.Play("wait 0.3");
		Assert.True((fly.position - new Vector3(167.83f, 28.4f, 97.25f)).magnitude < 2f);
		Assert.True(fade.color.a > 0.5f);
	}
}
