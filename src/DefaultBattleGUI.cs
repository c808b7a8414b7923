using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's battle screen: the scene objects the tag-team swap moves, the pin-meter labels, and
/// the stars earned, worked out when the game ends for the result screen; in infinite battle the
/// game's end leads to the next fight or to the end dialog instead.
/// </summary>
public class DefaultBattleGUI : BattleGUI
{
	[Serializable]
	public class PlayerGUI
	{
		public Image gaugeMeter;
		public Image gaugeMeter1;
		public Image gaugeMeter2;
	}

	/// <summary>Set when the screen is shown, so it is valid from the first engine event on.</summary>
	public static new DefaultBattleGUI Share;
	public GameObject Camera;
	public GameObject PlayerPartner;
	public GameObject EnemyPartner;
	public Animator PlayerPartnerAnim;
	public Animator EnemyPartnerAnim;
	public GameObject PlayerPartnerPos;
	public GameObject EnemyPartnerPos;
	public PlayerGUI player1GUI = new PlayerGUI();
	public GameObject victories;
	public GameObject one;
	public GameObject two;
	/// <summary>0 after a loss; after a win 3, 2 or 1 for more than 2/3, more than 1/3 or less of the winner's life left.</summary>
	public int starsAcheived;

	public override void OnShow()
	{
		Share = this;
		base.OnShow();
	}

	protected override void OnGameEnd(CharacterInfoEditor.CharacterInfo winner, CharacterInfoEditor.CharacterInfo loser)
	{
		starsAcheived = 0;
		if (winner.characterDescription == "me")
		{
			float lifeLeft = (float)winner.currentLifePoints / winner.lifePoints;
			starsAcheived = lifeLeft > 2f / 3f ? 3 : (lifeLeft > 1f / 3f ? 2 : 1);
		}
		// A running infinite-battle fight: a win counts and starts the next pair's fight under the
		// warm-up, a loss opens the end dialog (its OK ends the game again, which goes to the base).
		if (isRunning && UFE.gameMode == GameMode.MultiEnimies)
		{
			isRunning = false;
			if (starsAcheived == 0)
			{
				Instantiate(Resources.Load("SubMenus/InfiniteEndDialog"));
				return;
			}
			GameConstants.Totalwins++;
			// Rows 0 to 6 in turn; row 7 only stands in for an enemy who clashes with the player's team.
			GameConstants.enemyIndexUpdate = (GameConstants.enemyIndexUpdate + 1) % 7;
			UFEBridgeScript.instance.enemyIndex = GameConstants.InfiniteEnemy(0);
			UFEBridgeScript.instance.enemy2Index = GameConstants.InfiniteEnemy(1);
			UFEBridgeScript.instance.selectMyPlayer();
			UFEBridgeScript.instance.selectEnemy();
			UFEBridgeScript.instance.fightMenuCalled();
			Instantiate(Resources.Load("SubMenus/MiniWarmUpMenu"));
			return;
		}
		base.OnGameEnd(winner, loser);
	}
}
