/*
 * Exercises the game's visual effects (explosions, particle bangs, trails, smoke, emitters, fire,
 * shadows and a tower effect) by building the objects each one needs, advancing time with
 * Host.Frame and Host.Frames, and checking positions, scales, fades and when objects hide or come
 * back. Factory tests first give level_factory a pool root from Pool and register a prefab under
 * the path the factory loads. Several pooled effects are deactivated and requested again to show
 * that the same transform is handed back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectsTests : Game
{
	/// <summary>
	/// Child i, named name_i, is the holder for type i; the factory tests check that effects land
	/// under the holder matching the type they pass.
	/// </summary>
	static Transform Pool(string name, int n)
	{
		Transform root = new GameObject(name).transform;
		for (int i = 0; i < n; i++) new GameObject(name + "_" + i).transform.parent = root;
		return root;
	}

	/// <summary>
	/// A px-by-px sprite at 100 pixels per unit, so Blank(100) is one world unit across and
	/// Blank(50) half a unit.
	/// </summary>
	static Sprite Blank(int px) => Sprite.Create(new Texture2D(px, px), new Rect(0, 0, px, px), new Vector2(0.5f, 0.5f), 100);

	static GameObject Prefab(string path)
	{
		GameObject go = new GameObject(path);
		// Registered under its path so the code under test finds this object when it loads that
		// path.
		Host.Register(path, go);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	[Fact]
	public void BangIsPooledScaledToWidthAndSlowedBySize()
	{
		level_factory.bangs = Pool("bangs", 2);
		GameObject prefab = Prefab("prefabs/bangs/bang_1");
		prefab.AddComponent<SpriteRenderer>().sprite = Blank(100);
		prefab.AddComponent<Animator>();
		prefab.AddComponent<BangController>();
		// Type 1, size 3: the bang goes under holder 1, its z drops by 1 (3 to 2), it is scaled
		// about 3 on both axes and its animation runs at 1/1.5 of normal speed.
		Transform bang = level_factory.createBang(new Vector3(1, 2, 3), 1, 3, true);
		Assert.Same(level_factory.bangs.GetChild(1), bang.parent);
		Assert.Equal(new Vector3(1, 2, 2), bang.position);
		float scale = bang.localScale.x;
		Assert.InRange(scale, 2.7f, 3.3f);
		Assert.Equal(scale, bang.localScale.y);
		Assert.Equal(1 / 1.5f, bang.GetComponent<Animator>().speed, 4);
		// Once deactivated, the same transform is handed out again; with the last argument false,
		// a size of 500 gives a scale near 200.
		bang.GetComponent<BangController>().DeActivate();
		Assert.Same(bang, level_factory.createBang(Vector3.zero, 1, 500, false));
		Assert.InRange(bang.localScale.x, 180, 220);
		// The first bang is active again, so holder 1 gets a second child; at size 0.5 the
		// animation stays at speed 1.
		Transform small = level_factory.createBang(Vector3.zero, 1, 0.5f, true);
		Assert.NotSame(bang, small);
		Assert.Equal(2, level_factory.bangs.GetChild(1).childCount);
		Assert.Equal(1f, small.GetComponent<Animator>().speed);
	}

	[Fact]
	public void ParticleBangShowsForHalfASecondAndTimeLifeRestarts()
	{
		level_factory.bangs = Pool("bangs", 6);
		GameObject prefab = Prefab("bang"), plain = Prefab("plain");
		foreach (GameObject p in new[] { prefab, plain }) { p.AddComponent<time_life>().timeLife = 2; p.AddComponent<bang_controller>(); }
		for (int i = 0; i < 2; i++)
			Child(prefab, "part" + i).AddComponent<EllipsoidParticleEmitter>().rndVelocity = new Vector3(4, 4, 0);
		bang_controller bang = Object.Instantiate(prefab).GetComponent<bang_controller>(), bang5 = Object.Instantiate(plain).GetComponent<bang_controller>();
		bang.init(0);
		bang5.init(5);
		// refresh places the bang at the given position with z lowered by 0.5 (3 to 2.5).
		bang.refresh(new Vector3(1, 2, 3), 6, 1);
		bang5.refresh(Vector3.zero, 6, 1);
		Host.Frames(10);
		Assert.Equal(new Vector3(1, 2, 2.5f), bang.transform.position);
		Assert.True(bang.transform.GetChild(1).GetComponent<EllipsoidParticleEmitter>().particleCount > 0);
		// After 32 frames in all, both bangs are hidden, whether init was given 0 or 5.
		Host.Frames(22);
		Assert.False(bang.gameObject.activeSelf);
		Assert.False(bang5.gameObject.activeSelf);
		// A second refresh restarts the showing time: still active after 25 frames, hidden by 32.
		bang.refresh(Vector3.zero, 6, 1);
		Host.Frames(25);
		Assert.True(bang.gameObject.activeSelf);
		Host.Frames(7);
		Assert.False(bang.gameObject.activeSelf);

		// refresh restarts time_life's countdown without changing timeLife, so after 96 frames in
		// all the object is still shown, and 15 frames later it is gone.
		time_life life = Add<time_life>("life line");
		life.timeLife = 1;
		life.init();
		Host.Frames(48);
		life.refresh();
		Host.Frames(48);
		Assert.True(life.gameObject.activeSelf);
		Host.Frames(15);
		Assert.False(life.gameObject.activeSelf);
		Assert.Equal(1, life.timeLife);
	}

	[Fact]
	public void TrailsAreLeftAtTheSpeedFadeAndAreReused()
	{
		level_factory.trails = Pool("trails", 1);
		GameObject prefab = Prefab("prefabs/trails/trail_0");
		prefab.AddComponent<SpriteRenderer>().sprite = Blank(50);
		prefab.AddComponent<trail_life>().timeLife = 0.42f;
		level_loader.needTrails = new List<float> { 0 };
		TrailCreator creator = Add<TrailCreator>("tank");
		creator.transform.position = new Vector3(2, 3, 0);
		creator.transform.rotation = Quaternion.Euler(0, 0, 90);
		creator.crossAspect = 1;
		creator.needNumTrail = 4;
		creator.Init(0);
		creator.Refresh(4);
		// After Init and Refresh, the type-0 entry of level_loader.needTrails reads 4.
		Assert.Equal(4, level_loader.needTrails[0]);
		Transform pool = level_factory.trails.GetChild(0);
		Host.Frame(0.05f);
		Transform first = pool.GetChild(0);
		Assert.Equal(new Vector3(2, 3, 0), first.position);
		Assert.Equal(90, first.eulerAngles.z, 3);
		Host.Frames(3, 0.05f);
		Assert.Equal(2, pool.childCount);
		// Alpha falls with age: three more 0.05 s frames make the first trail 0.15 s old, so alpha
		// is 1 - 0.15 / 0.42 ≈ 0.643.
		Assert.Equal(1 - 3 * 0.05f / 0.42f, first.GetComponent<SpriteRenderer>().color.a, 4);
		// Six frames later the first trail is 0.45 s old, past its 0.42 s life, and hidden; the
		// pool now holds four trails.
		Host.Frames(6, 0.05f);
		Assert.Equal(4, pool.childCount);
		Assert.False(first.gameObject.activeSelf);
		// After the move the pool does not grow: the hidden first trail is reused at the new
		// position, one frame old, with alpha 1 - 0.05 / 0.42.
		creator.transform.position = new Vector3(5, 3, 0);
		Host.Frames(3, 0.05f);
		Assert.Equal(4, pool.childCount);
		Assert.True(first.gameObject.activeSelf);
		Assert.Equal(new Vector3(5, 3, 0), first.position);
		Assert.Equal(1 - 0.05f / 0.42f, first.GetComponent<SpriteRenderer>().color.a, 4);
	}

	[Fact]
	public void SmokeFollowsItsTargetStopsWhenItGoesAndHides()
	{
		level_factory.smoke = Pool("smoke", 1);
		GameObject prefab = Prefab("prefabs/smoke/smoke_0");
		prefab.AddComponent<EllipsoidParticleEmitter>().maxEnergy = 0.5f;
		prefab.AddComponent<smoke_controller>();
		Transform rocket = new GameObject("rocket").transform;
		rocket.position = new Vector3(1, 1, 0);
		// Type 0 smoke goes under holder 0 and tracks the rocket's position each frame.
		Transform smoke = level_factory.createSmoke(0, rocket);
		EllipsoidParticleEmitter emitter = smoke.GetComponent<EllipsoidParticleEmitter>();
		Host.Frame();
		Assert.Same(level_factory.smoke.GetChild(0), smoke.parent);
		Assert.Equal(rocket.position, smoke.position);
		rocket.position = new Vector3(4, 2, 0);
		Host.Frames(5);
		Assert.Equal(rocket.position, smoke.position);
		Assert.True(emitter.particleCount > 0);
		// With the target inactive, the smoke stops emitting but stays shown while particles with
		// 0.5 s maxEnergy live out, then hides within 12 more frames.
		rocket.gameObject.SetActive(false);
		Host.Frames(20);
		Assert.False(emitter.emit);
		Assert.True(smoke.gameObject.activeSelf);
		Host.Frames(12);
		Assert.False(smoke.gameObject.activeSelf);
		// The hidden smoke is reused for a new target with emission on again, and stays shown
		// while that target is active.
		Assert.Same(smoke, level_factory.createSmoke(0, new GameObject("rocket2").transform));
		Assert.True(emitter.emit);
		Host.Frames(60);
		Assert.True(smoke.gameObject.activeSelf);
	}

	[Fact]
	public void EmitterStopsAfterItsTimeAndFireHidesAfterItsParticles()
	{
		EllipsoidParticleEmitter jet = Add<EllipsoidParticleEmitter>("jet");
		emitter_life life = jet.gameObject.AddComponent<emitter_life>();
		life.timeLife = 0.5f;
		// With timeLife 0.5, emission lasts through 20 frames and has stopped by 32; refresh turns
		// it back on at once.
		Host.Frames(20);
		Assert.True(jet.emit);
		Host.Frames(12);
		Assert.False(jet.emit);
		life.refresh();
		Assert.True(jet.emit);
		Host.Frames(31);
		Assert.False(jet.emit);

		EllipsoidParticleEmitter fire = Add<EllipsoidParticleEmitter>("fire");
		fire.maxEnergy = 0.5f;
		fire.gameObject.AddComponent<fire_controller>();
		// fire_controller hides the object only after emission is off and the 0.5 s particles are
		// gone: still shown after 25 frames, hidden by 35.
		Host.Frames(60);
		fire.emit = false;
		Host.Frames(25);
		Assert.True(fire.gameObject.activeSelf);
		Host.Frames(10);
		Assert.False(fire.gameObject.activeSelf);
	}

	[Fact]
	public void ShadowFollowsItsObjectAndTowerEffectHidesTheOther()
	{
		SpriteRenderer plane = Add<SpriteRenderer>("plane");
		plane.sprite = Blank(64);
		plane.transform.position = new Vector3(1, 1, 0);
		plane.gameObject.AddComponent<shadow>().shadowDist = new Vector3(0.5f, -0.5f, 1);
		Host.Frame();
		// The child shadow copies the sprite, black at half alpha, at the plane's position plus
		// shadowDist: (1, 1, 0) + (0.5, -0.5, 1) = (1.5, 0.5, 1).
		SpriteRenderer sh = plane.transform.Find("shadow").GetComponent<SpriteRenderer>();
		Assert.Same(plane.sprite, sh.sprite);
		Assert.Equal(new Color(0, 0, 0, 0.5f), sh.color);
		Assert.Equal(new Vector3(1.5f, 0.5f, 1), sh.transform.position);
		plane.transform.position = new Vector3(3, 0, 0);
		plane.transform.rotation = Quaternion.Euler(0, 0, 45);
		// The offset is not rotated with the plane: at 45 degrees it is still (3, 0, 0) + (0.5,
		// -0.5, 1), though the rotation is copied.
		Host.Frame();
		Assert.Equal(new Vector3(3.5f, -0.5f, 1), sh.transform.position);
		Assert.Equal(45, sh.transform.eulerAngles.z, 3);

		GameObject tower = new GameObject("tower"), idle = Child(tower, "idle"), fx = Child(tower, "effect");
		// Kept inactive while its fields are set, so that activating it below, with other already
		// assigned, is what hides idle.
		fx.SetActive(false);
		TowerEffectController effect = fx.AddComponent<TowerEffectController>();
		effect.other = idle;
		effect.effect = fx.AddComponent<Animator>();
		fx.SetActive(true);
		Assert.False(idle.activeSelf);
		// DisableOn hides the effect and leaves idle hidden.
		fx.SendMessage("DisableOn");
		Assert.False(fx.activeSelf);
		Assert.False(idle.activeSelf);
	}
}
