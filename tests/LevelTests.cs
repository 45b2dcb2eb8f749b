/*
 * Drives the level scene that Level.Build assembles, one fresh game per test. The tests cover
 * preloading, reading the level file, wave spawns and countdowns, enemy routes, slowing and
 * damage, tower and bomb placement through the gun buttons, and camera drag, zoom and time scale.
 * Inputs go in as static state, SendMessage calls, direct controller calls, and touches or mouse
 * events handed to Host. Frames then advance with Run or Host.Frame, and the tests read back
 * labels, pools under level_factory and the static enemy lists. The helpers at the top wrap those
 * reads; Place, Drag and Pinch wrap the inputs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Game
{
	/// <summary>
	/// Rounds through double so float results of arithmetic compare equal to literals.
	/// </summary>
	static float R(float v, int digits = 5) => (float)Math.Round(v, digits);
	static List<Transform> Tanks => tank_controller.currentTanks;
	/// <summary>
	/// ToList makes a snapshot, so loops that kill enemies don't change the list they walk.
	/// </summary>
	static List<Transform> Enemies => Tanks.Concat(plane_controller.currentPlanes).Concat(ship_controller.currentShips).ToList();
	static life_line Line(Transform enemy) => enemy.GetComponent<enemies_controller>().lifeLine.GetComponent<life_line>();
	static IEnumerable<Transform> Kids(Transform t) => t.Cast<Transform>();
	/// <summary>
	/// The pool nests tower type, then level, then instances; only active instances count as
	/// placed.
	/// </summary>
	static List<Transform> ActiveTowers() =>
		Kids(level_factory.towers).SelectMany(Kids).SelectMany(Kids).Where(t => t.gameObject.activeSelf).ToList();
	static string Price(Level lv, int button) => lv.buttons.transform.GetChild(button).Find("Text").GetComponent<Text>().text;
	static bool Shown(Level lv, int kind, int road = 0) => lv.roadTrails.transform.GetChild(kind).GetChild(road).gameObject.activeSelf;

	/// <summary>
	/// SendMessage calls OnMouseDown on the button's scripts directly, with no raycast.
	/// </summary>
	static void Tap(Level lv, int button) => lv.buttons.transform.GetChild(button).SendMessage("OnMouseDown");

	// Taps a gun button, waits for the icon to arm, and releases over the screen point.
	static void Place(Level lv, int button, Vector2 screen, float wait = 0.15f, Action before = null)
	{
		Tap(lv, button);
		// The 0.15 s default lets the icon arm; the refusal test uses 0.05 s and expects no tower
		// and no charge.
		Run(wait);
		before?.Invoke();
		Host.MouseUp(0, screen);
		Host.Frame();
	}

	[Fact]
	public void PreloadCountsUpAndOpensTheChosenLevel()
	{
		// Level 1 stage 0 is given level 0 stage 1's file, so the loader has a level 1 to open.
		Host.Register("level_info/level_1_0", Resources.Load("level_info/level_0_1"));
		PreLoadSceneController.idLevel = 1;
		PreLoadSceneController pre = Add<PreLoadSceneController>("Loader");
		pre.text = Add<Text>("Percent");
		var shown = new List<string>();
		Level lv = null;
		// Build runs from the sceneLoaded handler with run false; its Starts run on the extra
		// frame after the loop.
		Action<Scene, LoadSceneMode> build = (s, m) => lv = Level.Build(1, 0, false);
		SceneManager.sceneLoaded += build;
		try
		{
			for (int i = 0; i < 120 && Scene != "1_level"; i++)
			{
				Host.Frame();
				// Records only changes of the percent label, so the sequence has no repeats.
				if (shown.LastOrDefault() != pre.text.text) shown.Add(pre.text.text);
			}
			Host.Frame();
		}
		finally { SceneManager.sceneLoaded -= build; }
		Assert.Equal(new[] { "0%", "30%", "60%", "99%" }, shown);
		Assert.Equal("1_level", Scene);
		Assert.Equal("350", lv.money.text);
	}

	[Fact]
	public void SetupReadsTheLevelAndFillsThePools()
	{
		Level lv = Level.Build();
		// Level 0 stage 0's file: 20 lives, 300 money and two waves.
		Assert.Equal(("20", "300", "1/2"), (lv.life.text, lv.money.text, lv.wave.text));
		Assert.Equal(("100", "150", "180", "60"), (Price(lv, 0), Price(lv, 1), Price(lv, 6), Price(lv, 8)));
		Transform closed = lv.buttons.transform.GetChild(7);
		Assert.True(closed.Find("Close").gameObject.activeSelf && !closed.Find("Tower").gameObject.activeSelf);
		Assert.True(lv.buttons.transform.GetChild(6).Find("Air").gameObject.activeSelf);
		// Tower 0's pool holds seven instances for each of its first three levels and none for the
		// last three.
		Assert.Equal(new[] { 7, 7, 7, 0, 0, 0 }, Kids(level_factory.towers.GetChild(0)).Select(l => l.childCount));
		Assert.Equal((3, 30, 20), (level_factory.bombs.GetChild(0).childCount, level_factory.bangs.GetChild(0).childCount, level_factory.bangs.GetChild(11).childCount));
		Assert.Equal(8, lv.gunIco.transform.childCount);
		Assert.Empty(ActiveTowers());
		Assert.Equal(new[] { 156f, 104f, 195f, 325f }, level_loader.enemyLines.Select(l => R(l.lives, 3)));
		// 458 is also the money the win test ends with after every kill.
		Assert.Equal((458, 2), (interface_controller.totalMoney, interface_controller.maxWave));
	}

	[Fact]
	public void SetupAppliesPlayerBonusesShopUnlocksAndUnrealLives()
	{
		// Under de-DE the decimal separator is a comma; the expected values show the level's
		// decimals are still read correctly.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		PrefManager.SetPref(PrefManager.PlayerBonus, 0, 10);
		PrefManager.SetPref(PrefManager.RewardBonusDmg, 5);
		PrefManager.SetPref(PrefManager.PlayerBonus, 1, 20);
		PrefManager.SetPref(PrefManager.TowerBonus, 1, 0, 1);
		GameParametrs.DIFFICULT = -1;
		Level.Build();
		List<List<gun_parametrs>> p = level_loader.towerParametrs;
		// Tower 1 level 3's damage carries a 15% bonus: 115*1.15 = 132.25.
		Assert.Equal((23f, 150f, R(115 * 1.15f)), (R(p[0][0].damage), level_loader.bombParametrs[0].damage, R(p[1][3].damage)));
		Assert.Equal((1.8f, 2f, 0.5f), (R(p[0][0].vFire), p[2][0].vFire, p[4][0].vFire));
		// Tower 0 keeps three levels and tower 1 gets four, so tower 0's fourth-level pool is
		// empty and tower 1's holds seven.
		Assert.Equal((3, 4, 0, 7), (p[0].Count, p[1].Count, level_factory.towers.GetChild(0).GetChild(3).childCount, level_factory.towers.GetChild(1).GetChild(3).childCount));
		// With DIFFICULT -1 the first line's lives come out 192, against 156 at the default
		// difficulty.
		Assert.Equal(192f, R(level_loader.enemyLines[0].lives));
	}

	[Fact]
	public void NextStageRebuildsTheTowersKeptAtTheWin()
	{
		Level lv = Level.Build();
		// The third argument comes back from GetR after the rebuild: 240 for the second tower.
		level_factory.createTower(0, 0, Quaternion.identity, new Vector3(-300, 100), 180, 20, 1.5f, 0, 100);
		level_factory.createTower(1, 1, Quaternion.Euler(0, 0, 90), new Vector3(200, -50), 240, 60, 1, 4.5f, 170);
		// Win keeps the towers; loading the scene and building stage 1 recreates them in the same
		// pool, position and rotation.
		lv.winMenu.GetComponent<WinGameMenu>().Win();
		SceneManager.LoadScene("0_level");
		Host.Frame();
		lv = Level.Build(0, 1);
		Assert.Equal("350", lv.money.text);
		List<Transform> kept = ActiveTowers();
		Assert.Equal(2, kept.Count);
		Assert.Equal((new Vector3(-300, 100, 0), new Vector3(200, -50, 0)), (kept[0].position, kept[1].position));
		Assert.Same(level_factory.towers.GetChild(0).GetChild(0), kept[0].parent);
		Assert.Same(level_factory.towers.GetChild(1).GetChild(1), kept[1].parent);
		Assert.Equal(90f, kept[1].eulerAngles.z, 2);
		Assert.Equal(240f, kept[1].GetComponent<tower_controller>().GetR());
	}

	[Fact]
	public void WavesSpawnByLineAndTimeAndEndInAWin()
	{
		Level lv = Level.Build();
		Transform roads = GameObject.Find("level/roads").transform;
		Assert.Equal(new[] { "ground road", "air road", "ship road" }, Kids(roads).Select(r => r.name));
		Assert.All(Kids(roads).SelectMany(Kids), r => Assert.True(r.childCount > 10));
		// Stage 0 shows only the ground and air trails of road 0; the ship trail appears later,
		// during the second wave.
		Assert.True(Shown(lv, 0) && Shown(lv, 1) && !Shown(lv, 2) && !Shown(lv, 0, 1));
		Run(3);
		Assert.Empty(Enemies);
		// Nothing spawns before startLines. After it, the countdown closes within 0.9 s and the
		// first tank comes between 0.9 and 1.1 s.
		lv.controls.startLines();
		Run(0.9f);
		Assert.True(lv.timer.GetComponent<Animator>().GetBool("Close") && !Shown(lv, 0));
		Assert.Empty(Enemies);
		Run(0.2f);
		Assert.Single(Tanks);
		Run(4);
		Assert.Equal((3, 1), (Tanks.Count, plane_controller.currentPlanes.Count));
		int kills = 0;
		var timer = new HashSet<string>();
		bool shipRoad = false;
		// Each 1/30 s frame kills every live enemy, counting kills, until the win menu opens.
		// Between waves the timer label counts down from 10 to 1.
		for (float t = 0; t < 60 && !lv.winMenu.activeSelf; t += 1 / 30f)
		{
			foreach (Transform e in Enemies) { Line(e).setDamage(1e6f); kills++; }
			Host.Frame(1 / 30f);
			timer.Add(lv.timer.transform.GetChild(1).GetComponent<Text>().text);
			shipRoad |= Shown(lv, 2);
		}
		// Eleven kills over two waves.
		Assert.Equal((11, "2/2", "458"), (kills, lv.wave.text, lv.money.text));
		Assert.True(timer.Contains("10") && timer.Contains("1") && shipRoad);
		Assert.True(lv.winMenu.activeSelf && WinGameMenu.IsShow);
	}

	[Fact]
	public void StartDuringTheCountdownSendsTheNextWaveAtOnce()
	{
		Level lv = Level.Build();
		lv.controls.startLines();
		// Kills until wave 2/2 shows, at which point the countdown before it is running.
		Run(20, 1 / 30f, () =>
		{
			foreach (Transform e in Enemies) Line(e).setDamage(1e6f);
			return lv.wave.text == "2/2";
		});
		Run(1.5f);
		Text time = lv.timer.transform.GetChild(1).GetComponent<Text>();
		// 1.5 s into the countdown the label reads 9; start then sends the wave at once and the
		// label stays at 9.
		Assert.Equal(("9", false), (time.text, lv.timer.GetComponent<Animator>().GetBool("Close")));
		lv.controls.startLines();
		Host.Frame();
		Assert.Single(Tanks);
		Assert.True(lv.timer.GetComponent<Animator>().GetBool("Close"));
		// The sent wave keeps its own timing: a second tank by 1.6 s, and a ship only after a
		// further 0.5 s.
		Run(1.6f);
		Assert.Equal(2, Tanks.Count);
		Assert.Empty(ship_controller.currentShips);
		Run(0.5f);
		Assert.Single(ship_controller.currentShips);
		Assert.Equal("9", time.text);
	}

	[Fact]
	public void EnemiesTakeAlternateRoutesSlowRecoverAndCostALifeAtTheEnd()
	{
		Level lv = Level.Build();
		lv.controls.startLines();
		Run(4, 1 / 60f, () => Tanks.Count == 2);
		Transform a = Tanks[0], b = Tanks[1];
		// The two tanks take the two ground routes of road 0, starting at y 250 and 300.
		Assert.Equal(new[] { 250f, 300f }, new[] { R(a.position.y, 0), R(b.position.y, 0) }.OrderBy(y => y));
		float x = a.position.x;
		Run(1);
		// Normal speed is 60 units a second.
		Assert.Equal(60, a.position.x - x, 0);
		a.GetComponent<enemies_controller>().slow(0.6f);
		a.GetComponent<enemies_controller>().slow(0.6f);
		Host.Frame();
		x = a.position.x;
		Host.Frame(0.05f);
		// After two slows of 0.6, the tank covers 1.5 units in 0.05 s, which is 30 units/s, half
		// the normal speed, and it is tinted blue.
		Assert.Equal(1.5f, a.position.x - x, 1);
		Color c = a.GetComponent<SpriteRenderer>().color;
		Assert.True(c.r < 0.55f && c.b == 1);
		Run(3);
		// Within 3 s the tank is white again and back to 60 units/s.
		Assert.Equal(Color.white, a.GetComponent<SpriteRenderer>().color);
		x = a.position.x;
		Run(1);
		Assert.Equal(60, a.position.x - x, 0);

		// With one life left, the next enemy to reach a route end opens the lose menu, shows 0
		// lives and stops time while a plane is still flying.
		interface_controller.life = 1;
		Run(40, 1 / 18f, () => lv.loseMenu.activeSelf);
		Assert.True(lv.loseMenu.activeSelf);
		Assert.Equal(("0", 0f), (lv.life.text, Time.timeScale));
		Assert.Single(plane_controller.currentPlanes);
	}

	[Fact]
	public void EnemiesCanBeSentFirstOnALaterRoadAndFollowEachOtherOnALoneRoute()
	{
		// Each line sends two enemies of type t on road r: ground on road 3, air and water on road
		// 2.
		string line = "<enemy type='{0}' subType='0' road='{1}' lives='10' speed='1' price='1' timeStart='0' timeDelta='1' num='2' waitPrevious='false' last='{2}'/>";
		Host.Register("level_info/level_0_0", new TextAsset("<level><start life='20' money='300'/><percentDif max='1' percent='0' unreal='1'/>"
			+ string.Format(line, 0, 3, "false") + string.Format(line, 1, 2, "false") + string.Format(line, 2, 2, "true") + "</level>"));
		Level lv = Level.Build(run: false);
		// Removes each cluster's second route before any Start, so both enemies of a line must
		// follow the lone route.
		foreach (Transform kind in lv.road.transform) foreach (Transform cluster in kind) cluster.GetChild(1).SetParent(null);
		Host.Frame();
		Assert.True(Shown(lv, 0, 3) && Shown(lv, 1, 2) && Shown(lv, 2, 2) && !Shown(lv, 0));
		lv.controls.startLines();
		Host.Frame();
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Tanks.Count, plane_controller.currentPlanes.Count, ship_controller.currentShips.Count });
		// Start y per road: ground 250-3*30 = 160, air 400-2*30 = 340, water -450-2*30 = -510.
		Assert.Equal(new[] { 160f, 340f, -510f }, new[] { Tanks[0], plane_controller.currentPlanes[0], ship_controller.currentShips[0] }.Select(e => R(e.position.y, 0)));
		Run(1.1f);
		Assert.Equal(new[] { 2, 2, 2 }, new[] { Tanks.Count, plane_controller.currentPlanes.Count, ship_controller.currentShips.Count });
	}

	[Fact]
	public void LifeLineShowsDamageSmokesAndPaysAndExplodesOnAKill()
	{
		Level lv = Level.Build();
		lv.controls.startLines();
		Run(2, 1 / 60f, () => Tanks.Count == 1);
		Transform tank = Tanks[0];
		life_line line = Line(tank);
		Transform smoke = tank.Find("smoke").GetChild(0);
		// setDamage returns true while the tank lives. With 156 lives, 15.6 shows the bar without
		// smoke; 39 in total is a quarter, which leaves the bar at 0.75 and turns the smoke on.
		Assert.True(line.setDamage(15.6f));
		Assert.True(line.gameObject.activeSelf && !smoke.gameObject.activeSelf);
		Assert.True(line.setDamage(23.4f));
		Assert.Equal(0.75f, line.transform.Find("live_cur").localScale.x, 3);
		Assert.True(smoke.gameObject.activeSelf);
		Assert.Equal(7.5f, smoke.GetComponent<EllipsoidParticleEmitter>().minEmission, 3);
		// The bar hides some time after the last hit, within 2.2 s.
		Run(2.2f);
		Assert.False(line.gameObject.activeSelf);
		int left = road_controller.currentWaveEnemiesCount;
		Vector3 at = tank.position;
		// A kill returns false. It pays 10 (300 to 310), lowers the wave count, hides the tank and
		// shows one bang from pools 7 and up at its position.
		Assert.False(line.setDamage(200));
		Assert.False(tank.gameObject.activeSelf);
		Assert.DoesNotContain(Tanks, t => t == tank);
		Assert.Equal(("310", left - 1), (lv.money.text, road_controller.currentWaveEnemiesCount));
		Transform bang = Kids(level_factory.bangs).Skip(7).SelectMany(Kids).Single(g => g.gameObject.activeSelf);
		Assert.Equal(new Vector2(at.x, at.y), (Vector2)bang.position);
		Assert.DoesNotContain(Kids(level_factory.bangs).Take(7).SelectMany(Kids), g => g.gameObject.activeSelf);
	}

	[Fact]
	public void GunButtonPlacesATowerAndTakesTheMoney()
	{
		Level lv = Level.Build();
		Vector2 screen = new Vector2(500, 400);
		Vector3 world = lv.main.ScreenToWorldPoint(screen);
		Place(lv, 0, screen);
		Transform tower = Assert.Single(ActiveTowers());
		Assert.Equal(new Vector3(world.x, world.y, 0), tower.position);
		Assert.Same(level_factory.towers.GetChild(0).GetChild(0), tower.parent);
		Assert.Equal(("200", "Tower 0"), (lv.money.text, tower.GetComponent<tower_controller>().nameTower.text));
		// The radius sprite is 100 units, so scale is radius*2/100: 180 gives 3.6.
		Assert.Equal(180 * 2 / 100f, tower.Find("radius/radius").localScale.x, 3);
		Assert.False(lv.gunIco.transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void TowersAreRefusedTooCloseOverTheLevelUnaffordableOrReleasedEarly()
	{
		Level lv = Level.Build();
		// World units per screen pixel at camera size 500.
		float unit = 1000f / 720;
		Place(lv, 0, new Vector2(500, 400));
		// A tower 90 units away is refused and one 95 away is accepted, so the minimum gap lies
		// between; each accepted tower costs 100.
		Place(lv, 0, new Vector2(500 + 90 / unit, 400));
		Assert.Single(ActiveTowers());
		Place(lv, 0, new Vector2(500, 400 + 95 / unit));
		Assert.Equal((2, "100"), (ActiveTowers().Count, lv.money.text));

		GameObject ico = lv.gunIco.transform.GetChild(0).gameObject;
		Collider2D block = lv.block.GetComponent<Collider2D>(), tower = ActiveTowers()[0].GetComponent<Collider2D>();
		// Over the level block the tower is refused; over another tower's collider it is accepted.
		Place(lv, 0, new Vector2(900, 200), before: () => ico.SendMessage("OnTriggerEnter2D", block));
		Assert.Equal(2, ActiveTowers().Count);
		Place(lv, 0, new Vector2(900, 200), before: () => { ico.SendMessage("OnTriggerExit2D", block); ico.SendMessage("OnTriggerEnter2D", tower); });
		Assert.Equal((3, "0"), (ActiveTowers().Count, lv.money.text));
		// With no money left, placement is refused.
		Place(lv, 0, new Vector2(200, 600));
		interface_controller.setMoney(500);
		// Released after 0.05 s: nothing is placed or paid, and the placed towers' bounds show
		// while the icon is held and hide afterwards.
		Place(lv, 1, new Vector2(200, 150), 0.05f, () => Assert.All(ActiveTowers(), t => Assert.True(t.Find("bound").gameObject.activeSelf)));
		Assert.Equal((3, "500"), (ActiveTowers().Count, lv.money.text));
		Assert.All(ActiveTowers(), t => Assert.False(t.Find("bound").gameObject.activeSelf));
	}

	[Fact]
	public void BombsArePlacedAboveThePanelAndNotWhilePausedOrWon()
	{
		Level lv = Level.Build();
		// y 30 px lies on the bottom panel, so no bomb; y 300 drops one at z -1, playing bomb_fall
		// and costing 60 (300 to 240).
		Place(lv, 8, new Vector2(640, 30));
		Assert.DoesNotContain(Kids(level_factory.bombs.GetChild(0)), b => b.gameObject.activeSelf);
		Place(lv, 8, new Vector2(640, 300));
		Transform bomb = Kids(level_factory.bombs.GetChild(0)).Single(b => b.gameObject.activeSelf);
		Assert.Equal((-1f, true, "240"), (bomb.position.z, bomb.GetComponent<Animation>().IsPlaying("bomb_fall"), lv.money.text));

		// A tap while paused, a tap on closed button 7 and a tap while the win shows each leave no
		// icon active.
		lv.controls.pauseGame();
		Tap(lv, 8);
		lv.controls.playGame();
		Tap(lv, 7);
		WinGameMenu.IsShow = true;
		Tap(lv, 0);
		Assert.DoesNotContain(Kids(lv.gunIco.transform), i => i.gameObject.activeSelf);
	}

	[Fact]
	public void CameraDragsAndZoomsWithinTheGrass()
	{
		Level lv = Level.Build();
		Transform cam = lv.main.transform;
		// The view starts at the grass's left edge: half width 500*16/9 ≈ 888.9, so x =
		// -1000+888.9 = -111.1.
		Assert.Equal((-1000 + 500 * 16 / 9f, 0f, 500f), (cam.position.x, cam.position.y, lv.main.orthographicSize));
		Drag(new Vector2(540, 360), 3);
		// The finger moves 100 px left and the camera moves 100*1000/720 ≈ 138.9 units right.
		Assert.Equal(-1000 + 500 * 16 / 9f + 100 * 1000 / 720f, cam.position.x, 1);
		Drag(new Vector2(300, 100), 5);
		// A far drag stops at the right edge, 1000-888.9 = 111.1, and at the top, 600-500 = 100.
		Assert.Equal((1000 - 500 * 16 / 9f, 100f), (cam.position.x, cam.position.y));
		Pinch(10, 20);
		Assert.Equal(300f, lv.main.orthographicSize);
		Drag(new Vector2(100, 360), 8);
		// At size 300 the right edge is 1000-300*16/9 ≈ 466.7.
		Assert.Equal(1000 - 300 * 16 / 9f, cam.position.x, 1);
		Pinch(-10, 20);
		// Zooming out stops where the view is as wide as the grass, 562.5. The view is then held
		// at x 0 and at y 600-562.5 = 37.5.
		Assert.Equal(2000 / 2f / (16 / 9f), lv.main.orthographicSize, 2);
		Assert.Equal((0f, 37.5f), (R(cam.position.x, 2), R(cam.position.y, 2)));
	}

	[Fact]
	public void CameraHoldsStillWhileAGunIsChosenOrTheWinShowsAndSetsTheTimeSteps()
	{
		Level lv = Level.Build();
		Transform cam = lv.main.transform;
		Vector3 at = cam.position;
		Tap(lv, 0);
		Drag(new Vector2(540, 360), 3);
		Pinch(10, 5);
		Assert.Equal((at, 500f), (cam.position, lv.main.orthographicSize));
		lv.gunIco.transform.GetChild(0).gameObject.SetActive(false);
		WinGameMenu.IsShow = true;
		Drag(new Vector2(540, 360), 3);
		Assert.Equal(at, cam.position);
		camera_controller.SetTimeScale(0);
		// SetTimeScale divides the step times by the scale: 1/120 and 1/36 at 2. At 0 they stay at
		// the 1x values 1/60 and 1/18.
		Assert.Equal((0f, R(1 / 60f), R(1 / 18f)), (Time.timeScale, R(Time.fixedDeltaTime), R(Time.maximumDeltaTime)));
		camera_controller.SetTimeScale(2);
		Assert.Equal((2f, R(1 / 120f), R(1 / 36f)), (Time.timeScale, R(Time.fixedDeltaTime), R(Time.maximumDeltaTime)));
	}

	// One finger from the centre to a screen point, held there for some frames.
	static void Drag(Vector2 to, int frames)
	{
		// The touch begins at the centre, moves to the target for the given number of frames, then
		// ends; each state is given before the next frame.
		Host.Touches(new Touch { position = new Vector2(640, 360), phase = TouchPhase.Began });
		for (int i = 0; i <= frames; i++)
		{
			Host.Frame();
			Host.Touches(new Touch { position = to, phase = i < frames ? TouchPhase.Moved : TouchPhase.Ended });
		}
		Host.Frame();
	}

	// Two fingers 600 px apart, each moving step pixels a frame outward (positive: zoom in) or inward.
	static void Pinch(float step, int frames)
	{
		for (int i = 1; i <= frames; i++)
		{
			// d is half the spread: with step 10 the fingers are 620 apart on the first frame and
			// 640 on the second.
			float d = 300 + step * i;
			Host.Touches(new Touch { position = new Vector2(640 - d, 360), deltaPosition = new Vector2(-step, 0), phase = TouchPhase.Moved },
				new Touch { position = new Vector2(640 + d, 360), deltaPosition = new Vector2(step, 0), phase = TouchPhase.Moved, fingerId = 1 });
			Host.Frame();
		}
		Host.Frame();
	}
}
