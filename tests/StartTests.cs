/*
 * Checks the boot scene made by FirstScene.Build: sound settings read from PlayerPrefs, sign-in
 * with session counting, the loaded ad, and how music and effects behave. AdLoaded shows any
 * loaded ad and reports, through the Ad listener, whether one was displayed.
 */
using System.Collections.Generic;
using StartApp;
using UnityEngine;
using Xunit;

public class StartTests : Game
{
	/// <summary>
	/// Records only whether adDisplayed was called; the hidden and clicked callbacks are ignored.
	/// </summary>
	class Ad : StartAppWrapper.AdDisplayListener
	{
		public bool shown;
		public void adDisplayed() => shown = true;
		public void adHidden() { }
		public void adClicked() { }
	}

	// Shows the ad that is loaded, if any; true when one was.
	internal static bool AdLoaded()
	{
		var ad = new Ad();
		StartAppWrapper.showAd(ad);
		return ad.shown;
	}

	[Fact]
	public void BootReadsSoundPrefsAndFadesToMainMenu()
	{
		// Music switched off in prefs turns ISSOUND off, while effects stay on.
		PlayerPrefs.SetInt(PrefManager.SoundMusic, 0);
		FirstScene.Build();
		Host.Frame();
		Assert.False(GameParametrs.ISSOUND);
		Assert.True(GameParametrs.ISEFFECT);
		RunUntilScene(SceneSwitcher.mainMenuSceneName);
		Assert.False(LoadGame.isInternetConnect);
	}

	[Fact]
	public void PluginsSignInCountTheVisitAndLoadAnAd()
	{
		// Shows any ad left loaded from before, so the final check sees an ad loaded during this
		// boot.
		AdLoaded();
		PlayerPrefs.SetInt(PrefManager.NumSessions, 4);
		FirstScene.Build();
		Host.Frame();
		Assert.True(Social.localUser.authenticated);
		// Four saved sessions become five, and the new count is posted to the visits leaderboard
		// and written into the online save string as a tab-separated line.
		Assert.Equal(5, PlayerPrefs.GetInt(PrefManager.NumSessions));
		Assert.Equal(5, Host.scores["YOUR_LEADERBOARD_ID_VISITS"]);
		Assert.Contains("NumSessions\ti\t5", SaveOnlineController.allDataString);
		Assert.True(AdLoaded());
	}

	[Fact]
	public void MusicLivesThroughScenesAndIsOffWhenMusicIsOff()
	{
		PlayerPrefs.SetInt(PrefManager.SoundMusic, 0);
		FirstScene.Build();
		RunUntilScene(SceneSwitcher.mainMenuSceneName);
		GameObject music = GameObject.Find("Sound Track");
		Assert.NotNull(music);
		// The music object outlives the scene change while the LoadGame object does not. With
		// music off, its AudioSource is disabled.
		Assert.Null(GameObject.Find("LoadGame"));
		Assert.False(music.GetComponent<AudioSource>().enabled);
	}

	[Fact]
	public void EffectPlaysARandomClipOnEachEnableMutedWhilePausedSilentWhenOff()
	{
		GameObject go = new GameObject("Bang");
		go.SetActive(false);
		AudioEffectManager fx = go.AddComponent<AudioEffectManager>();
		fx.container = go.AddComponent<AudioContainer>();
		fx.container.audio = new List<AudioClip> { new AudioClip(), new AudioClip() };
		fx.source = go.AddComponent<AudioSource>();
		var played = new HashSet<AudioClip>();
		// Thirty enables with two clips are expected to play both, since a clip is picked at
		// random on each enable.
		for (int i = 0; i < 30; i++) { go.SetActive(true); played.Add(fx.source.clip); go.SetActive(false); }
		Assert.Equal(2, played.Count);
		Assert.True(fx.source.isPlaying);
		Assert.False(fx.source.mute);
		// With time stopped, the effect plays muted.
		Time.timeScale = 0;
		go.SetActive(true);
		Assert.True(fx.source.mute);
		go.SetActive(false);
		Time.timeScale = 1;
		// With effects off, enabling mutes the source and assigns no clip, so the null set here
		// stays null.
		GameParametrs.ISEFFECT = false;
		fx.source.clip = null;
		go.SetActive(true);
		Assert.True(fx.source.mute);
		Assert.Null(fx.source.clip);
	}
}
