/*
 * Runs a timing meter in which this object, moved by its Animator, must be overlapping a randomly
 * placed target `trig` when the meter stops. `Start` sets up the round and schedules `StopMeter`
 * and `End`. The 2D trigger callbacks keep `trigger` in step with the overlap, and `StopMeter`
 * reads it to choose between a pin-up and a miss panel. `End` restores the battle buttons and
 * destroys the meter. `GameConstants.MeterCounter` alternates from one round to the next.
 */
using UnityEngine;

public class BackAndForth : MonoBehaviour
{

	public float speed;
	/// <summary>
	/// Guards `StopMeter` so that its work runs at most once per meter.
	/// </summary>
	public bool stop;
	/// <summary>
	/// True from `OnTriggerEnter2D` until `OnTriggerExit2D`, for any collider that touches this
	/// one.
	/// </summary>
	public bool trigger;
	int counter;
	
	Vector3 startPos;
	public GameObject trig;

    public GameObject TutorialImage;
	void Start ()
	{
        DefaultBattleGUI.Share.tagButtonDummy.SetActive(false);
        Debug.Log("Meter Counter: " + GameConstants.MeterCounter);
        transform.localPosition = new Vector3(-200f,0f,0f);
		// The target's x is a whole number from 90 to 149, because integer `Random.Range` excludes
		// its upper bound.
		trig.transform.localPosition = new Vector3(Random.Range(90,150),0,0);
		stop = false;
		trigger = false;
		counter = 0;
		GameConstants.CFButtons.SetActive(false);
		// Alternates per round: with `MeterCounter` at 0 the round is slower (0.7) with a 30-wide
		// target, and the counter becomes 1. The next round is faster (1) with a 20-wide target,
		// and the counter goes back to 0.
		if(GameConstants.MeterCounter == 0)
        {
			speed = 0.7f;
			trig.GetComponent<RectTransform>().sizeDelta =  new Vector2(30f,52f);
			trig.GetComponent<BoxCollider2D>().size =  new Vector2(30f,52f);
			GameConstants.MeterCounter = 1;
		}

		else
        {
			speed = 1f;
			trig.GetComponent<RectTransform>().sizeDelta =  new Vector2(20f,52f);
			trig.GetComponent<BoxCollider2D>().size =  new Vector2(20f,52f);
			GameConstants.MeterCounter = 0;
		}
        // A `KickOutPlay` value of 1 marks the tutorial run. Nothing is scheduled here in that
        // case, so the round ends only when something calls `StopMeter`.
        if (PlayerPrefs.GetInt("KickOutPlay") != 1)
        {
            Debug.Log("Meter Counter.......: ");
            Invoke("End", 2.5f);
            Invoke("StopMeter", 1.7f);
        }
    }
  
    public void StopMeter()
    {
        if (!stop)
        {
            GetComponent<Animator>().enabled = false;
            stop = true;
            // Ends the tutorial's pause, or the End invoked below would never run.
            Time.timeScale = 1;

            if (trigger)
            {
                Debug.Log("Pinup");
                ControlsScript.Share1.PinUp();
                GameConstants.isPinUp = true;
                GameConstants.TagButton.SetActive(true);

                if (GameConstants.isItemUnlocked("tag"))
                {
                    DefaultBattleGUI.Share.tagButtonDummy.SetActive(true);
                }
                Invoke("End", 0.2f);
            }
            else
            {

                Debug.Log("DontPinUp");
                // `Start` has already flipped the counter, so 1 here means this was the slow round
                // with the wide target.
                if (GameConstants.MeterCounter == 1)
                {
                    DefaultBattleGUI.Share.one.SetActive(true);
                }
                else
                {
                    DefaultBattleGUI.Share.two.SetActive(true);
                }
                GameConstants.isPinUp = false;
                Invoke("End", 1f);
            }
        }
    }
	
	void OnTriggerEnter2D(Collider2D col)
    {
		trigger = true;
        // Setting `KickOutPlay` to 2 keeps the tutorial from showing again. A time scale of 0 also
        // holds back every scaled `Invoke` until it is reset.
        if (PlayerPrefs.GetInt("KickOutPlay") == 1)
        {
            speed = 0;
            Time.timeScale = 0;
            PlayerPrefs.SetInt("KickOutPlay", 2);
            TutorialImage.SetActive(true);
            GetComponent<Animator>().enabled = false;
        }
        
    }

   void OnTriggerExit2D(Collider2D col)
    {
		trigger = false;
	}

	public void End()
    {
        Time.timeScale = 1;
        // Destroying the grandparent also removes this object and its siblings under it.
        Destroy(transform.parent.transform.parent.gameObject);
        DefaultBattleGUI.Share.one.SetActive(false);
        DefaultBattleGUI.Share.two.SetActive(false);
        GameConstants.CFButtons.SetActive(true);
    }

}
