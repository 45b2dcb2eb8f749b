/*
 * Checks the localization components, ad rewards, Google Play score and achievement reporting, and
 * the screenshot camera. Table registers a language file and a font prefab as resources. Texts
 * adds a Localization and a text_scr component for the same key and runs a frame so both fill
 * their Text. The reporting tests sign in, set the chosen level and stage through SetLevel, call
 * GPSManager and read what the host recorded in its scores and achievements maps.
 */
using System;
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : Game
{
	static Font Table(string code, string lines)
	{
		// The language file holds key=value lines under Localization/Language.<code>, and the font
		// prefab sits under Localization/<code>/font. The returned font lets tests check which
		// language's font was applied.
		Host.Register("Localization/Language." + code, new TextAsset(lines));
		GameObject prefab = new GameObject("font");
		Host.Register("Localization/" + code + "/font", prefab);
		return prefab.AddComponent<Text>().font = new Font();
	}

	static (Text, Text) Texts(string key)
	{
		Text loc = Add<Text>("loc"), plain = Add<Text>("plain");
		loc.gameObject.AddComponent<Localization>().name = key;
		plain.gameObject.AddComponent<text_scr>().name = key;
		Host.Frame();
		return (loc, plain);
	}

	[Fact]
	public void TextsAndFontFollowTheDeviceLanguageElseEnglish()
	{
		// Russian has a table, so the device language wins over the current English. German has
		// none, so both components fall back to English text and font.
		Font en = Table("en", "play=Play\nexit=Exit"), ru = Table("ru", "play=Играть\n");
		LanguageManager.Instance.ChangeLanguage("en");
		Host.SetSystemLanguage(SystemLanguage.Russian);
		(Text loc, Text plain) = Texts("play");
		Assert.Equal("Играть", loc.text);
		Assert.Same(ru, loc.font);
		Assert.Equal("Играть", plain.text);

		// The static lanMan fields are reset so the second half does not reuse the manager set in
		// the first.
		Localization.lanMan = null;
		text_scr.lanMan = null;
		LanguageManager.Instance.ChangeLanguage("en");
		Host.SetSystemLanguage(SystemLanguage.German);
		(loc, plain) = Texts("exit");
		Assert.Equal("Exit", loc.text);
		Assert.Same(en, loc.font);
		Assert.Equal("Exit", plain.text);
	}

	[Fact]
	public void ShopVideoAdPaysFiftyCoinsAndCountsTheWatch()
	{
		PlayerPrefs.SetInt(PrefManager.MagazineMoney, 120);
		Text text = Add<Text>("Text", new GameObject("Player Money"));
		MagazineController shop = Add<MagazineController>("shop");
		Host.Frame();
		Assert.Equal("120", text.text);
		// One video ad adds 50 coins to both the text and the pref and counts one watch.
		shop.EarnMoney();
		Assert.Equal("170", text.text);
		Assert.Equal(170, PlayerPrefs.GetInt(PrefManager.MagazineMoney));
		Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.NumWatchAD));
	}

	[Fact]
	public void VideoRewardsDamageSpeedAndAQuarterOfTheWin()
	{
		PlayerPrefs.SetInt(PrefManager.BonusDamage, 2);
		WinGameMenu.earnMoney = 34;
		StartAPPAdShow.LoadVideoAd();
		// Types 0, 1 and 2 give one damage bonus (2 to 3), one attack-speed bonus and a quarter of
		// the last win. The quarter of 34 is 8.5, stored as 9, and each type counts as a watch.
		for (int type = 0; type < 3; type++) StartAPPAdShow.ShowVideoAd(type);
		Assert.Equal(3, PlayerPrefs.GetInt(PrefManager.BonusDamage));
		Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.BonusAS));
		Assert.Equal(9, PlayerPrefs.GetInt(PrefManager.MagazineMoney));
		Assert.Equal(3, PlayerPrefs.GetInt(PrefManager.NumWatchAD));
	}

	static void SetLevel(int level, int stage) { PreLoadSceneController.idLevel = level; PreLoadSceneController.idStage = stage; }

	[Fact]
	public void ScoresOfEveryLevelAndStageAndTheTotalsGoToTheirBoards()
	{
		Social.localUser.Authenticate(ok => { });
		// Eight levels give 2 + 2 + 3 × 6 = 22 boards, each scored 100 × level + stage + 1, so no
		// two scores match.
		int[] stages = { 2, 2, 3, 3, 3, 3, 3, 3 };
		for (int l = 0; l < 8; l++)
			for (int s = 0; s < stages[l]; s++)
			{
				PrefManager.SetPref(PrefManager.LevelStageScore, l, s, 100 * l + s + 1);
				SetLevel(l, s);
				GPSManager.ReportScores();
				Assert.Equal(100 * l + s + 1, Host.scores["YOUR_LEADERBOARD_ID_LEVEL_" + l + "_STAGE_" + s]);
			}
		Assert.Equal(22, Host.scores.Count);
		PlayerPrefs.SetInt(PrefManager.TotalMoney, 750);
		// Creating the main menu reports the stored total money, and the two ad watches bring the
		// watch board to 2.
		Add<main_menu_controller>("menu");
		Add<Text>("Text", new GameObject("Player Money"));
		MagazineController shop = Add<MagazineController>("shop");
		Host.Frame();
		shop.EarnMoney();
		shop.EarnMoney();
		GPSManager.ReportToRewardTable(7);
		Assert.Equal(750, Host.scores["YOUR_LEADERBOARD_ID_TOTAL_MONEY"]);
		Assert.Equal(2, Host.scores["YOUR_LEADERBOARD_ID_AD_WATCH"]);
		Assert.Equal(7, Host.scores["YOUR_LEADERBOARD_ID_REWARD_DAYS"]);
	}

	static string[] Unlocked(Action report)
	{
		// Clears recorded achievements, runs the report and returns the unlocked ids, all at 100,
		// with their prefix removed and sorted so order does not matter.
		Host.achievements.Clear();
		report();
		Assert.All(Host.achievements.Values, v => Assert.Equal(100, v));
		return Host.achievements.Keys.Select(k => k.Replace("YOUR_ACHIEVEMENT_ID_", "")).OrderBy(k => k).ToArray();
	}

	[Fact]
	public void AchievementsByDifficultyStageShopAndBonus()
	{
		Social.localUser.Authenticate(ok => { });
		GameParametrs.DIFFICULT = -1;
		SetLevel(6, 2);
		// Unreal adds a stage-specific unreal achievement; every other difficulty unlocks
		// DIFFICULTY_ followed by its value.
		Assert.Equal(new[] { "DIFFICULTY_UNREAL", "LEVEL_6_STAGE_2", "LEVEL_6_STAGE_2_UNREAL", "LEVEL_COMPLETE" }, Unlocked(GPSManager.UnlockAchivements));
		GameParametrs.DIFFICULT = 2;
		Assert.Equal(new[] { "DIFFICULTY_2", "LEVEL_6_STAGE_2", "LEVEL_COMPLETE" }, Unlocked(GPSManager.UnlockAchivements));
		GameParametrs.DIFFICULT = 1;
		SetLevel(0, 1);
		Assert.Equal(new[] { "DIFFICULTY_1", "LEVEL_0_STAGE_1", "LEVEL_COMPLETE" }, Unlocked(GPSManager.UnlockAchivements));
		GameParametrs.DIFFICULT = 0;
		SetLevel(4, 2);
		Assert.Equal(new[] { "DIFFICULTY_0", "LEVEL_4_STAGE_2", "LEVEL_COMPLETE" }, Unlocked(GPSManager.UnlockAchivements));
		Assert.Equal(new[] { "BONUS_BUTTON", "MAGAZINE_MAX_BONUS", "TOWER_MAGAZINE_0", "TOWER_MAGAZINE_2", "UNLOCK_UNREAL_DIFFICULTY" }, Unlocked(() =>
		{
			GPSManager.TowerMagazine(0);
			GPSManager.TowerMagazine(2);
			// TowerMagazine(3) unlocks nothing, since the expected list has only 0 and 2.
			GPSManager.TowerMagazine(3);
			GPSManager.MagazineMaxBonus();
			GPSManager.UnlockBonusBtnAchivements();
			GPSManager.UnlockUnrealLevelDifficulty();
		}));
	}

	[Fact]
	public void SignedOutSendsNothingButCountsVisitsUntilSignIn()
	{
		// Signed out, every report is dropped but the visit still counts a session; LoadPlugins'
		// first frame takes the count to 2 and reports it.
		SetLevel(0, 0);
		GPSManager.ReportToVisitTable();
		GPSManager.ReportScores();
		GPSManager.UnlockAchivements();
		GPSManager.TowerMagazine(0);
		GPSManager.ReportToRewardTable(1);
		Assert.Empty(Host.scores);
		Assert.Empty(Host.achievements);
		Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.NumSessions));
		Add<LoadPlugins>("plugins");
		Host.Frame();
		Assert.Equal(2, Host.scores["YOUR_LEADERBOARD_ID_VISITS"]);
	}

	[Fact]
	public void ScreenshotCameraWritesAPngEachFrame()
	{
		// The camera writes to Render/ relative to the current directory, so the test moves into a
		// fresh temp folder and restores the old directory before deleting the folder.
		string old = Directory.GetCurrentDirectory(), dir = Path.Combine(Path.GetTempPath(), "shots-" + Guid.NewGuid());
		Directory.CreateDirectory(Path.Combine(dir, "Render"));
		Host.SetScreen(64, 36);
		Directory.SetCurrentDirectory(dir);
		try
		{
			Add<Camera>("Main Camera").gameObject.AddComponent<Screenshoot>();
			Host.Frames(2);
			for (int i = 0; i < 2; i++)
			{
				byte[] png = File.ReadAllBytes("Render/r_" + i + ".png");
				// Each file must start with the fixed eight-byte signature and carry width and
				// height as big-endian ints at bytes 16 and 20, matching the 64×36 screen.
				Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
				Assert.Equal(64, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
				Assert.Equal(36, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
			}
			// Two frames give exactly two files, numbered from 0.
			Assert.False(File.Exists("Render/r_2.png"));
		}
		finally
		{
			Directory.SetCurrentDirectory(old);
			Directory.Delete(dir, true);
		}
	}
}
