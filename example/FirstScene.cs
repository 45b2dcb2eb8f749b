// The start: does the Unity player's part for the first scene and no more. It builds that scene's
// objects as the scene holds them, runs frames until the main menu opens and prints what the game did.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class FirstScene
{
	// The objects of the first scene: the loader with its fade and saver, the music that lives on
	// through every scene, and the plugins.
	public static void Build()
	{
		GameObject fade = new GameObject("Fade");
		fade.AddComponent<Animator>();
		GameObject loader = new GameObject("LoadGame");
		LoadGame load = loader.AddComponent<LoadGame>();
		load.fade = fade.AddComponent<FadeController>();
		load.saver = loader.AddComponent<SaveOnlineController>();

		// After the loader, whose Start reads the music pref that AudioSwitcher's Start checks.
		GameObject music = new GameObject("Sound Track");
		music.AddComponent<AudioSource>();
		music.AddComponent<AudioSwitcher>();
		music.AddComponent<AudioInterfaceController>();

		new GameObject("Plugins").AddComponent<LoadPlugins>();
	}

	static void Main()
	{
		Build();
		for (int frame = 0; frame < 600 && SceneManager.GetActiveScene().name != SceneSwitcher.mainMenuSceneName; frame++)
			Host.Frame(1 / 60f);

		Console.WriteLine("signed in: " + Social.localUser.authenticated);
		Console.WriteLine("sessions: " + PlayerPrefs.GetInt(PrefManager.NumSessions));
		Console.WriteLine("music: " + GameParametrs.ISSOUND + ", effects: " + GameParametrs.ISEFFECT);
		Console.WriteLine("internet: " + LoadGame.isInternetConnect);
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
	}
}
