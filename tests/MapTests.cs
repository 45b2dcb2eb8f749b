/*
 * Drives the level-map scene through its controllers and checks what the player sees. Build
 * assembles the scene from bare GameObjects, wiring each level button to its stage buttons, the
 * stage menu, the rate panel, the difficulty menu and the unreal-unlock popup. It then runs one
 * frame so the scene reads the saved prefs. Tests write progress and records with Progress and
 * Record before calling Build, then drive the scene with OnMouseDown messages, TapAt and key
 * presses. Several tests call Build again to see how a second visit reads what the first one
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : Game
{
	/// <summary>
	/// Stages per level for the six levels built: levels 0 and 1 have two, the rest three. With
	/// these counts, (1, 1) is the last stage of level 1, so the tests expect (2, 0) to be the
	/// stage opened after it.
	/// </summary>
	static readonly int[] StageCounts = { 2, 2, 3, 3, 3, 3 };
	/// <summary>
	/// Colour handed to the difficulty menu for the selected button; the tests expect it on the
	/// chosen button and white on the others.
	/// </summary>
	static readonly Color Chosen = new Color(1, 0.8f, 0, 1);
	ChooseLevelMainButton[] levels;
	choose_level_menu menu;
	PanelRateController rate;
	DifficultMenu diff;
	GameObject popup;
	Camera cam;
	Text title, record;

	/// <summary>
	/// Panels such as the rate panel and the unreal popup are created inactive through this, so the
	/// tests can see whether the scene code turns them on.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	// The level-map scene as it holds its objects; a fresh player each time, signed in when asked.
	void Build(bool signIn = false)
	{
		// Resets the host and the statics for the rate flag and the chosen level and stage, so
		// nothing carries over from an earlier Build. Prefs written before the call stay in place,
		// which is how Progress and Record reach the scene.
		Host.Reset();
		PanelRateController.RATEOPEN = false;
		PreLoadSceneController.idLevel = PreLoadSceneController.idStage = 0;
		// Passing null resets the leaderboard last shown, so the leaderboard test starts from no
		// board.
		PlayGamesPlatform.Instance.ShowLeaderboardUI(null);
		// Sign-in is needed for the rate panel, the unreal achievement and the leaderboard to
		// react; the callback result is ignored.
		if (signIn) Social.localUser.Authenticate(ok => { });
		cam = Add<Camera>("Main Camera");
		cam.tag = "MainCamera";
		// Starts the camera away from every level; the tests expect it to move to 20 × the level
		// of the next stage to play, e.g. 0, 20 or 40.
		cam.transform.position = new Vector3(-50, 0, -10);
		ScrollController scroll = cam.gameObject.AddComponent<ScrollController>();
		GameObject fadeGo = new GameObject("Fade");
		fadeGo.AddComponent<Animator>();
		FadeController fade = fadeGo.AddComponent<FadeController>();
		GameObject menuGo = new GameObject("ChooseMenu");
		InterfaceChooseScene keys = Add<InterfaceChooseScene>("Interface");
		keys.chooseMenu = menuGo;
		keys.fade = fade;
		menuGo.AddComponent<Animator>();
		menu = menuGo.AddComponent<choose_level_menu>();
		menu.cam = cam;
		menu.fade = fade;
		// The same Text is the menu's title and every stage's name field, so a stage tap shows up
		// in title.
		menu.nameLevel = title = Add<Text>("Name", menuGo);
		rate = Child(menuGo, "RatePanel", false).AddComponent<PanelRateController>();
		rate.url = "market://details?id=game";
		menu.ratePanel = rate;
		RecordsMenuController records = Add<RecordsMenuController>("Records");
		records.record = record = Add<Text>("Record", records.gameObject);
		GameObject dm = new GameObject("Difficult");
		// Four difficulty buttons in the order easy, normal, hard, unreal; unreal starts hidden
		// and shows only once unlocked.
		Image[] b = new[] { "Easy", "Norm", "Hard", "Unreal" }.Select(n => Add<Image>(n, dm)).ToArray();
		b[3].gameObject.SetActive(false);
		diff = dm.AddComponent<DifficultMenu>();
		(diff.easy, diff.norm, diff.hard, diff.unreal, diff.chooseColor) = (b[0], b[1], b[2], b[3], Chosen);
		// Turning this popup on also shows the unreal button, as one test checks.
		popup = Child(menuGo, "UnrealUI", false);
		popup.AddComponent<UnrealUnlockUIController>().difficult = dm;
		GameObject root = new GameObject("Levels");
		levels = new ChooseLevelMainButton[StageCounts.Length];
		for (int i = 0; i < levels.Length; i++)
		{
			GameObject lv = Child(root, "Level" + i);
			// Levels sit 20 world units apart on x, which is why the camera focus for level i is i
			// × 20.
			lv.transform.position = new Vector3(i * 20, 0, 0);
			lv.AddComponent<Animator>();
			lv.AddComponent<CircleCollider2D>();
			ChooseLevelMainButton l = levels[i] = lv.AddComponent<ChooseLevelMainButton>();
			(l.idLevel, l.cam, l.menu, l.lockImage, l.stage) = (i, cam, menu, Child(lv, "Lock"), new List<choose_level_button>());
			for (int s = 0; s < StageCounts[i]; s++)
			{
				GameObject st = Child(lv, "Stage" + s);
				// Stages fan out above their level, e.g. level 1's stage 0 sits at (18, 2), the
				// point TapAt uses to tap inside the open level.
				st.transform.position = new Vector3(i * 20 + s * 2 - 2, 2, 0);
				// Stage colliders start off; opening a level turns them on and closing it turns
				// them off again.
				st.AddComponent<CircleCollider2D>().enabled = false;
				choose_level_button c = st.AddComponent<choose_level_button>();
				(c.idStage, c.infoLevelMenu, c.nameLevel, c.recordsMenu) = (s, menuGo, title, records);
				(c.lockImage, c.callImage, c.isChoose, c.stars) = (Child(st, "Lock"), Child(st, "Call", false), Child(st, "Choose", false), Child(st, "Stars"));
				// Four stars, all hidden; the scene turns on the one matching the stored
				// difficulty.
				for (int k = 0; k < 4; k++) Add<Image>("Star" + k, c.stars).gameObject.SetActive(false);
				c.myName = Add<Text>("Name", st);
				// Names read level-stage, e.g. "0-0", which the stage menu title is compared with.
				c.myName.text = i + "-" + s;
				l.stage.Add(c);
			}
		}
		// The loader is added once every level and stage exists. Host.Frame then runs the first
		// update of all components, which applies progress, stars, the rate panel and the unreal
		// unlock.
		LevelsSignLoader loader = root.AddComponent<LevelsSignLoader>();
		(loader.scroll, loader.unrealUI) = (scroll, popup);
		Host.Frame();
	}

	/// <summary>
	/// Stores the last stage the player finished, and the map opens the one after it. For example,
	/// (1, 0) opens (1, 1), and (1, 1) opens (2, 0) because level 1 has two stages.
	/// </summary>
	static void Progress(int level, int stage)
	{
		PrefManager.SetPref(PrefManager.UnlockLevel, level);
		PrefManager.SetPref(PrefManager.UnlockStage, stage);
	}

	/// <summary>
	/// Stores a stage's score, difficulty and lives left. Difficulty 0 (hard) lights star 2, 2
	/// (easy) lights star 0 and -1 (unreal) lights star 3. Lives set the star's fill: 10 fills
	/// half, 20 fills it whole.
	/// </summary>
	static void Record(int level, int stage, int score, int difficulty, int lifes)
	{
		PrefManager.SetPref(PrefManager.LevelStageScore, level, stage, score);
		PrefManager.SetPref(PrefManager.LevelStageDiff, level, stage, difficulty);
		PrefManager.SetPref(PrefManager.LevelStageLifes, level, stage, lifes);
	}

	choose_level_button Stage(int level, int stage) => levels[level].stage[stage];
	/// <summary>
	/// Reads the Show flag that opening a level or the stage menu sets on its Animator.
	/// </summary>
	bool Shown(Component c) => c.GetComponent<Animator>().GetBool("Show");
	GameObject Star(int level, int stage, int k) => Stage(level, stage).stars.transform.GetChild(k).gameObject;

	// A tap of the next frame at a world point (or the screen's corner, where nothing is).
	void TapAt(Vector3? world = null)
	{
		// World units per screen pixel for an orthographic camera: with size 5 and a
		// 1080-pixel-high screen, one pixel spans 10/1080 units.
		float unit = cam.orthographicSize * 2 / Screen.height;
		Vector3 w = world ?? cam.transform.position + new Vector3(-8, -4.5f, 0);
		// Converts to pixels from the screen centre; in the example above, a point 1 unit right of
		// the camera lands 108 pixels right of centre. The tap takes effect in the frame run after
		// MouseDown.
		Host.MouseDown(0, new Vector3((w.x - cam.transform.position.x) / unit + Screen.width / 2f, (w.y - cam.transform.position.y) / unit + Screen.height / 2f, 0));
		Host.Frame();
	}

	[Fact]
	public void FirstRunOpensFirstStageMarksAndFocusesIt()
	{
		Build();
		// With no saved progress, only level 0 and its stage 0 are open, the call image marks the
		// stage to play and the camera rests on level 0.
		Assert.False(levels[0].lockImage.activeSelf);
		Assert.True(Stage(0, 0).isUnlock);
		Assert.False(Stage(0, 0).lockImage.activeSelf);
		Assert.True(Stage(0, 0).callImage.activeSelf);
		Assert.False(Stage(0, 1).isUnlock);
		Assert.True(levels[1].lockImage.activeSelf);
		Assert.Equal(0, cam.transform.position.x);
		Assert.False(popup.activeSelf);
	}

	[Fact]
	public void SavedProgressOpensNextStageOrNextLevelsFirst()
	{
		// With (1, 0) done, all of level 0 is open without markers and (1, 1) is the marked next
		// stage. Level 2 stays locked, and the camera moves to level 1.
		Progress(1, 0);
		Build();
		Assert.True(levels[0].stage.All(s => s.isUnlock && !s.callImage.activeSelf));
		Assert.True(Stage(1, 1).isUnlock && Stage(1, 1).callImage.activeSelf && !Stage(1, 0).callImage.activeSelf);
		Assert.True(levels[2].lockImage.activeSelf);
		Assert.Equal(20, cam.transform.position.x);
		// Finishing level 1's last stage opens level 2 and moves the camera to 40.
		Progress(1, 1);
		Build();
		Assert.False(levels[2].lockImage.activeSelf);
		Assert.True(Stage(2, 0).isUnlock && Stage(2, 0).callImage.activeSelf && !Stage(2, 1).isUnlock);
		Assert.Equal(40, cam.transform.position.x);
		// Progress at the last level's last stage opens everything.
		Progress(5, 2);
		Build();
		Assert.True(levels.All(l => !l.lockImage.activeSelf && l.stage.All(s => s.isUnlock)));
	}

	[Fact]
	public void UnrealUnlocksOnceWhenFirstFiveLevelsHaveNormalOrHardStars()
	{
		// Every stage of levels 0–4 gets difficulty 0 or 1 (hard or normal), which unlocks unreal
		// on the first signed-in visit.
		for (int i = 0; i < 5; i++)
			for (int s = 0; s < StageCounts[i]; s++) Record(i, s, 100, s % 2, 20);
		Progress(4, 2);
		Build(signIn: true);
		Assert.True(popup.activeSelf);
		Assert.True(diff.unreal.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.IsUnrealUnlock));
		Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.IsShowUnrealUnlock));
		Assert.Equal(100, Host.achievements["YOUR_ACHIEVEMENT_ID_UNLOCK_UNREAL_DIFFICULTY"]);
		// On the second visit the stored shown-flag keeps the popup closed and no achievement is
		// sent again, while unreal stays available.
		Build(signIn: true);
		Assert.False(popup.activeSelf);
		Assert.Empty(Host.achievements);
		Assert.True(diff.unreal.gameObject.activeSelf);
		PlayerPrefs.DeleteAll();
		// A single easy stage (difficulty 2 at level 4 stage 2) keeps unreal locked and leaves
		// both prefs unset.
		for (int i = 0; i < 5; i++)
			for (int s = 0; s < StageCounts[i]; s++) Record(i, s, 100, i == 4 && s == 2 ? 2 : 1, 20);
		Progress(4, 2);
		Build(signIn: true);
		Assert.False(popup.activeSelf || diff.unreal.gameObject.activeSelf);
		Assert.False(PlayerPrefs.HasKey(PrefManager.IsUnrealUnlock) || PlayerPrefs.HasKey(PrefManager.IsShowUnrealUnlock));
		Assert.Empty(Host.achievements);
	}

	[Fact]
	public void LevelTapOpensStagesSelectsLastUnlockedClosesOthersAndOnTapOutside()
	{
		Progress(1, 0);
		Build();
		// Level 2 is still locked, so tapping it does nothing.
		levels[2].SendMessage("OnMouseDown");
		Assert.False(Shown(levels[2]));
		levels[0].SendMessage("OnMouseDown");
		Assert.True(Shown(levels[0]) && levels[0].stage.All(s => s.GetComponent<CircleCollider2D>().enabled));
		// Opening level 0 selects its last open stage, (0, 1), as the stage to load.
		Assert.Equal((0, 1), (PreLoadSceneController.idLevel, PreLoadSceneController.idStage));
		Assert.True(Stage(0, 1).isChoose.activeSelf && !Stage(0, 0).isChoose.activeSelf);
		Host.Frame();
		// Opening level 1 closes level 0, turns off its colliders and clears its choice mark.
		levels[1].SendMessage("OnMouseDown");
		Assert.False(Shown(levels[0]) || Stage(0, 0).GetComponent<CircleCollider2D>().enabled || Stage(0, 1).isChoose.activeSelf);
		Assert.True(Shown(levels[1]) && Stage(1, 1).isChoose.activeSelf);
		Assert.Equal((1, 1), (PreLoadSceneController.idLevel, PreLoadSceneController.idStage));
		Host.Frame();
		// A tap on a stage of the open level keeps it open; a tap on empty space closes it.
		TapAt(Stage(1, 0).transform.position);
		Assert.True(Shown(levels[1]));
		TapAt();
		Assert.False(Shown(levels[1]) || Stage(1, 0).GetComponent<CircleCollider2D>().enabled);
		// While the rate panel is flagged open, level taps are ignored.
		PanelRateController.RATEOPEN = true;
		levels[0].SendMessage("OnMouseDown");
		Assert.False(Shown(levels[0]));
	}

	[Fact]
	public void StageShowsStarsOfItsRecordAndTapShowsMenuNameRecordAndSetsStage()
	{
		Record(0, 0, 1234, 0, 10);
		Record(0, 1, 50, 2, 20);
		Progress(0, 1);
		Build();
		// Stage (0, 0) was played on hard with 10 lives, so star 2 shows half filled. Stage (0, 1)
		// was played on easy with 20 lives, so star 0 shows full.
		Assert.True(Star(0, 0, 2).activeSelf && !Star(0, 0, 0).activeSelf && !Star(0, 0, 1).activeSelf);
		Assert.Equal(0.5f, Star(0, 0, 2).GetComponent<Image>().fillAmount);
		Assert.True(Star(0, 1, 0).activeSelf && !Star(0, 1, 2).activeSelf);
		Assert.Equal(1f, Star(0, 1, 0).GetComponent<Image>().fillAmount);
		// Stages without a record show no star.
		Assert.False(Star(1, 0, 0).activeSelf || Star(1, 0, 1).activeSelf || Star(1, 0, 2).activeSelf);
		levels[0].SendMessage("OnMouseDown");
		Host.Frame();
		Stage(0, 0).SendMessage("OnMouseDown");
		Assert.True(Shown(menu));
		Assert.Equal(("0-0", "1234"), (title.text, record.text));
		Assert.Equal(0, PreLoadSceneController.idStage);
		Assert.True(Stage(0, 0).isChoose.activeSelf && !Stage(0, 1).isChoose.activeSelf);
		menu.Close();
		// Stage (1, 1) is locked, so tapping it neither opens the menu nor changes the title or
		// the chosen stage.
		Stage(1, 1).SendMessage("OnMouseDown");
		Assert.False(Shown(menu));
		Assert.Equal(("0-0", 0), (title.text, PreLoadSceneController.idStage));
		// Unreal difficulty lights the fourth star, and progress (0, 1) marks (1, 0) as next.
		Record(0, 1, 80, -1, 20);
		Build();
		Assert.True(Star(0, 1, 3).activeSelf && Stage(1, 0).callImage.activeSelf);
	}

	[Fact]
	public void PlayGameFadesToShop()
	{
		Build();
		levels[0].SendMessage("OnMouseDown");
		Stage(0, 0).SendMessage("OnMouseDown");
		// Playing hides the stage menu and fades to the shop scene rather than straight into the
		// level.
		menu.PlayGame();
		Assert.False(Shown(menu));
		RunUntilScene(SceneSwitcher.magazineSceneName);
	}

	[Fact]
	public void StageMenuClosesOnBackAndTapOutsideThenBackGoesToMainMenu()
	{
		Build();
		menu.Show();
		Host.Frame();
		// A tap outside closes the shown menu.
		TapAt();
		Assert.False(Shown(menu));
		menu.Show();
		// Back with the menu shown only closes it, so no scene loads in the next 120 frames; the
		// second Back goes to the main menu.
		menu.BackButton();
		Assert.False(Shown(menu));
		Host.Frames(120);
		Assert.Equal("", Scene);
		menu.BackButton();
		RunUntilScene(SceneSwitcher.mainMenuSceneName);
	}

	[Fact]
	public void AchievementsAndStageLeaderboardOnlyWhenSignedIn()
	{
		// Progress (2, 1) makes (2, 2) the stage chosen when level 2 opens, and that stage names
		// the leaderboard shown.
		Progress(2, 1);
		Build();
		levels[2].SendMessage("OnMouseDown");
		menu.ShowAchivements();
		menu.ShowLeaderBoard();
		// Signed out, neither the achievements nor the leaderboard UI opens.
		Assert.False(Host.achievementsShown);
		Assert.Null(PlayGamesPlatform.Instance.ShownLeaderboard);
		Social.localUser.Authenticate(ok => { });
		menu.ShowAchivements();
		menu.ShowLeaderBoard();
		Assert.True(Host.achievementsShown);
		Assert.Equal("LEADERBOARD_ID_L2_S2", PlayGamesPlatform.Instance.ShownLeaderboard);
	}

	[Fact]
	public void RatePanelWhenDueBlocksMapUntilRated()
	{
		Progress(1, 0);
		Build(signIn: true);
		// Signed in with progress past level 0, the rate panel comes up and sets RATEOPEN, which
		// blocks level taps, Escape and Back.
		Assert.True(rate.gameObject.activeSelf && PanelRateController.RATEOPEN);
		levels[0].SendMessage("OnMouseDown");
		Assert.False(Shown(levels[0]));
		Host.KeyDown(KeyCode.Escape);
		menu.BackButton();
		Host.Frames(120);
		Assert.Equal("", Scene);
		// Rating opens the store address, stores that the panel was shown and closes it, so the
		// next visit keeps it hidden.
		rate.RateGame();
		Assert.Equal("market://details?id=game", Host.openedUrl);
		Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.IsShowRate));
		Assert.False(rate.gameObject.activeSelf || PanelRateController.RATEOPEN);
		Build(signIn: true);
		Assert.False(rate.gameObject.activeSelf);
	}

	[Fact]
	public void RatePanelNotDueWithoutSignInOrProgressAndCloses()
	{
		Progress(1, 0);
		Build();
		// Without sign-in, or signed in with only level 0 progress, the panel stays hidden.
		Assert.False(rate.gameObject.activeSelf);
		Progress(0, 1);
		Build(signIn: true);
		Assert.False(rate.gameObject.activeSelf);
		// Close hides a panel turned on by hand and clears the flag.
		rate.gameObject.SetActive(true);
		rate.Close();
		Assert.False(rate.gameObject.activeSelf || PanelRateController.RATEOPEN);
	}

	[Fact]
	public void DifficultyIsNormalByDefaultAndButtonsSetFlagPrefAndColours()
	{
		Build();
		// Difficulty values are easy 2, normal 1, hard 0 and unreal -1, with normal as the
		// default.
		Assert.Equal(1, GameParametrs.DIFFICULT);
		Assert.Equal(new[] { Color.white, Chosen, Color.white }, new[] { diff.easy.color, diff.norm.color, diff.hard.color });
		// Each press sets the static, the pref and the colours; normal comes last, so the test
		// ends on the default.
		foreach ((Action press, int value, Image button) in new (Action, int, Image)[] {
			(diff.onEasyPress, 2, diff.easy), (diff.onHardPress, 0, diff.hard), (diff.onUnrealPress, -1, diff.unreal), (diff.onNormPress, 1, diff.norm) })
		{
			press();
			Assert.Equal(value, GameParametrs.DIFFICULT);
			Assert.Equal(value, PlayerPrefs.GetInt(PrefManager.Difficult));
			Assert.All(new[] { diff.easy, diff.norm, diff.hard, diff.unreal }, i => Assert.Equal(i == button ? Chosen : Color.white, i.color));
		}
	}

	[Fact]
	public void DifficultyFromPrefUnrealShownWhenUnlockedAndPopupsHide()
	{
		// A stored difficulty is read back on load, and a stored unlock shows the unreal button.
		PrefManager.SetPref(PrefManager.Difficult, -1);
		PrefManager.SetPref(PrefManager.IsUnrealUnlock, 1);
		Build();
		Assert.Equal(-1, GameParametrs.DIFFICULT);
		Assert.True(diff.unreal.gameObject.activeSelf);
		Assert.Equal(Chosen, diff.unreal.color);
		PlayerPrefs.DeleteAll();
		PrefManager.SetPref(PrefManager.Difficult, 0);
		Build();
		Assert.Equal(Chosen, diff.hard.color);
		Assert.False(diff.unreal.gameObject.activeSelf);
		popup.SetActive(true);
		Assert.True(diff.unreal.gameObject.activeSelf);
		popup.GetComponent<UnrealUnlockUIController>().Disable();
		Assert.False(popup.activeSelf);
		// ScreenScene.Disable hides its own object.
		ScreenScene screen = Add<ScreenScene>("Screen");
		screen.Disable();
		Assert.False(screen.gameObject.activeSelf);
	}

	[Fact]
	public void EscapeGoesToMainMenuButFirstClosesShownStageMenu()
	{
		Build();
		menu.Show();
		// The first Escape closes the shown stage menu and stays on the map; the second leaves for
		// the main menu.
		Host.KeyDown(KeyCode.Escape);
		Host.Frame();
		Assert.False(Shown(menu));
		Host.Frames(120);
		Assert.Equal("", Scene);
		Host.KeyDown(KeyCode.Escape);
		RunUntilScene(SceneSwitcher.mainMenuSceneName);
	}

	[Fact]
	public void ChooseLevelOpensLevelSceneDirectly()
	{
		Build();
		// chooseLevel skips the map, loads the level scene by its number and stores that number as
		// the chosen level.
		Add<choose_level_controller>("Controller").chooseLevel(3);
		RunUntilScene("3_level");
		Assert.Equal(3, PreLoadSceneController.idLevel);
	}
}
