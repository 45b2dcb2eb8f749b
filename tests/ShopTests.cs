/*
 * Drives the shop scene end to end. Build assembles the money label, fade, title, chooser, a bonus
 * tab with two buttons, a player tab with three upgrades, seven tower tabs and the XML loader,
 * then opens the bonus tab and runs one frame. Each test calls shop methods and checks label
 * texts, PlayerPrefs values, achievements or the scene reached. Revisit reloads the shop scene and
 * builds again, so values asserted after it must come from saved prefs rather than from the
 * objects of the first build.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Game
{
	MagazineController mag;
	Text money, title;
	Font font;
	Transform subs;
	ChooseSubMagazine chooser;
	SubMagazineAbilityBonuses bonusShop;
	SubMagazineBonusButton dmg, spd;
	SubMagazinePlayerAbilityController player;
	List<SubMagazineTowerController> towers;

	// The shop scene: money, fade, title, the three kinds of sub-shop (bonus tab open) and the XML loader.
	void Build(int startMoney = 100000)
	{
		// The language file maps the localization keys used by Named to the titles that tests
		// compare with title.text, so the key "bonus" gives "Bonuses".
		Host.Register("Localization/Language.en", new TextAsset("bonus=Bonuses\nplayer=Upgrades\ntower=Towers"));
		GameObject prefab = new GameObject("font");
		// The prefab's font is kept in the font field so a test can check that the title picked it
		// up.
		Host.Register("Localization/en/font", prefab);
		prefab.AddComponent<Text>().font = font = new Font();
		money = Add<Text>("Text", new GameObject("Player Money"));
		FadeController fade = Add<FadeController>("Fade");
		fade.gameObject.AddComponent<Animator>();
		mag = Add<MagazineController>("Magazine");
		mag.startMoney = startMoney;
		mag.fade = fade;
		Add<MagazineInterfaceController>("Interface").fade = fade;
		title = Add<Text>("Title");
		subs = new GameObject("SubMagazines").transform;
		chooser = Add<ChooseSubMagazine>("Chooser");
		chooser.subMagazines = subs;
		// Shop puts each sub-shop under subs and leaves it inactive. Only the chooser's
		// OpenSubMagazine call at the end of Build activates the bonus tab.
		bonusShop = Shop<SubMagazineAbilityBonuses>("Bonus");
		bonusShop.magazineName = title;
		bonusShop.myName = Named("bonus", bonusShop);
		// Both buttons start at two bonuses (see Bonus), and ids 0 and 1 keep their counts apart.
		bonusShop.bonusButton = new List<SubMagazineBonusButton> { (dmg = Bonus(tower_controller.Bonuses.Damage, 0)), (spd = Bonus(tower_controller.Bonuses.Speed, 1)) };
		player = Shop<SubMagazinePlayerAbilityController>("Player");
		player.magazine = mag;
		player.magazineName = title;
		player.thisMagazineName = Named("player", player);
		player.bonusText = Texts(3, player);
		player.pricesText = Texts(3, player);
		// Builds seven tower tabs with ids 0 to 6, each with two lock objects. The first lock is
		// made inactive here and the second is left active, and tests read the second one to see
		// whether a tower was unlocked.
		towers = Enumerable.Range(0, 7).Select(i =>
		{
			var t = Shop<SubMagazineTowerController>("Tower" + i);
			t.idMagazine = i;
			t.magazine = mag;
			t.magazineName = title;
			t.thisMagazineName = Named("tower", t);
			t.pricesText = Texts(1, t);
			t.Lock = new List<GameObject> { Add<Transform>("Lock0", t.gameObject).gameObject, Add<Transform>("Lock1", t.gameObject).gameObject };
			t.Lock[0].SetActive(false);
			return t;
		}).ToList();
		var loader = Add<SubMagazineXMLLoader>("Loader");
		loader.maxIdBonus = 3;
		loader.subMagazineAbilityBonus = bonusShop;
		loader.subMagazinePlayer = player;
		loader.subMagazinesTower = towers;
		chooser.OpenSubMagazine(bonusShop.gameObject);
		// The tests expect prices, money and titles to be filled once this frame has run.
		Host.Frame();
	}

	/// <summary>
	/// The object is deactivated before the component is added, so every sub-shop component starts
	/// on an inactive object.
	/// </summary>
	T Shop<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(subs);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static Text Named(string key, Component shop)
	{
		Text t = Add<Text>("Name", shop.gameObject);
		t.gameObject.AddComponent<Localization>().name = key;
		return t;
	}

	static List<Text> Texts(int n, Component parent) => Enumerable.Range(0, n).Select(i => Add<Text>("T" + i, parent.gameObject)).ToList();

	SubMagazineBonusButton Bonus(tower_controller.Bonuses bonus, int id)
	{
		var b = Add<SubMagazineBonusButton>(bonus.ToString(), bonusShop.gameObject);
		b.bonus = bonus;
		b.idAbility = id;
		b.startNumBonus = 2;
		b.magazine = mag;
		b.numText = Add<Text>("Num", b.gameObject);
		b.priceText = Add<Text>("Price", b.gameObject);
		return b;
	}

	/// <summary>
	/// Loading the scene and running a frame drops the objects of the first build, and Build then
	/// makes fresh ones. Any value checked afterwards therefore had to be stored in PlayerPrefs.
	/// </summary>
	void Revisit(int startMoney = 100000)
	{
		SceneManager.LoadScene(SceneSwitcher.magazineSceneName);
		Host.Frame();
		Build(startMoney);
	}

	static int Pref(string key) => PlayerPrefs.GetInt(key);

	[Fact]
	public void MoneyFromStartBuyingVideoAndPlay()
	{
		// The start money of 1000 shows on the label and is written to the MagazineMoney pref.
		Build(1000);
		Assert.Equal("1000", money.text);
		Assert.Equal(1000, Pref(PrefManager.MagazineMoney));
		// A spend above the balance returns false and leaves the label unchanged. A spend of 300
		// leaves 1000 - 300 = 700.
		Assert.False(mag.SetMoneyText(1001));
		Assert.Equal("1000", money.text);
		Assert.True(mag.SetMoneyText(300));
		Assert.Equal("700", money.text);
		Assert.Equal(700, Pref(PrefManager.MagazineMoney));
		// Watching a video adds 50 (700 to 750) and counts one view in NumWatchAD.
		mag.EarnMoney();
		Assert.Equal("750", money.text);
		Assert.Equal(750, Pref(PrefManager.MagazineMoney));
		Assert.Equal(1, Pref(PrefManager.NumWatchAD));
		mag.LoadGame();
		RunUntilScene(SceneSwitcher.preloadSceneName);
	}

	[Fact]
	public void SavedMoneyTabsAndEscapeBackToMap()
	{
		// A saved balance takes priority over startMoney, so the label shows 321 rather than 1000.
		PlayerPrefs.SetInt(PrefManager.MagazineMoney, 321);
		Build(1000);
		Assert.Equal("321", money.text);
		Assert.Equal("Bonuses", title.text);
		Assert.Same(font, title.font);
		chooser.OpenSubMagazine(towers[2].gameObject);
		Assert.True(towers[2].gameObject.activeSelf);
		Assert.False(bonusShop.gameObject.activeSelf);
		Assert.Equal("Towers", title.text);
		GameObject tabs = new GameObject("Tabs");
		var lights = Enumerable.Range(0, 3).Select(i => Add<MagazineChooseButtonController>("Tab" + i, tabs)).ToList();
		lights.ForEach(l => l.on = Add<Transform>("On", l.gameObject).gameObject);
		// Lighting tab 2 and then tab 0 leaves only tab 0 on.
		lights[2].OpenSubMagazineLight();
		lights[0].OpenSubMagazineLight();
		Assert.Equal(new[] { true, false, false }, lights.Select(l => l.on.activeSelf));
		// Escape leads back to the choose scene.
		Host.KeyDown(KeyCode.Escape);
		RunUntilScene(SceneSwitcher.chooseSceneName);
	}

	[Fact]
	public void PricesFromXml()
	{
		Build();
		// These values come from the magazine XML. Each bonus costs 200, and the player upgrades
		// cost 100, 100 and 150 for 5, 5 and 10 percent.
		Assert.Equal(new[] { "200", "200" }, new[] { dmg.priceText.text, spd.priceText.text });
		Assert.Equal(new[] { "100", "100", "150" }, player.pricesText.Select(t => t.text));
		Assert.Equal(new[] { "+ 5%", "+ 5%", "+ 10%" }, player.bonusText.Select(t => t.text));
		Assert.Equal(new[] { "500", "550", "550", "600", "700", "800", "650" }, towers.Select(t => t.pricesText[0].text));
	}

	[Fact]
	public void AbilityBonusBoughtOrByVideoAndSaved()
	{
		// Starts with a balance of 300 and each button at two bonuses. Damage costs 200 and leaves
		// 100, so speed, also at 200, cannot be bought and stays at 2.
		Build(300);
		Assert.Equal("2", dmg.numText.text);
		Assert.Equal(2, Pref(PrefManager.BonusDamage));
		dmg.BuyAbilityBonus();
		Assert.Equal("3", dmg.numText.text);
		Assert.Equal(3, Pref(PrefManager.BonusDamage));
		Assert.Equal("100", money.text);
		spd.BuyAbilityBonus();
		Assert.Equal("2", spd.numText.text);
		Assert.Equal("100", money.text);
		// The video path grants the speed bonus only when focus returns, which the test triggers
		// by sending OnApplicationFocus(true).
		spd.PromoForAbilityBonus();
		spd.SendMessage("OnApplicationFocus", true);
		Assert.Equal("3", spd.numText.text);
		Assert.Equal(3, Pref(PrefManager.BonusAS));
		// SaveChanges writes the given count straight to the damage pref.
		SubMagazineAbilityBonuses.SaveChanges(tower_controller.Bonuses.Damage, 0);
		Assert.Equal(0, Pref(PrefManager.BonusDamage));
	}

	[Fact]
	public void PlayerUpgradeDoublesToMaxWithAchievement()
	{
		// Signs the local user in before the build, and the test then expects the max-bonus
		// achievement at 100.
		Social.localUser.Authenticate(ok => { });
		Build();
		// Each buy of upgrade 2 doubles its price and adds 10 points, running from 150 and +10% up
		// to 2400 and +50%. After the fifth buy the texts show "-" and "- MAX".
		string[] prices = { "300", "600", "1200", "2400", "-" }, bonuses = { "+ 20%", "+ 30%", "+ 40%", "+ 50%", "- MAX" };
		for (int i = 0; i < 5; i++)
		{
			player.IncreaseBonus(2);
			Assert.Equal(prices[i], player.pricesText[2].text);
			Assert.Equal(bonuses[i], player.bonusText[2].text);
		}
		// The five buys cost 150 + 300 + 600 + 1200 + 2400 = 4650, and 100000 - 4650 = 95350. A
		// sixth call at max costs nothing.
		Assert.Equal("95350", money.text);
		player.IncreaseBonus(2);
		Assert.Equal("95350", money.text);
		Assert.Equal(5, Pref(PrefManager.PlayerSteps + "_2"));
		Assert.Equal(50, Pref(PrefManager.PlayerBonus + "_2"));
		Assert.Equal(100, Host.achievements["YOUR_ACHIEVEMENT_ID_MAGAZINE_MAX_BONUS"]);
	}

	[Fact]
	public void PlayerUpgradesKeptAcrossVisits()
	{
		string xml = ((TextAsset)Resources.Load("magazine_info/magazine")).text;
		// Patches the XML so upgrade 0 starts at 4% and price 30 with 9 steps, which leaves room
		// for the eight buys below.
		Host.Register("magazine_info/magazine", new TextAsset(xml.Replace("bonus_0=\"5\" bonus_0_price=\"100\" bonus_0_steps=\"5\"", "bonus_0=\"4\" bonus_0_price=\"30\" bonus_0_steps=\"9\"")));
		Build();
		for (int i = 0; i < 8; i++) player.IncreaseBonus(0);
		for (int i = 0; i < 5; i++) player.IncreaseBonus(1);
		Assert.Equal("994", player.pricesText[0].text);
		Revisit();
		// After the revisit, upgrade 0 shows 4 + 8 × 4 = 36% with the same next price. Upgrade 1,
		// maxed by five buys, stays "-", and upgrade 2 is untouched.
		Assert.Equal(new[] { "994", "-", "150" }, player.pricesText.Select(t => t.text));
		Assert.Equal(new[] { "+ 36%", "- MAX", "+ 10%" }, player.bonusText.Select(t => t.text));
		// 100000 - 93874 = 6126 was spent in all. No achievement is recorded in this test, which
		// does not sign in.
		Assert.Equal("93874", money.text);
		Assert.Empty(Host.achievements);
	}

	[Fact]
	public void TowerUnlockOpensNextLockOnceAndIsSavedPerTower()
	{
		Social.localUser.Authenticate(ok => { });
		Build(1200);
		// Unlocking tower 0 costs 500 (1200 to 700). It then shows "-", deactivates its second
		// lock, saves 1 under TowerBonus_0_0 and reports the tower achievement.
		towers[0].IncreaseBonus(0);
		Assert.Equal("700", money.text);
		Assert.Equal("-", towers[0].pricesText[0].text);
		Assert.False(towers[0].Lock[1].activeSelf);
		Assert.Equal(1, Pref(PrefManager.TowerBonus + "_0_0"));
		Assert.Equal(100, Host.achievements["YOUR_ACHIEVEMENT_ID_TOWER_MAGAZINE_0"]);
		// None of these calls spend money: tower 0 is already bought, tower 1 has its first lock
		// active again, and tower 5 costs 800, more than the 700 left.
		towers[0].IncreaseBonus(0);
		towers[1].Lock[0].SetActive(true);
		towers[1].IncreaseBonus(0);
		towers[5].IncreaseBonus(0);
		Assert.Equal("700", money.text);
		Assert.Equal(new[] { "550", "800" }, new[] { towers[1].pricesText[0].text, towers[5].pricesText[0].text });
		// After reloading, tower 0 stays bought through its pref, while tower 1 still shows its
		// price and its second lock.
		Revisit();
		Assert.Equal("-", towers[0].pricesText[0].text);
		Assert.False(towers[0].Lock[1].activeSelf);
		Assert.Equal("550", towers[1].pricesText[0].text);
		Assert.True(towers[1].Lock[1].activeSelf);
	}
}
