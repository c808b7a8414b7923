/*
 * Lets coins buy health and stamina for one player slot. OnEnable picks the slot and loads its
 * values into two fill bars, health out of 5000 and stamina out of 100. Each purchase writes the
 * raised value to GameConstants, refreshes the header's coin count and redraws its bar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class UpdatePlayerScript : MonoBehaviour
{
	public Image ownPower;
	public Image ownGauge;

	int life;
	float stamina;

	void OnEnable()
	{
		UFEBridgeScript.instance.setCameraToInitialPosition ();

		// Button 0 stands for the current player, whose number the purchase methods then use; any
		// button reads index buttonNumber + 16, the same index the purchase methods write to.
		if (UserProfileData.Share.buttonNumber == 0) 
		{
			Debug.Log ("//////////////////////Button == 0");

			UserProfileData.Share.buttonNumber = GameConstants.getCurrentPlayer() - 16;
			life = GameConstants.getHealth(GameConstants.getCurrentPlayer());
			stamina = GameConstants.getStamina(GameConstants.getCurrentPlayer());
		}
		else 
		{
			Debug.Log ("//////////////////////Button not 0");
			life = GameConstants.getHealth(UserProfileData.Share.buttonNumber + 16);
			stamina = GameConstants.getStamina(UserProfileData.Share.buttonNumber + 16);
		}
			
		Debug.Log("Kestrel..........................." + GameConstants.playerLife);
		// A life of 2500 shows the health bar half full, and a stamina of 100 fills its gauge.
		ownPower.fillAmount = life / 5000f;
		ownGauge.fillAmount = stamina / 100f;
	}

	public void addStamina()
	{
		if (ownGauge.fillAmount < 1) 
		{
			// The limit is read from GameConstants.PlayerStamina, not the local stamina. Each
			// purchase adds 5 for 100 coins, so going from 80 to 100 takes four purchases and 400
			// coins.
			if (GameConstants.getCoins() >= 100 && GameConstants.PlayerStamina < 100) 
			{
				stamina += 5;
				Debug.Log ("/////////////////////maxGaugePoints   " + GameConstants.PlayerStamina);
				GameConstants.setStamina (UserProfileData.Share.buttonNumber + 16, stamina);
				GameConstants.updateCoins (GameConstants.getCoins () - 100);
			
				// Expects an object tagged Header that carries HeaderMenuListener; without one
				// this line throws.
				GameObject menuBar = GameObject.FindGameObjectWithTag ("Header");
				HeaderMenuListener headerMenuListener = menuBar.GetComponent<HeaderMenuListener> ();
				headerMenuListener.updateCoins ();

				ownGauge.fillAmount = GameConstants.getStamina (UserProfileData.Share.buttonNumber + 16) / 100f;
			}
			else 
			{
				// This branch also runs when the coins suffice but the limit has been reached, and
				// in that case requiredCoins comes out zero or negative.
				Object resource = Resources.Load("SubMenus/CoinsAlertDialog");
				Instantiate (resource);
				CoinsAlertDialog.requiredCoins =  100 - GameConstants.getCoins ();
			}
		}
	}

	public void addPower()
	{
		if (ownPower.fillAmount < 1) 
		{
			if (GameConstants.getCoins() >= 50 && GameConstants.playerLife < 5000) 
			{
				// Each purchase adds 100 health for 50 coins, so filling the bar from 0 takes 50
				// purchases and 2500 coins.
				life += 100;
				GameConstants.setHealth (UserProfileData.Share.buttonNumber + 16, life);
				GameConstants.updateCoins (GameConstants.getCoins () - 50);

				GameObject menuBar = GameObject.FindGameObjectWithTag ("Header");
				HeaderMenuListener headerMenuListener = menuBar.GetComponent<HeaderMenuListener> ();
				headerMenuListener.updateCoins ();

				ownPower.fillAmount = GameConstants.getHealth (UserProfileData.Share.buttonNumber + 16) / 5000f;
			}
			else 
			{
				Object resource = Resources.Load("SubMenus/CoinsAlertDialog");
				Instantiate (resource);
				CoinsAlertDialog.requiredCoins = 50 - GameConstants.getCoins ();
			}
		}
	}

	public void backButtonClicked()
	{
		Object resource = Resources.Load("Menus/MainMenu");
		Instantiate (resource);

		// Destroys the whole hierarchy this script sits under, after the main menu has been
		// created.
		Destroy(transform.root.gameObject);
	}

}
