/*
 * Plays crowd, bell, heartbeat and death sounds for a match. The first instance to wake becomes
 * the shared instance, and later ones destroy their GameObject. On start it stops the background
 * music and begins the crowd loop. Every play call checks the sound setting, while the stop calls
 * do not.
 */
using UnityEngine;

public class SoundEffectManager : MonoBehaviour {
    private static SoundEffectManager mInstance = null;

    public static SoundEffectManager instance
    {
        get
        {
            // Stays null until some instance has run Awake.
            return mInstance;
        }
    }

    public AudioSource crowdSoundBG;
    public AudioSource crowdCheeringVictory;
    public AudioSource heartBeatSound;
	public AudioClip bellSoundClip;
	public AudioClip[] deathSoundClip;
    public void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
        else 
        {
            Debug.Log("DESTROY");
            Destroy(this.gameObject);
        }
    }
	// Use this for initialization
	void Start () 
	{ 
		BackgroundMusicController.instance.stop ();
		playCrowdSoundBG ();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public void playCrowdSoundBG()
    {
        if (ControllerScript.isSoundOn())
        {
            crowdSoundBG.Play();
        }
    }

    public void stopCrowdSoundBG()
    {
        crowdSoundBG.Stop();
    }

	public void playBellSoundClip()
	{
        if (ControllerScript.isSoundOn())
        {
            // One-shot clips go through this object's own AudioSource, so they can overlap each
            // other.
            this.GetComponent<AudioSource>().PlayOneShot(bellSoundClip);
        }
	}

    public void playCrowdCheeringVictory()
    {
        if (ControllerScript.isSoundOn())
        {
            crowdCheeringVictory.Play();
        }
    }

    public void playHeartBeatSound()
    {
        if (ControllerScript.isSoundOn())
        {
            heartBeatSound.Play();
        }
    }

    public void stopHeartBeatSound()
    {
        // Stops whatever the sound setting is now, so a beat started before sound was turned off
        // ends too.
        heartBeatSound.Stop();
    }

    public void playPlayerDeathSound()
    {
        if (ControllerScript.isSoundOn())
        {
            // The victory crowd cheer plays alongside each death sound.
            playCrowdCheeringSound();
            // The integer overload excludes the upper bound, so with three clips rnd is 0, 1 or 2.
            int rnd = Random.Range(0, deathSoundClip.Length);
            this.GetComponent<AudioSource>().PlayOneShot(deathSoundClip[rnd]);
        }
    }

    private void playCrowdCheeringSound() 
    {
        if (ControllerScript.isSoundOn())
        {
            crowdCheeringVictory.Play();
        }
    }

}
