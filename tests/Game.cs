using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh player for each test: no objects, empty prefs in a folder of its own, game statics reset.
public abstract class Game : IDisposable
{
	protected Game()
	{
		Host.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.SetDataPath(Path.Combine(Path.GetTempPath(), "game-tests"));
		PlayerPrefs.DeleteAll();
		SaveOnlineController.allDataString = "";
		new GameObject().AddComponent<SaveOnlineController>().Init();
		FadeController.isClose = true;
		GameParametrs.ISSOUND = GameParametrs.ISEFFECT = true;
		GameParametrs.DIFFICULT = 0;
		Localization.lanMan = null;
		text_scr.lanMan = null;
	}

	public void Dispose() => Host.Reset();

	protected static string Scene => SceneManager.GetActiveScene().name;

	// Runs frames of dt for the given seconds, or until the condition holds.
	protected static void Run(float seconds, float dt = 1 / 60f, Func<bool> until = null)
	{
		for (float t = 0; t < seconds - 1e-4f && !(until?.Invoke() ?? false); t += dt) Host.Frame(dt);
	}

	// Runs frames until the scene opens, at most the given seconds.
	protected static void RunUntilScene(string scene, float seconds = 5)
	{
		for (float t = 0; t < seconds && Scene != scene; t += 1 / 60f) Host.Frame();
		Assert.Equal(scene, Scene);
	}

	protected static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}
}
