/*
 * Checks combat: how towers choose and track targets, damage from rockets, volleys, snow, flame,
 * lightning and bombs, the tower menu's upgrades and sale, and timed damage and speed bonuses.
 * Towers come from level_factory with level-0 settings from level_loader, and still enemies have
 * 1000 lives by default, so a hit shows as the share of life left on the life line. Each test
 * builds a level, runs time, and reads life lines, tower angles, active pool children and animator
 * flags.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : Game
{
	static tower_controller Tower(int type, float x = 0, float y = 0)
	{
		gun_parametrs p = level_loader.towerParametrs[type][0];
		return level_factory.createTower(type, 0, Quaternion.identity, new Vector3(x, y), p.radius, p.damage, p.vFire, p.vBullet, p.price).GetComponent<tower_controller>();
	}

	// A still enemy of kind 0 tank, 1 plane, 2 ship.
	static Transform Enemy(int kind, float x, float y, float lives = 1000)
	{
		Transform e = level_factory.createEnemy(kind, 0, lives, 0, 10, 0);
		e.position = new Vector3(x, y);
		return e;
	}

	// The share of life left, as its life line shows it.
	static float Hp(Transform e)
	{
		Transform line = e.GetComponent<enemies_controller>().lifeLine;
		// Rounded to four places so exact values compare; while the line is hidden, the enemy
		// counts as unhurt.
		return (float)System.Math.Round(line.gameObject.activeSelf ? line.Find("live_cur").localScale.x : 1, 4);
	}

	static void Kill(Transform e) => e.GetComponent<enemies_controller>().deActivate();
	static float Angle(Component t) => (float)System.Math.Round(t.transform.eulerAngles.z, 2);
	static Transform[] Active(Transform group) => group.Cast<Transform>().Where(c => c.gameObject.activeSelf).ToArray();
	/// <summary>
	/// Whether a menu or radius is open, read from its animator's show flag.
	/// </summary>
	static bool Shown(Component c) => c.GetComponent<Animator>().GetBool("show");

	[Fact]
	public void TowerTurnsToTheNearestEnemyInRangeFiresAndDropsItWhenGone()
	{
		Level.Build();
		tower_controller t = Tower(0);
		// b at (100, 100) is nearest, about 141 away, against 150 for a and 180 for edge.
		Transform a = Enemy(0, 150, 0), b = Enemy(0, 100, 100), edge = Enemy(0, 0, -180);
		Run(0.1f);
		// The turn takes time: 20 degrees after 0.1 s, and 45, straight at b, after 0.2 s, when b
		// has taken a 2 percent hit.
		Assert.Equal((1f, 20f), (Hp(b), Angle(t)));
		Run(0.1f);
		Assert.Equal((0.98f, 1f, 45f), (Hp(b), Hp(a), Angle(t)));
		Transform[] fire = t.transform.Cast<Transform>().Where(c => c.name == "fire").ToArray();
		Assert.All(fire, f => Assert.True(f.gameObject.activeSelf));
		// The fire stretches to the target less 40: (sqrt(20000) - 40) / 100 ≈ 1.014.
		Assert.Equal((Mathf.Sqrt(20000) - 40) / 100, fire[0].localScale.x, 3);
		Kill(b);
		Run(1);
		Assert.Equal((0.98f, 0f), (Hp(a), Angle(t)));
		// Moved to 200, a is no longer hit; edge, 180 away, is never targeted, and the angle stays
		// 0.
		a.position = new Vector3(200, 0);
		Run(1);
		Assert.Equal((0.98f, 1f, 0f), (Hp(a), Hp(edge), Angle(t)));
	}

	[Fact]
	public void ShipsAndPlanesAreTargetedOnlyByTowersThatSeekThemAndRocketsHitThem()
	{
		Level.Build();
		tower_controller t1 = Tower(1), t7 = Tower(6, 600, 0);
		Transform plane = Enemy(1, 60, 0), ship = Enemy(2, 0, 100), tank = Enemy(0, -150, 0);
		Transform ship7 = Enemy(2, 650, 0), plane7 = Enemy(1, 600, 150), tank7 = Enemy(0, 600, -190);
		Run(0.8f);
		// Both towers face 90 degrees: t1 aims at the ship, passing over the nearer plane, and t7
		// at the plane, though its ship is nearer.
		Assert.Equal((90f, 90f), (Angle(t1), Angle(t7)));
		Assert.Equal(new[] { 1f, 0.96f, 1f, 1f, 0.98f, 1f }, new[] { plane, ship, tank, ship7, plane7, tank7 }.Select(Hp));
	}

	[Fact]
	public void RocketsSeekANewTargetAndVolleysBlastAnArea()
	{
		Level.Build();
		Tower(1);
		Transform a = Enemy(0, 200, 0), b = Enemy(0, 200, 100);
		Run(0.1f);
		Kill(a);
		Run(1);
		Assert.Equal(0.96f, Hp(b));

		Tower(4, 0, -400);
		Transform c = Enemy(0, 200, -400), d = Enemy(0, 220, -400), e = Enemy(0, 200, -480), p = Enemy(1, 200, -390);
		Run(0.05f);
		// The volley leaves holder 1 one rocket at a time: one after 0.05 s, three after 0.35 s.
		Assert.Single(Active(level_factory.rockets.GetChild(1)));
		Run(0.3f);
		Assert.Equal(3, Active(level_factory.rockets.GetChild(1)).Length);
		Run(1.5f);
		// The blast hits c and d, 20 apart, for 9 percent each, but not e, 80 below c, nor the
		// plane.
		Assert.Equal(new[] { 0.91f, 0.91f, 1f, 1f }, new[] { c, d, e, p }.Select(Hp));
		Assert.Empty(Active(level_factory.rockets.GetChild(1)));

		// A rocket that runs out of time short of its target flies again when the pool hands it on.
		foreach (Transform t in new[] { c, d, e, p }) Kill(t);
		// With 0.5 as the last argument, the rocket runs out short of its target 200 away and
		// hides; handed back with 3, it hits for 30 of 1000 lives.
		Transform near = Enemy(0, -600, 400), rocket = level_factory.createRocket(1, new Vector3(-800, 400), 0, near, 30, 0.5f);
		Run(3.1f);
		Assert.False(rocket.gameObject.activeSelf);
		Assert.Equal(rocket, level_factory.createRocket(1, new Vector3(-800, 400), 0, near, 30, 3));
		Run(1);
		Assert.Equal(0.97f, Hp(near));
	}

	[Fact]
	public void SnowSlowsAndFlameBurnsGroundAndWaterButNotAir()
	{
		Level.Build();
		EllipsoidParticleEmitter snow = Tower(2).transform.Find("snow").GetComponent<EllipsoidParticleEmitter>();
		EllipsoidParticleEmitter flame = Tower(3, 0, -400).transform.Find("fire").GetComponent<EllipsoidParticleEmitter>();
		Transform[] near = { Enemy(0, 60, 0), Enemy(2, 70, -20), Enemy(1, 80, 10) };
		Transform[] burnt = { Enemy(0, 60, -400), Enemy(2, 70, -420), Enemy(1, 80, -390) };
		Run(1.5f);
		// Snow tints ground and water enemies (red below 0.9), flame hurts them, and both leave
		// planes alone.
		Assert.Equal(new[] { true, true, false }, near.Select(n => n.GetComponent<SpriteRenderer>().color.r < 0.9f));
		Assert.Equal(new[] { true, true, false }, burnt.Select(n => Hp(n) < 0.9f));
		foreach (Transform n in near.Concat(burnt)) Kill(n);
		Run(2);
		Assert.Equal((false, 0, false, 0), (snow.emit, snow.particleCount, flame.emit, flame.particleCount));
	}

	[Fact]
	public void LightningChainsToANearSecondEnemyAndGoesOutWithItsTarget()
	{
		Level.Build();
		Tower(5);
		Transform a = Enemy(0, 100, 0), b = Enemy(2, 200, 50), c = Enemy(0, 100, -160);
		// b, a ship about 112 beyond a, takes half a's damage (1.5 against 3 percent); c, 160 from
		// a, takes none.
		Run(1.5f);
		Assert.Equal(new[] { 0.97f, 0.985f, 1f }, new[] { a, b, c }.Select(Hp));
		Transform[] flashes = Active(level_factory.flashTransform.GetChild(0));
		Assert.Equal(new[] { a, b }, flashes.Select(f => f.GetComponent<flash_bullet>().to));
		Kill(a);
		Run(0.1f);
		// Killing the first target puts out the whole chain within 0.1 s.
		Assert.Empty(Active(level_factory.flashTransform.GetChild(0)));
	}

	[Fact]
	public void BombBlastDamagesGroundAndWaterInsideItsRadiusOnly()
	{
		Level.Build();
		gun_parametrs p = level_loader.bombParametrs[0];
		Transform bomb = level_factory.createBomb(0, new Vector3(-300, 0), p.radius, p.damage, p.price);
		// The hit tank is 100 and the ship about 71 from the bomb; the missed tank is 121 away and
		// the plane is airborne. With 300 lives, 0.5 means 150 damage.
		Transform[] hit = { Enemy(0, -200, 0, 300), Enemy(2, -350, 50, 300) }, missed = { Enemy(0, -300, 121, 300), Enemy(1, -300, -50, 300) };
		Host.Frame();
		bomb.SendMessage("bang", 1f);
		Assert.Equal(new[] { 0.5f, 0.5f, 1f, 1f }, hit.Concat(missed).Select(Hp));
		Assert.False(bomb.gameObject.activeSelf);
		// One bang appears among holders 3 to 11, at the bomb's position with z -2.
		Transform bang = Assert.Single(Enumerable.Range(3, 9).SelectMany(i => Active(level_factory.bangs.GetChild(i))));
		Assert.Equal(new Vector3(-300, 0, -2), bang.position);
	}

	static (string, string, float, float, float, float, float, float) Menu(tower_menu m) => (m.updatePrice.text, m.deletePrice.text, R(m.level.fillAmount),
		R(m.damage.fillAmount), R(m.speed.fillAmount), R(m.levelUpdate.fillAmount), R(m.damageUpdate.fillAmount), R(m.speedUpdate.fillAmount));
	static float R(float v) => (float)System.Math.Round(v, 4);
	static Transform Only(int type, int level) => Assert.Single(Active(level_factory.towers.GetChild(type).GetChild(level)));

	[Fact]
	public void TowerMenuShowsTheBarsUpgradesForMoneyAndSellsForHalf()
	{
		Level lv = Level.Build();
		tower_menu m = lv.towerMenu;
		tower_controller t = Tower(0, -300, 100);
		t.SendMessage("OnMouseDown");
		Assert.True(Shown(m) && Shown(t.radius.parent));
		// A level-0 tower costs 120 to upgrade and sells for 50; its level bar is empty.
		Assert.Equal((("120", "50", 0f, 0.125f, 0.15f, 0.5f, 0.1875f, 0.18f), "Tower 0"), (Menu(m), m.towerName.text));
		interface_controller.setMoney(119);
		// 119 is short of 120: the menu closes and nothing changes.
		m.updateTower();
		Assert.Equal((false, true, "119"), (Shown(m), t.gameObject.activeSelf, lv.money.text));
		interface_controller.setMoney(300);
		t.SendMessage("OnMouseDown");
		// 300 - 120 leaves 180; a level-1 tower replaces the old one in place and the menu moves
		// to it.
		m.updateTower();
		Transform up = Only(0, 1);
		Assert.Same(up, m.tower);
		Assert.Equal((false, new Vector3(-300, 100), "180", true), (t.gameObject.activeSelf, up.position, lv.money.text, Shown(m)));
		Assert.Equal(("180", "120", 0.5f, 0.1875f, 0.18f, 1f, 0.2812f, 0.21f), Menu(m));
		// The next upgrade costs all 180 and shows MAX with empty update bars; one more update
		// only closes the menu.
		m.updateTower();
		Assert.Equal(("MAX", "180", 1f, 0.2812f, 0.21f, 0f, 0f, 0f), Menu(m));
		Assert.Equal((Only(0, 2), "0"), (m.tower, lv.money.text));
		m.updateTower();
		Assert.False(Shown(m));
		m.tower.SendMessage("OnMouseDown");
		// Selling the top tower hides it and pays 180.
		m.deleteTower();
		Assert.Equal((false, false, "180"), (Shown(m), m.tower.gameObject.activeSelf, lv.money.text));
	}

	[Fact]
	public void TowerMenuIgnoresTapsUnderMenusAndClosesOnATapElsewhere()
	{
		Level lv = Level.Build();
		tower_menu m = lv.towerMenu;
		tower_controller t = Tower(4, -300, 100);
		game_menu_interface.isGameMenuActive = true;
		// Taps are ignored while the game menu or the win menu is up.
		t.SendMessage("OnMouseDown");
		game_menu_interface.isGameMenuActive = false;
		WinGameMenu.IsShow = true;
		t.SendMessage("OnMouseDown");
		Assert.False(Shown(m));
		WinGameMenu.IsShow = false;
		t.SendMessage("OnMouseDown");
		Assert.Equal(0.15f, m.speed.fillAmount);
		Host.MouseDown(0, new Vector2(300, 300));
		Host.Frame();
		Host.MouseDown(0, new Vector2(1180, 360));
		Host.Frame();
		Assert.True(Shown(m) && Shown(t.radius.parent));
		Host.MouseDown(0, new Vector2(300, 300));
		Host.Frame();
		Assert.False(Shown(m) || Shown(t.radius.parent));
	}

	static SpecialBonusButton Bonus(Level lv, tower_controller.Bonuses kind)
	{
		GameObject go = Level.Obj("bonus", lv.canvas);
		// Each button reloads in 1 s and gets a reload image, a count text and a hidden text
		// object.
		return Level.Add<SpecialBonusButton>(go, b => { (b.bonus, b.timeReloading) = (kind, 1);
			(b.reloadImage, b.numBonusText, b.textBonusObject) = (Level.Add<Image>(Level.Obj("reload", go)), Level.Add<Text>(Level.Obj("num", go)), Level.Obj("text", go, active: false)); });
	}

	[Fact]
	public void BonusDoublesTheTowersDamageForItsReloadTime()
	{
		PrefManager.SetPref(PrefManager.BonusDamage, 2);
		Social.localUser.Authenticate(ok => { });
		Level lv = Level.Build();
		tower_controller t0 = Tower(0), t3 = Tower(3, 300, 0), sold = Tower(1, -300, 0);
		sold.deleteTower();
		SpecialBonusButton b = Bonus(lv, tower_controller.Bonuses.Damage);
		Host.Frame();
		Assert.Equal("2", b.numBonusText.text);
		// One press uses a bonus, shows the text, reports the achievement at 100 and doubles
		// active towers' damage: t0 0.125 to 0.25, t3 0.5 to 1; the sold tower reads 0.25
		// throughout.
		b.SendMessage("OnMouseDown");
		Assert.Equal(("1", 1, 100.0, true), (b.numBonusText.text, PrefManager.GetIntPref(PrefManager.BonusDamage), Host.achievements["YOUR_ACHIEVEMENT_ID_BONUS_BUTTON"], b.textBonusObject.activeSelf));
		Assert.Equal((0.25f, 1f, 0.25f), (R(t0.getDamageAmount()), R(t3.getDamageAmount()), R(sold.getDamageAmount())));
		Run(0.5f);
		// The image fills over the 1 s reload; once full, damage is back to normal.
		Assert.Equal(0.5f, b.reloadImage.fillAmount, 1);
		Run(0.55f);
		Assert.Equal(1f, b.reloadImage.fillAmount, 1);
		Assert.Equal((0.125f, 0.5f, 0.25f), (R(t0.getDamageAmount()), R(t3.getDamageAmount()), R(sold.getDamageAmount())));
	}

	[Fact]
	public void SpeedBonusIsRefusedWhenPausedWonReloadingOrNoneLeft()
	{
		PrefManager.SetPref(PrefManager.BonusAS, 2);
		Level lv = Level.Build();
		tower_controller t = Tower(1);
		SpecialBonusButton b = Bonus(lv, tower_controller.Bonuses.Speed);
		Host.Frame();
		lv.controls.pauseGame();
		// Paused, and then with the win menu shown, presses are refused: two remain, speed stays
		// 0.08.
		b.SendMessage("OnMouseDown");
		lv.controls.playGame();
		WinGameMenu.IsShow = true;
		b.SendMessage("OnMouseDown");
		WinGameMenu.IsShow = false;
		Assert.Equal(("2", 0.08f), (b.numBonusText.text, R(t.getSpeedAmount())));
		b.SendMessage("OnMouseDown");
		Run(0.5f);
		// A press during the reload is refused: one bonus remains, speed is doubled to 0.16, and
		// no achievement is recorded.
		b.SendMessage("OnMouseDown");
		Assert.Equal(("1", 0.16f, 0), (b.numBonusText.text, R(t.getSpeedAmount()), Host.achievements.Count));
		Run(0.6f);
		b.SendMessage("OnMouseDown");
		Run(1.1f);
		// The second bonus has run out, none remain, this press does nothing and speed is back to
		// 0.08.
		b.SendMessage("OnMouseDown");
		Assert.Equal(("0", 0, 0.08f), (b.numBonusText.text, PrefManager.GetIntPref(PrefManager.BonusAS), R(t.getSpeedAmount())));
	}
}
