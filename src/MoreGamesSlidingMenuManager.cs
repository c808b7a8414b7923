/*
 * Drives a menu that slides in from the side. Opening it freezes time, hides the joystick in the
 * Football_Match scene and, once the slide ends, pops in the two extra buttons. Closing reverses
 * all of this. Awake starts it closed, and the knob button toggles between the two states kept in
 * isMenuOpen.
 */
using UnityEngine;

public class MoreGamesSlidingMenuManager : MonoBehaviour {
	public GameObject slidingBackground;
	public GameObject transparentBackgroudImage;

	public GameObject facebookButton;
	public GameObject rateUsButton;

	private bool isMenuOpen;

    /// <summary>
    /// Looked up only in the Football_Match scene; every use checks the scene name first, so
    /// elsewhere it stays null and is never touched.
    /// </summary>
    GameObject joystick;
    // Use this for initialization
    void Awake () {
        Debug.Log("--->>> "+Application.loadedLevelName);
        if (Application.loadedLevelName.Equals("Football_Match"))
        {
            joystick = GameObject.FindGameObjectWithTag("MobileJoystick");
        }
        facebookButton.SetActive (false);
		rateUsButton.SetActive (false);
		closeSlidingMenu (true);
	}

    void Start()
    {
     
    }
	
	public void knobArrowButtonClicked(){
		if (isMenuOpen) {
			closeSlidingMenu (true);
		} else {
			openSlidingMenu (true);
		}

	}

	public void facebookButtonClicked(){
	}

	public void rateusButtonClicked(){
		ControllerScript.hasUserRatedApp ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.cyvetor.play.real.basketball.games.league");
	}


	
	void openSlidingMenu(bool animated){
		Time.timeScale = 0;
		isMenuOpen = true;
		transparentBackgroudImage.SetActive (true);
		float animationTime=0.7f;
		if (!animated) {
			animationTime=0;		
		}

		// The tween ignores time scale because time was just set to 0, and its completion calls
		// displayOtherButtons on this object. Local x 28.18 is the open position and -334.9 the
		// closed one.
		iTween.MoveTo (slidingBackground, iTween.Hash ("x", 28.18f,"y",0,"z",0, "Time", animationTime,"isLocal",true, "EaseType", "easeOutBounce","oncomplete","displayOtherButtons","oncompletetarget",this.gameObject,"ignoretimescale",true));
        if (Application.loadedLevelName.Equals("Football_Match"))
        {
            joystick.SetActive(false);
        }

	}

	
	void closeSlidingMenu(bool animated){
		Time.timeScale = 1;
		isMenuOpen = false;
		transparentBackgroudImage.SetActive (false);
		// The buttons hide at once, before the slide back starts.
		facebookButton.SetActive (false);
		rateUsButton.SetActive (false);
		float animationTime=0.7f;
		if (!animated) {
			animationTime=0;		
		}
		iTween.MoveTo (slidingBackground, iTween.Hash ("x", -334.9f, "y", 0, "z", 0, "Time",  animationTime, "isLocal",true, "EaseType", "easeOutBounce","ignoretimescale",true));

        if (Application.loadedLevelName.Equals("Football_Match"))
        {
            joystick.SetActive(true);
        }
	}
	void displayOtherButtons(){
		facebookButton.SetActive (true);
		rateUsButton.SetActive (true);
		// ScaleFrom grows each button from zero to its set size over 0.6 seconds.
		iTween.ScaleFrom (facebookButton, iTween.Hash ("x", 0, "y", 0, "z", 0, "Time",0.6f, "isLocal", true,"ignoretimescale",true));
		iTween.ScaleFrom (rateUsButton, iTween.Hash ("x", 0, "y", 0, "z", 0, "Time",0.6f, "isLocal", true,"ignoretimescale",true));
	}

    void onDestroy()
    {
        if (Application.loadedLevelName.Equals("Football_Match"))
        {
            joystick.SetActive(true);
        }
    }
}
