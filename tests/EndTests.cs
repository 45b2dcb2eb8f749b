/*
 * Covers the end of a level through its interface: pause, speed, wave and menu controls, the
 * in-game menu, the money, wave and life counters, and the win, promo and lose menus. Each test
 * builds a level with Level.Build, calls the controls or menu components directly, advances frames
 * through Host, and checks Time.timeScale, which objects are shown, prefs written through
 * PrefManager, the scores and achievements Host records from Social, and a save file under
 * persistentDataPath. Scene changes are checked with RunUntilScene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndTests : Game
{
	/// <summary>
	/// The save file the tests look for; its presence shows that a save was written.
	/// </summary>
	static string Cloud => Path.Combine(Application.persistentDataPath, "SavedGames", "save_data");
	/// <summary>
	/// Joins name and each arg with underscores, so Pref(x, 0, 1) reads the key x_0_1, the form
	/// spelled out for the float keys below.
	/// </summary>
	static int Pref(string name, params int[] args) => PlayerPrefs.GetInt(string.Concat(new[] { name }.Concat(args.Select(a => "_" + a))));
	/// <summary>
	/// The six control buttons, led by the menu button or, with menu false, the settings one.
	/// </summary>
	static Button[] Buttons(Level lv, bool menu = true) =>
		new[] { menu ? lv.menu : lv.settings, lv.stop, lv.play, lv.accelOn, lv.accelOff, lv.start }.Select(g => g.GetComponent<Button>()).ToArray();
	/// <summary>
	/// One frame is run so that the game's update sees the pressed key.
	/// </summary>
	static void Escape() { Host.KeyDown(KeyCode.Escape); Host.Frame(); }
	static Transform Tower(int type, int level, float x) =>
		level_factory.createTower(type, level, Quaternion.Euler(0, 0, 30), new Vector3(x, 100), 180, 20, 1.5f, 0, 100);

	/// <summary>
	/// Signs in so wins and losses report and save, and deletes any earlier save so file checks see
	/// only this test's write.
	/// </summary>
	static void SignIn()
	{
		Social.localUser.Authenticate(ok => { });
		if (File.Exists(Cloud)) File.Delete(Cloud);
	}

	[Fact]
	public void ControlsPauseSpeedUpStartTheWavesAndOpenTheMenu()
	{
		Level lv = Level.Build();
		lv.controls.pauseGame();
		Assert.Equal((0f, true, false), (Time.timeScale, lv.play.activeSelf, lv.stop.activeSelf));
		// Speeding up while paused leaves the time scale at 0 and accelOn shown, but the request
		// is kept: playGame then resumes at 2, and a second acselGame goes back to 1.
		lv.controls.acselGame();
		Assert.Equal((0f, true, false), (Time.timeScale, lv.accelOn.activeSelf, lv.accelOff.activeSelf));
		lv.controls.playGame();
		Assert.Equal((2f, false, true), (Time.timeScale, lv.play.activeSelf, lv.stop.activeSelf));
		lv.controls.acselGame();
		Assert.Equal((1f, false, true), (Time.timeScale, lv.accelOn.activeSelf, lv.accelOff.activeSelf));
		lv.controls.startLines();
		Host.Frames(70);
		Assert.Single(tank_controller.currentTanks);
		// The menu pauses and disables every control button, here with settings in place of menu.
		lv.controls.callMenu();
		Assert.True(lv.gameMenu.activeSelf && game_menu_interface.isGameMenuActive);
		Assert.Equal(0f, Time.timeScale);
		Assert.All(Buttons(lv, false), b => Assert.False(b.enabled));
	}

	[Fact]
	public void GameMenuResumesAtTheSpeedTheButtonsShowThenRestartsOrExits()
	{
		Level lv = Level.Build();
		game_menu_interface menu = lv.gameMenu.GetComponent<game_menu_interface>();
		// Opens the menu after before, resumes and returns the restored time scale; the calls
		// share state, so the second call speeds up from 1 to 2 and the third pauses.
		float Resume(System.Action before)
		{
			before();
			lv.controls.callMenu();
			Assert.Equal(0f, Time.timeScale);
			menu.resumeGame();
			Assert.False(lv.gameMenu.activeSelf || game_menu_interface.isGameMenuActive);
			Assert.All(Buttons(lv, false), b => Assert.True(b.enabled));
			return Time.timeScale;
		}
		Assert.Equal(1f, Resume(() => { }));
		Assert.Equal(2f, Resume(lv.controls.acselGame));
		Assert.Equal(0f, Resume(lv.controls.pauseGame));

		lv.controls.callMenu();
		// Restart restores speed 1 and leads to magazineSceneName; a fresh level's exitGame leads
		// to chooseSceneName.
		menu.restartGame();
		Assert.Equal(1f, Time.timeScale);
		RunUntilScene(SceneSwitcher.magazineSceneName);

		lv = Level.Build();
		lv.controls.callMenu();
		lv.gameMenu.GetComponent<game_menu_interface>().exitGame();
		RunUntilScene(SceneSwitcher.chooseSceneName);
	}

	[Fact]
	public void CountersShowTheStateCountSpendingAndEscapeOpensTheMenuUnlessTheGameEnded()
	{
		Level lv = Level.Build();
		Assert.Equal(("300", "20", 0), (lv.money.text, lv.life.text, interface_controller.spendMoney));
		interface_controller.setMoney(180);
		interface_controller.setMoney(250);
		// spendMoney counts only falls: (300 - 180) + (250 - 200) = 170; the rise to 250 adds
		// nothing.
		interface_controller.setMoney(200);
		interface_controller.setWave(2);
		interface_controller.life = 7;
		interface_controller.setLife();
		Assert.Equal(("200", "2/2", "7", 170), (lv.money.text, lv.wave.text, lv.life.text, interface_controller.spendMoney));
		// With the win or the lose menu shown, Escape does not open the game menu; with neither,
		// it opens it and pauses.
		lv.winMenu.SetActive(true);
		Escape();
		lv.winMenu.SetActive(false);
		lv.loseMenu.SetActive(true);
		Escape();
		Assert.False(lv.gameMenu.activeSelf);
		lv.loseMenu.SetActive(false);
		Escape();
		Assert.True(lv.gameMenu.activeSelf && game_menu_interface.isGameMenuActive);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void WinPaysScoresUnlocksKeepsTheTowersReportsAndSaves()
	{
		SignIn();
		// Money prefs are preset so the win's payout shows as differences: 50 + 396 = 446 and 1000
		// + 396 = 1396.
		PrefManager.SetPref(PrefManager.PlayerBonus, 2, 10);
		PrefManager.SetPref(PrefManager.RewardBonusMoney, 20);
		PrefManager.SetPref(PrefManager.MagazineMoney, 50);
		PrefManager.SetPref(PrefManager.TotalMoney, 1000);
		GameParametrs.DIFFICULT = 1;
		Level lv = Level.Build(0, 1);
		Tower(0, 0, -300);
		// The hidden tower is not saved: two towers are kept in creation order, the second being
		// type 1, level 2, at x 300, turned 30 degrees.
		Tower(2, 0, 0).gameObject.SetActive(false);
		Tower(1, 2, 300);
		interface_controller.setMoney(interface_controller.money - 120);
		interface_controller.life = 15;
		WinGameMenu win = lv.winMenu.GetComponent<WinGameMenu>();
		win.Win();
		Assert.True(lv.winMenu.activeSelf && WinGameMenu.IsShow);
		Assert.All(Buttons(lv), b => Assert.False(b.enabled));
		Assert.Equal(("396", "403200"), (win.moneyText.text, win.scoreText.text));
		Assert.Equal((446, 1396), (Pref(PrefManager.MagazineMoney), Pref(PrefManager.TotalMoney)));
		Assert.Equal((403200, 15, 1), (Pref(PrefManager.LevelStageScore, 0, 1), Pref(PrefManager.LevelStageLifes, 0, 1), Pref(PrefManager.LevelStageDiff, 0, 1)));
		Assert.Equal((0, 1), (Pref(PrefManager.UnlockLevel), Pref(PrefManager.UnlockStage)));
		Assert.Equal(2, Pref(PrefManager.TowerNumAfterStage, 0, 1));
		Assert.Equal((0, 1, 2), (Pref(PrefManager.TowerTypeAfterStage, 0, 1, 0), Pref(PrefManager.TowerTypeAfterStage, 0, 1, 1), Pref(PrefManager.TowerLevelAfterStage, 0, 1, 1)));
		Assert.Equal(300f, PlayerPrefs.GetFloat(PrefManager.TowerXAfterStage + "_0_1_1"), 2);
		Assert.Equal(30f, PlayerPrefs.GetFloat(PrefManager.TowerAngAfterStage + "_0_1_1"), 2);
		// Signed in, the win reports the stage score and three achievements, and the save file
		// holds the score as key, i and value separated by tabs.
		Assert.Equal(403200, Host.scores["YOUR_LEADERBOARD_ID_LEVEL_0_STAGE_1"]);
		Assert.True(new[] { "LEVEL_COMPLETE", "DIFFICULTY_1", "LEVEL_0_STAGE_1" }.All(a => Host.achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_" + a)));
		Assert.Contains("Level_Stage_Score__0_1\ti\t403200", File.ReadAllText(Cloud));
	}

	[Fact]
	public void ARepeatedWinPaysHalfKeepsTheBetterScoreLeavesTheProgressAndStaysOfflineSignedOut()
	{
		if (File.Exists(Cloud)) File.Delete(Cloud);
		PrefManager.SetPref(PrefManager.PlayerBonus, 2, 5);
		PrefManager.SetPref(PrefManager.RewardBonusMoney, 10);
		// With a score already stored for level 0 stage 0, this win pays 121.
		PrefManager.SetPref(PrefManager.LevelStageScore, 0, 0, 1);
		PrefManager.SetPref(PrefManager.UnlockLevel, 3);
		PrefManager.SetPref(PrefManager.UnlockStage, 2);
		Level lv = Level.Build();
		WinGameMenu win = lv.winMenu.GetComponent<WinGameMenu>();
		interface_controller.life = 7;
		win.Win();
		Assert.Equal((121, 121), (WinGameMenu.earnMoney, Pref(PrefManager.MagazineMoney)));
		Assert.Equal((916 * 7 * 40, 7, 0), (Pref(PrefManager.LevelStageScore, 0, 0), Pref(PrefManager.LevelStageLifes, 0, 0), Pref(PrefManager.LevelStageDiff, 0, 0)));
		GameParametrs.DIFFICULT = -1;
		interface_controller.life = 5;
		// The second win scores 916 * 5 * 50 = 229000, below the stored 916 * 7 * 40 = 256480, so
		// the stored score, lives and difficulty stay, though it is still shown.
		win.Win();
		Assert.Equal((916 * 7 * 40, 7, 0), (Pref(PrefManager.LevelStageScore, 0, 0), Pref(PrefManager.LevelStageLifes, 0, 0), Pref(PrefManager.LevelStageDiff, 0, 0)));
		Assert.Equal((916 * 5 * 50).ToString(), win.scoreText.text);
		// Unlock prefs already further on are not lowered, and the second win adds 115 to the
		// total.
		Assert.Equal((3, 2), (Pref(PrefManager.UnlockLevel), Pref(PrefManager.UnlockStage)));
		Assert.Equal(121 + 115, Pref(PrefManager.TotalMoney));
		// Without SignIn here, nothing is reported and no save file appears.
		Assert.Empty(Host.scores);
		Assert.Empty(Host.achievements);
		Assert.False(File.Exists(Cloud));
	}

	[Fact]
	public void PromoVideoPaysAQuarterOnlyOnlineAndBothWaysGoBackToTheMap()
	{
		Level lv = Level.Build();
		WinGameMenu win = lv.winMenu.GetComponent<WinGameMenu>();
		win.Win();
		StartAPPAdShow.LoadVideoAd();
		LoadGame.isInternetConnect = false;
		// Offline, PromoBonus pays nothing; online it adds 150, a quarter of the 600 shop money,
		// and counts one watched ad.
		win.PromoBonus();
		Assert.Equal(600, Pref(PrefManager.MagazineMoney));
		LoadGame.isInternetConnect = true;
		win.PromoBonus();
		LoadGame.isInternetConnect = false;
		Assert.Equal((750, 1), (Pref(PrefManager.MagazineMoney), Pref(PrefManager.NumWatchAD)));
		RunUntilScene(SceneSwitcher.chooseSceneName);
	}

	[Fact]
	public void LosePausesLocksTheButtonsSavesToTheCloudAndRestartsInTheShop()
	{
		SignIn();
		Level lv = Level.Build();
		// Showing the lose menu pauses, disables the controls and, signed in, writes the save
		// file; Restart restores speed 1.
		lv.loseMenu.SetActive(true);
		Assert.Equal(0f, Time.timeScale);
		Assert.All(Buttons(lv), b => Assert.False(b.enabled));
		Assert.True(File.Exists(Cloud));
		lv.loseMenu.GetComponent<LoseGameMenu>().Restart();
		Assert.Equal(1f, Time.timeScale);
		RunUntilScene(SceneSwitcher.magazineSceneName);
	}
}
