using UnityEngine;

/// <summary>
/// Timed pinned-down dialog. It offers a rewarded ad to stand up, and otherwise lets the pin
/// proceed.
/// </summary>
public class PinUpDialogListener : MonoBehaviour
{
	private GameObject Player1;
	private GameObject Player2;
	public GameObject fillImg;
	public static PinUpDialogListener Share = null;

	void Awake()
	{
		Share = this;
	}

	void Start()
	{
      
        // Pauses the game for as long as the dialog is open.
        Time.timeScale = 0.0f;
		Player1 = GameObject.Find("Player1");
		GameConstants.PinUpButtonClick = false;
	}

	void Update()
	{
		if (fillImg.GetComponent<UnityEngine.UI.Image>().fillAmount <= 0.0f)
		{
			Close();
		}
	}

	public void StandUp()
	{
        AdConstants.currentState = AdConstants.States.OnRewarded;
        GameConstants.PinUpButtonClick = true;
		GameConstants.PinUpCheck = true;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();
	}

	public void Close()
	{
		// After StandUp, the ad flow owns the outcome until the view ends; a view that did not
		// finish clears PinUpButtonClick, so the timeout then lets the pin proceed.
		if (GameConstants.PinUpButtonClick != true)
		{
			Time.timeScale = 1;
			ControlsScript.Share1.DontPinUp();
			if (transform.root.gameObject != null)
			{
				Destroy(transform.root.gameObject);
			}
		}
	}

	public void GlobalClose()
	{
		// Closes without calling DontPinUp.
		if (transform.root.gameObject != null)
		{
			Destroy(transform.root.gameObject);
		}
	}

	public void CloseButton()
	{
		if (transform.root.gameObject != null)
		{
			Time.timeScale = 1;
			ControlsScript.Share1.DontPinUp();
			Destroy(transform.root.gameObject);
		}
	}
}
