/*
 * Boots the game through TestScene.Boot and checks where it lands: a first run opens the main menu
 * and stores its first-play flags, while a player name stored by the action given to Boot makes a
 * returning player, who also gets the rating dialog. The third test drives the versus menu's calls
 * in order, from locking in the typed name to fightMenuCalled.
 */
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

	[Fact]
	public void TheFightGetsTheNameSetAfterBootAndModelsNamedByTheirNumber()
	{
		TestScene.Boot();
		HeaderMenuListener header = HeaderMenuListener.Share;
		header.mainInputField.text = "Rocky";
		header.LockInput(header.mainInputField);
		header.updateCoins();
		UFEBridgeScript.instance.enemyIndex = 15;
		UFEBridgeScript.instance.selectMyPlayer();
		UFEBridgeScript.instance.selectEnemy();
		UFEBridgeScript.instance.fightMenuCalled();
		// Share1 holds player 1 with the typed name, and Share holds the opponent picked as enemy
		// 15.
		Assert.Equal("Rocky", ControlsScript.Share1.myInfo.characterName);
		// BattleGUI reads the model's name as its number: fighters "15" and "16" never tag out.
		Assert.Equal("15", ControlsScript.Share.myInfo.characterPrefab.name);
		TestScene.NoErrors();
	}
}
