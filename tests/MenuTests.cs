/*
 * Checks the menu-scene controllers: the main menu, settings, in-game menu, cloud save panel and
 * back-key handler. Menu builds a controller as a child of a canvas Animator, and the tests read
 * panels through that Animator's bool flags such as ShowSettings and ShowCloud. Each test sets the
 * statics and prefs it needs and adds the controllers. It then runs a frame so they start, calls
 * their button methods and checks prefs, colours, scores and scene changes.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
	/// <summary>
	/// Off colour for sound buttons: AssertSound and AssertEffects expect white when on and this
	/// when off.
	/// </summary>
	static readonly Color Chosen = new Color(1, 0, 0);
	static void SignIn() => Social.localUser.Authenticate(ok => { });
	/// <summary>
	/// Escape is sent as a key release followed by a frame in which the controllers read it.
	/// </summary>
	static void Escape() { Host.KeyUp(KeyCode.Escape); Host.Frame(); }

	// A menu on a canvas whose Animator shows the panels, with a fade beside it.
	static T Menu<T>(out Animator canvas) where T : Component
	{
		canvas = Add<Animator>("Canvas");
		return Add<T>("Menu", canvas.gameObject);
	}

	static main_menu_controller MainMenu(out Animator canvas)
	{
		main_menu_controller menu = Menu<main_menu_controller>(out canvas);
		// The fade sits on its own object with an Animator; continueGame changes scene through it.
		menu.fade = Add<Animator>("Fade").gameObject.AddComponent<FadeController>();
		return menu;
	}

	[Fact]
	public void MainMenuReportsMoneyLoadsAdOpensPanelsAndContinues()
	{
		// Signed in with an ad already loaded, the first frame creates TotalMoney, reports 0 to
		// its board and leaves the ad loaded.
		SignIn();
		StartTests.AdLoaded();
		main_menu_controller menu = MainMenu(out Animator canvas);
		Host.Frame();
		Assert.True(PlayerPrefs.HasKey(PrefManager.TotalMoney));
		Assert.Equal(0, Host.scores["YOUR_LEADERBOARD_ID_TOTAL_MONEY"]);
		Assert.True(StartTests.AdLoaded());
		menu.callSettingsMenu();
		menu.callCloudMenu();
		menu.callAuthorsMenu();
		// Each of the three panel calls sets its own canvas flag.
		Assert.True(canvas.GetBool("ShowSettings") && canvas.GetBool("ShowCloud") && canvas.GetBool("ShowAuthors"));
		menu.continueGame();
		RunUntilScene(SceneSwitcher.chooseSceneName);
	}

	[Fact]
	public void MainMenuKeepsMoneyAndGuardsFadeSignInAndConnection()
	{
		PlayerPrefs.SetInt(PrefManager.TotalMoney, 120);
		LoadGame.isInternetConnect = false;
		main_menu_controller menu = MainMenu(out _);
		Host.Frame();
		// Existing money is left as it was and, signed out, nothing is reported.
		Assert.Equal(120, PlayerPrefs.GetInt(PrefManager.TotalMoney));
		Assert.Empty(Host.scores);
		// With isClose false, continueGame loads nothing within 120 frames.
		FadeController.isClose = false;
		menu.continueGame();
		Host.Frames(120);
		Assert.Equal("", Scene);
		// Signed out, the leaderboard call leaves the board set here; signed in, it records an
		// empty id.
		PlayGamesPlatform.Instance.ShowLeaderboardUI("none");
		menu.ShowLeaderboardUI();
		Assert.Equal("none", PlayGamesPlatform.Instance.ShownLeaderboard);
		// Other games opens a store page only while isInternetConnect is true, and the flag is set
		// back to false afterwards.
		menu.OtherGames();
		Assert.Null(Host.openedUrl);
		SignIn();
		menu.ShowLeaderboardUI();
		Assert.Equal("", PlayGamesPlatform.Instance.ShownLeaderboard);
		LoadGame.isInternetConnect = true;
		menu.OtherGames();
		LoadGame.isInternetConnect = false;
		Assert.StartsWith("https://play.google.com/", Host.openedUrl);
	}

	/// <summary>
	/// Checks the four places music state shows: the static flag, the pref as 1 or 0, the track's
	/// enabled state and the button colour.
	/// </summary>
	static void AssertSound(bool on, Image image, AudioSource track)
	{
		Assert.Equal(on, GameParametrs.ISSOUND);
		Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt(PrefManager.SoundMusic));
		Assert.Equal(on, track.enabled);
		Assert.Equal(on ? Color.white : Chosen, image.color);
	}

	static void AssertEffects(bool on, Image image)
	{
		Assert.Equal(on, GameParametrs.ISEFFECT);
		Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt(PrefManager.SoundEffect));
		Assert.Equal(on ? Color.white : Chosen, image.color);
	}

	[Fact]
	public void SettingsSwitchMusicAndEffectsAndGoBack()
	{
		AudioSource track = Add<AudioSource>("Sound Track");
		// The track starts off, and the settings menu's first frame turns it on with sound
		// enabled.
		track.enabled = false;
		settings_menu_controller menu = Menu<settings_menu_controller>(out Animator canvas);
		menu.sound = Add<Image>("Music", menu.gameObject);
		menu.effect = Add<Image>("Effects", menu.gameObject);
		menu.chooseColor = Chosen;
		menu.canvas = canvas;
		Host.Frame();
		Assert.True(track.enabled);
		menu.muteMusic();
		AssertSound(false, menu.sound, track);
		menu.muteMusic();
		AssertSound(true, menu.sound, track);
		menu.muteEffect();
		AssertEffects(false, menu.effect);
		menu.muteEffect();
		AssertEffects(true, menu.effect);
		canvas.SetBool("ShowSettings", true);
		Escape();
		Assert.False(canvas.GetBool("ShowSettings"));
		canvas.SetBool("ShowSettings", true);
		menu.backToMainMenu();
		Assert.False(canvas.GetBool("ShowSettings"));
	}

	[Fact]
	public void GameMenuShowsSoundOffAndSwitchesItBack()
	{
		// Sound and effects start off, so the game menu paints both buttons in the chosen colour
		// when it wakes; each mute call flips the state.
		GameParametrs.ISSOUND = GameParametrs.ISEFFECT = false;
		AudioSource track = Add<AudioSource>("Sound Track");
		track.enabled = false;
		GameObject go = new GameObject("Game Menu");
		go.SetActive(false);
		game_menu_interface menu = go.AddComponent<game_menu_interface>();
		// One button fills all six fields.
		menu.pause = menu.play = menu.acsOn = menu.acsOff = menu.settings = menu.start = Add<Button>("Button");
		menu.sound = Add<Image>("Music", go);
		menu.effect = Add<Image>("Effects", go);
		menu.chooseColor = Chosen;
		go.SetActive(true);
		game_menu_interface.isGameMenuActive = false;
		Assert.Equal(Chosen, menu.sound.color);
		Assert.Equal(Chosen, menu.effect.color);
		menu.muteMusic();
		AssertSound(true, menu.sound, track);
		menu.muteEffect();
		AssertEffects(true, menu.effect);
		menu.muteMusic();
		AssertSound(false, menu.sound, track);
	}

	static cloud_menu_controller Cloud(out Animator canvas)
	{
		cloud_menu_controller cloud = Menu<cloud_menu_controller>(out canvas);
		cloud.canvas = canvas;
		// The wait panel starts hidden; Save and Load show it.
		cloud.wait = Add<Animator>("Wait", canvas.gameObject);
		cloud.wait.gameObject.SetActive(false);
		canvas.SetBool("ShowCloud", true);
		Host.Frame();
		return cloud;
	}

	[Fact]
	public void CloudSavesAndLoadsPrefsBehindTheWaitPanel()
	{
		SignIn();
		cloud_menu_controller cloud = Cloud(out Animator canvas);
		// A random amount ensures the value checked after loading comes from the save and not from
		// a fixed number.
		int money = new System.Random().Next(1000, 100000);
		PrefManager.SetPref(PrefManager.MagazineMoney, money);
		cloud.Save();
		// Saving shows the wait panel, and Escape does not close the cloud panel while it waits.
		Assert.True(cloud.wait.gameObject.activeSelf && cloud.wait.GetBool("Show"));
		Escape();
		Assert.True(canvas.GetBool("ShowCloud"));
		// After 100 frames the panel's Show flag drops, and 35 frames later its object is hidden.
		Host.Frames(100);
		Assert.False(cloud.wait.GetBool("Show"));
		Assert.True(cloud.wait.gameObject.activeSelf);
		Host.Frames(35);
		Assert.False(cloud.wait.gameObject.activeSelf);
		// The money is overwritten locally, and Load restores the saved amount within 135 frames.
		PrefManager.SetPref(PrefManager.MagazineMoney, 5);
		cloud.Load();
		Host.Frames(135);
		Assert.Equal(money, PlayerPrefs.GetInt(PrefManager.MagazineMoney));
		Assert.False(cloud.wait.gameObject.activeSelf);
		Escape();
		Assert.False(canvas.GetBool("ShowCloud"));
	}

	[Fact]
	public void CloudDoesNothingWhenNotSignedIn()
	{
		// Signed out, Save and Load never show the wait panel and leave prefs alone.
		cloud_menu_controller cloud = Cloud(out _);
		PrefManager.SetPref(PrefManager.MagazineMoney, 7);
		cloud.Save();
		cloud.Load();
		Host.Frames(135);
		Assert.False(cloud.wait.gameObject.activeSelf);
		Assert.Equal(7, PlayerPrefs.GetInt(PrefManager.MagazineMoney));
	}

	static StartAppBackPlugin Back(out Animator canvas)
	{
		StartAppBackPlugin back = Menu<StartAppBackPlugin>(out canvas);
		back.canvas = canvas;
		// The reward panel is hidden at start; while shown, it also blocks quitting.
		back.rewardPanel = new GameObject("Reward");
		back.rewardPanel.SetActive(false);
		Host.Frame();
		return back;
	}

	[Fact]
	public void BackKeyAndExitButtonQuit()
	{
		// With no panel open, Escape and the exit button each quit.
		StartAppBackPlugin back = Back(out _);
		Escape();
		Assert.True(Host.quit);
		Host.quit = false;
		back.ExitApp();
		Assert.True(Host.quit);
	}

	[Fact]
	public void NoQuitWhileAPanelIsOpen()
	{
		StartAppBackPlugin back = Back(out Animator canvas);
		// Each panel flag blocks both Escape and ExitApp; quit is checked once at the end, because
		// any quit would have left it set.
		foreach (string panel in new[] { "ShowSettings", "ShowAuthors", "ShowCloud" })
		{
			canvas.SetBool(panel, true);
			Escape();
			back.ExitApp();
			canvas.SetBool(panel, false);
		}
		back.rewardPanel.SetActive(true);
		Escape();
		Assert.False(Host.quit);
	}
}
