using Xunit;
using UnityEngine;

public class BootTests
{
	[Fact]
	public void FirstRunOpensTheMainMenuAndStoresTheFirstPlayFlags()
	{
		TestScene.Boot();
		Assert.NotNull(GameObject.Find("MainMenu(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
		Assert.Equal(0, PlayerPrefs.GetInt("RateUs"));
		Assert.Equal(1, PlayerPrefs.GetInt("KickOutPlay"));
		TestScene.NoErrors();
	}

	[Fact]
	public void ReturningPlayerGetsTheMainMenuThroughMainMenuCalled()
	{
		TestScene.Boot(() => PlayerPrefs.SetString("tempPlayerName", "Rocky"));
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		Assert.False(PlayerPrefs.HasKey("FirstPlay"));
		Assert.NotNull(GameObject.Find("MainMenu(Clone)"));
		Assert.NotNull(GameObject.Find("5StarRatingDialog(Clone)"));
		TestScene.NoErrors();
	}
}
