/*
 * Builds a level scene in code. Build first sets the level and stage ids and calls Prefabs, which
 * registers tower, enemy, rocket, bang, bomb, trail and interface prefabs and the language table
 * under their Resources paths. It then makes the interface canvas, level art, both cameras, road
 * checkpoints and controllers, and wires their fields together. Obj and Add are the building
 * blocks for every step: Obj makes a named, positioned child, and Add attaches a component and
 * lets a lambda set its fields. All wiring happens before the first Host.Frame, so the scripts'
 * Starts see filled fields and registered prefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A level scene as its scene holds it, and the prefabs, language table and font Resources.Load asks for;
// blank art in world units: level 2000x1200 centred at 0, towers 80 wide, camera size 500 (300..562).
public class Level
{
	/// <summary>
	/// Handles to the built objects, so tests can read labels, press controls and check visibility
	/// without searching the hierarchy.
	/// </summary>
	public GameObject canvas, buttons, fade, winMenu, loseMenu, gameMenu, timer, level, block, gunIco, roadTrails, towerMenuObj;
	public GameObject menu, stop, play, accelOn, accelOff, start, settings;
	public Text money, wave, life;
	public Camera ui, main;
	public camera_controller cam;
	public road_controller road;
	public tower_menu towerMenu;
	public game_interface controls;
	public interface_controller counters;

	/// <summary>
	/// Component type for each tower index; Prefabs registers four level prefabs for each entry, so
	/// index 6 is path tower_6 with Tower7_controller.
	/// </summary>
	public static readonly Type[] Towers = { typeof(tower0_controller), typeof(tower1_controller), typeof(tower2_controller),
		typeof(tower3_controller), typeof(tower4_controller), typeof(tower5_controller), typeof(Tower7_controller) };
	// Route points (x, y pairs), two routes a road: ground, air, water; roads 0..3, each 30 lower.
	public static readonly float[][][] Routes = {
		new[] { new float[] { -1000, 250, -200, 250, -200, -250, 1000, -250 }, new float[] { -1000, 300, -150, 300, -150, -200, 1000, -200 } },
		new[] { new float[] { -1100, 400, 1100, 400 }, new float[] { -1100, 450, 1100, 350 } },
		new[] { new float[] { -1100, -450, 1100, -450 }, new float[] { -1100, -500, 1100, -400 } } };

	/// <summary>
	/// The texture is a tenth of the size in pixels, and 0.1 pixels per unit scales it back:
	/// Art(80, 80) is an 8x8 texture drawn 80 units wide.
	/// </summary>
	public static Sprite Art(float w, float h) =>
		Sprite.Create(new Texture2D((int)(w / 10), (int)(h / 10)), new Rect(0, 0, w / 10, h / 10), new Vector2(0.5f, 0.5f), 0.1f);

	// Builds the scene for level/stage (PreLoadSceneController's ids); with run, one frame runs its Starts.
	public static Level Build(int level = 0, int stage = 0, bool run = true)
	{
		// Set before any object exists, so the scene's Starts see the chosen level and stage.
		PreLoadSceneController.idLevel = level;
		PreLoadSceneController.idStage = stage;
		// These statics outlive a scene, and the tests show WinGameMenu.IsShow true stops camera
		// drags and gun taps, so a fresh build clears them.
		WinGameMenu.IsShow = game_menu_interface.isGameMenuActive = false;
		// With the main camera's size 500, a 720 px height gives 1000/720 world units per pixel
		// and a half width of 500*16/9 ≈ 888.9, numbers the tests rely on.
		Host.SetScreen(1280, 720);
		Prefabs();
		Level L = new Level();
		Add<AudioSource>(Obj("Sound Track"));

		GameObject ic = Obj("Interface Camera");
		// At x 10000 the interface is kept away from the level's view; size 360 on a 720 px height
		// is one unit per pixel.
		ic.transform.position = new Vector3(10000, 0, -10);
		L.ui = Add<Camera>(ic, c => c.orthographicSize = 360);
		L.canvas = Obj("Canvas", ic);
		GameObject up = Obj("Panel_up", L.canvas);
		L.money = Label("money", up);
		L.wave = Label("wave", up);
		L.life = Label("live", up);
		L.buttons = Obj("Gun_buttons", Obj("Panel_down", L.canvas));
		// Nine buttons 120 units apart from x -560. Text and Tower start hidden and Close shown,
		// so a button looks closed until setup opens it; the tests expect button 7 to stay closed.
		// Only button 6 gets an Air child.
		for (int i = 0; i < 9; i++)
		{
			GameObject b = Obj("button_" + i, L.buttons, -560 + 120 * i, -320);
			Add<Text>(Obj("Text", b, active: false));
			Add<Image>(Obj("Tower", b, active: false), m => m.sprite = Art(80, 80));
			Obj("Close", b);
			if (i == 6) Obj("Air", b, active: false);
			Add<button_gun_script>(b);
		}
		GameObject panel = Obj("Panel_game", L.canvas);
		// bt keeps the order of the names (0 menu … 6 settings), and the tuples below index it by
		// that order; play and acceleration_on start hidden.
		Button[] bt = Array.ConvertAll(new[] { "menu", "stop", "play", "acceleration_on", "acceleration_off", "start", "settings" },
			n => Add<Button>(Obj(n, panel, active: n != "play" && n != "acceleration_on")));
		GameObject[] g = Array.ConvertAll(bt, b => b.gameObject);
		(L.menu, L.stop, L.play, L.accelOn, L.accelOff, L.start, L.settings) = (g[0], g[1], g[2], g[3], g[4], g[5], g[6]);
		L.fade = Obj("Fade", L.canvas);
		Add<Animator>(L.fade);
		FadeController fc = Add<FadeController>(L.fade);
		L.winMenu = Obj("Win_menu", L.canvas, active: false);
		// Win and lose menus get the same six buttons in the same order and the shared
		// FadeController.
		Add<WinGameMenu>(L.winMenu, w => { (w.gameMenu, w.stop, w.play, w.acsel_on, w.acsel_off, w.start) = (bt[0], bt[1], bt[2], bt[3], bt[4], bt[5]);
			w.fade = fc; w.scoreText = Label("score", L.winMenu); w.moneyText = Label("money", L.winMenu); });
		L.loseMenu = Obj("Lose_menu", L.canvas, active: false);
		Add<LoseGameMenu>(L.loseMenu, w => { (w.gameMenu, w.stop, w.play, w.acsel_on, w.acsel_off, w.start) = (bt[0], bt[1], bt[2], bt[3], bt[4], bt[5]); w.fade = fc; });
		L.gameMenu = Obj("Game_menu", L.canvas, active: false);
		// The game menu takes bt[6] settings before bt[5] start; its field order differs from the
		// win menu's.
		Add<game_menu_interface>(L.gameMenu, m => { (m.pause, m.play, m.acsOn, m.acsOff, m.settings, m.start) = (bt[1], bt[2], bt[3], bt[4], bt[6], bt[5]);
			m.sound = Add<Image>(Obj("sound", L.gameMenu)); m.effect = Add<Image>(Obj("effect", L.gameMenu)); m.chooseColor = new Color(0.5f, 0.5f, 0.5f); m.fade = fc; });
		// Child order matters: title is 0, time 1, start 2, and tests read child 1 for the seconds
		// left.
		L.timer = Obj("timerStartWave", L.canvas);
		Add<Animator>(L.timer);
		Label("title", L.timer);
		Add<Text>(Obj("time", L.timer));
		Obj("start", L.timer);
		Label("wave", L.canvas);

		L.level = Obj("level");
		// Grass 2000x1200 is the area the camera tests keep the view inside: x -1000..1000, y
		// -600..600.
		Art(Obj("grass", L.level), 2000, 1200);
		Art(Obj("ground", L.level), 1800, 1000);
		Add<Animator>(Obj("sObj", L.level));
		Obj("roads", L.level);
		// An obstacle tagged level with radius 150; the placement test sends this collider to the
		// gun icon to refuse a tower.
		L.block = Obj("block", L.level, 400, 0);
		L.block.tag = "level";
		Add<CircleCollider2D>(L.block, c => c.radius = 150);
		// Empty here; the tests expect eight children after the first frame.
		L.gunIco = Obj("gun_ico");

		GameObject mc = Obj("Main Camera");
		mc.tag = "MainCamera";
		mc.transform.position = new Vector3(0, 0, -10);
		L.main = Add<Camera>(mc, c => c.orthographicSize = 500);
		// 300 is the smallest size the zoom test reaches; the largest it reaches is 1000/(16/9) =
		// 562.5, where the view is as wide as the grass.
		L.cam = Add<camera_controller>(mc, c => { c.ortoCurrent = 500; c.ortoSizeMin = 300; });

		L.towerMenuObj = Obj("Tower_menu", L.canvas, 540, 0);
		Add<Animator>(L.towerMenuObj);
		Add<CircleCollider2D>(L.towerMenuObj, c => c.radius = 100);
		L.towerMenu = Add<tower_menu>(L.towerMenuObj, m => { m.cam = L.ui; m.updatePrice = Label("update", L.towerMenuObj); m.deletePrice = Label("delete", L.towerMenuObj);
			m.towerName = Label("name", L.towerMenuObj);
			Image[] im = Array.ConvertAll(new[] { "level", "damage", "speed", "levelUpdate", "damageUpdate", "speedUpdate" }, n => Add<Image>(Obj(n, L.towerMenuObj)));
			(m.level, m.damage, m.speed, m.levelUpdate, m.damageUpdate, m.speedUpdate) = (im[0], im[1], im[2], im[3], im[4], im[5]); });

		Add<level_factory>(Obj("level_factory"));
		Add<level_loader>(Obj("level_loader"));
		GameObject road = Obj("road");
		// For each kind (ground, air, water) and each road 0..3, a cluster holds both routes of
		// Routes[k], every point 30 units lower per road. Road 3's first ground point is (-1000,
		// 250-90 = 160). roadTrails gets a matching road_c under each kind, which the tests check
		// for visibility.
		string[] kinds = { "checkpoints", "aircheckpoints", "shipcheckpoints" };
		L.roadTrails = Obj("roadTrails");
		for (int k = 0; k < 3; k++)
		{
			GameObject kind = Obj(kinds[k], road), shown = Obj(kinds[k], L.roadTrails);
			for (int c = 0; c < 4; c++)
			{
				GameObject cluster = Obj(c.ToString(), kind);
				foreach (float[] route in Routes[k])
				{
					GameObject r = Obj("route", cluster);
					// Points are x, y pairs, so i steps by two.
					for (int i = 0; i < route.Length; i += 2) Obj("point", r, route[i], route[i + 1] - 30 * c);
				}
				Obj("road_" + c, shown);
			}
		}
		trail_make tm = Add<trail_make>(road, t => { t.distToNextSegment = 30; t.distGroundTrail = 40; t.distAirTrail = 60; t.distWaterTrail = 50; });
		L.road = Add<road_controller>(road, r => { r.roads = tm; r.roadTrails = L.roadTrails; r.timerStartWave = L.timer; });
		L.counters = Add<interface_controller>(Obj("interface_controller"), c => { c.menu = L.gameMenu; c.winMenu = L.winMenu; c.loseMenu = L.loseMenu; });
		L.controls = Add<game_interface>(Obj("game_interface"), c => { (c.play, c.stop, c.acceleration_on, c.acceleration_off, c.game_menu, c.road, c.start) =
			(L.play, L.stop, L.accelOn, L.accelOff, L.gameMenu, road, L.start); });
		// Without run, the caller can change the scene before its Starts, as the tests do to drop
		// a route or to build from a sceneLoaded handler.
		if (run) Host.Frame();
		return L;
	}

	// The prefabs and localization assets, all roots inactive but the ones used as they are.
	static void Prefabs()
	{
		// One English line per tower index, tower_t=Tower t; a placed tower 0 shows the name
		// "Tower 0".
		Host.Register("Localization/Language.en", new TextAsset(string.Join("\n", Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5, 6 }, t => "tower_" + t + "=Tower " + t))));
		Add<Text>(Prefab("Localization/en/font", true), t => t.font = new Font());
		for (int t = 0; t < Towers.Length; t++)
			for (int l = 0; l < 4; l++)
			{
				GameObject p = Prefab("prefabs/towers/tower_" + t + "/tower_" + l);
				tower_controller tc = (tower_controller)p.AddComponent(Towers[t]);
				Add<CircleCollider2D>(p);
				Art(Obj("sprite", p), 80, 80);
				Art(Obj("bound", p), 100, 100);
				GameObject radius = Obj("radius", p);
				Add<Animator>(radius);
				Art(Obj("radius", radius, active: false), 100, 100);
				tc.effects = new List<GameObject>();
				// Towers 0, 5 and 6 target air; all but tower 6 target ships.
				tc.isAirTypeTargetFind = t == 0 || t >= 5;
				tc.isShipTypeTargetFind = t != 6;
				tc.nameTower = Add<Text>(Obj("name", p));
				Add<Localization>(tc.nameTower.gameObject).name = "tower_" + t;
				// Extra children per tower: tower 0 gets fire sprites at y -8 and 8, towers 2 and
				// 3 an emitter named snow or fire, towers 1 and 6 two tools at y -10 and 0, tower
				// 4 a third at 10, and tower 5 its toolTransform.
				if (t == 0) for (int i = -1; i <= 1; i += 2) Art(Obj("fire", p, 40, 8 * i, false), 100, 10);
				if (t == 2 || t == 3) Add<EllipsoidParticleEmitter>(Obj(t == 2 ? "snow" : "fire", p, 30, 0, false), e => { e.emit = false; e.localVelocity = new Vector3(100, 0, 0); e.maxSize = 20; });
				if (t == 1 || t == 4 || t == 6) for (int i = 0; i < (t == 4 ? 3 : 2); i++) Obj("tool", p, 40, 10 * i - 10);
				if (t == 5) ((tower5_controller)tc).toolTransform = Obj("tool", p, 40, 0).transform;
			}
		GameObject lifeLine = Prefab("prefabs/interface/life_line", true), lifeEmitter = Prefab("prefabs/interface/life_emitter", true);
		Add<life_line>(lifeLine);
		Add<time_life>(lifeLine, t => t.timeLife = 2);
		Art(Obj("live_cur", lifeLine), 60, 6);
		Add<EllipsoidParticleEmitter>(lifeEmitter, e => e.emit = false);
		string[] enemies = { "tanks/tank_0", "planes/plane_0", "ships/ship_0" };
		for (int k = 0; k < 3; k++)
		{
			// k picks tank, plane or ship; enemies take idTrail 0, 1, 2 by kind, while rockets
			// below take 3 or 4.
			GameObject e = Prefab("prefabs/" + enemies[k]);
			Art(e, 60, 40);
			enemies_controller ec = (enemies_controller)e.AddComponent(new[] { typeof(tank_controller), typeof(plane_controller), typeof(ship_controller) }[k]);
			(ec.distToNextSegment, ec.lifeLine, ec.lifeEmmiter, ec.idTrail) = (20, lifeLine.transform, lifeEmitter.transform, k);
			Add<EllipsoidParticleEmitter>(Obj("emitter", Obj("smoke", e)));
			ec.trail = new List<Transform> { Trail(e) };
		}
		// Rockets 0 and 2 share rocket0_controller. Rocket 0 targets air and ships, rocket 1 ships
		// but not air, rocket 2 air but not ships.
		Type[] rockets = { typeof(rocket0_controller), typeof(rocket1_controller), typeof(rocket0_controller) };
		for (int i = 0; i < 3; i++)
		{
			GameObject r = Prefab("prefabs/rockets/rocket_" + i);
			Art(r, 30, 10);
			rocket_controller rc = (rocket_controller)r.AddComponent(rockets[i]);
			Add<time_life>(r, t => t.timeLife = 3);
			(rc.distCollideRoot, rc.idTrail, rc.isAirTypeTargetFind, rc.isShipTypeTargetFind) = (20, i == 1 ? 4 : 3, i != 1, i != 2);
			rc.trail = new List<Transform> { Trail(r) };
			if (rc is rocket1_controller r1) (r1.rDamage, r1.rPogreshnost) = (60, 20);
		}
		for (int i = 0; i < 12; i++)
		{
			GameObject b = Prefab("prefabs/bangs/bang_" + i);
			Art(b, 100, 100);
			Add<Animator>(b);
			Add<BangController>(b);
		}
		GameObject bomb = Prefab("prefabs/bombs/bomb_0");
		Art(bomb, 40, 40);
		Add<Animation>(bomb);
		Add<bomb1_controller>(bomb);
		GameObject smoke = Prefab("prefabs/smoke/smoke_0");
		Add<EllipsoidParticleEmitter>(smoke);
		Add<smoke_controller>(smoke);
		GameObject flash = Prefab("prefabs/flash/flash_0");
		Art(flash, 100, 20);
		Add<flash_bullet>(flash, f => f.distFind = 150);
		for (int i = 0; i < 5; i++)
		{
			GameObject tr = Prefab("prefabs/trails/trail_" + i);
			Art(tr, 20, 10);
			Add<trail_life>(tr, t => t.timeLife = 1);
		}
		for (int i = 0; i < 3; i++) Art(Prefab("prefabs/interface/trail_" + i, true), 20, 10);
		GameObject ico = Prefab("prefabs/interface/game/gun_ico_2_0");
		Add<CircleCollider2D>(ico);
		Add<gun_ico_controller>(ico);
		Art(Obj("bound", ico), 100, 100);
		Art(Obj("radius", ico), 100, 100);
		Art(Obj("tower", ico), 80, 80);
	}

	/// <summary>
	/// Registered under the full path but named by its last segment, so
	/// prefabs/towers/tower_3/tower_2 is named tower_2; inactive unless asked.
	/// </summary>
	static GameObject Prefab(string path, bool active = false)
	{
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		go.SetActive(active);
		Host.Register(path, go);
		return go;
	}

	/// <summary>
	/// x and y are local to the parent and set after parenting; the active state is applied last.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// set runs before the next frame, so Start sees the values it assigns.
	/// </summary>
	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static void Art(GameObject go, float w, float h) => Add<SpriteRenderer>(go, s => s.sprite = Art(w, h));
	/// <summary>
	/// The Text sits on a child named Text under the named object, so a label is found as
	/// name/Text.
	/// </summary>
	static Text Label(string name, GameObject parent) => Add<Text>(Obj("Text", Obj(name, parent)));

	/// <summary>
	/// The trail point sits 20 units behind the parent's origin on x.
	/// </summary>
	static Transform Trail(GameObject parent) =>
		Add<TrailCreator>(Obj("trail", parent, -20), t => { t.crossAspect = 1; t.needNumTrail = 10; }).transform;
}
