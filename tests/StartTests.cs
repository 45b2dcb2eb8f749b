using UnityEngine;
using Xunit;

public class StartTests : Game
{
	[Fact]
	public void BootReadsSoundPrefsAndFadesToMainMenu()
	{
		PlayerPrefs.SetInt(PrefManager.SoundMusic, 0);
		FirstScene.Build();
		Host.Frame();
		Assert.False(GameParametrs.ISSOUND);
		Assert.True(GameParametrs.ISEFFECT);
		RunUntilScene(SceneSwitcher.mainMenuSceneName);
		Assert.Equal(SceneSwitcher.mainMenuSceneName, Scene);
		Assert.False(LoadGame.isInternetConnect);
	}
}
