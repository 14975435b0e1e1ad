/*
 * Drives the in-race HUD. It shows one panel from `panels` at a time, applies the saved music,
 * sound and control preferences, and turns stick attacks into a thrown physics object, allowing at
 * most ten throws. Scene buttons call btnEvents with a name string, which pauses or resumes time,
 * loads scenes or toggles preferences. While the object is enabled it listens to ObveRia's
 * rewarded-video events, and a completed video resets the throw count and resumes play. Several
 * steps read PlayersSpawnManager, UIManager and LapManager from this GameObject or its children.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
	public GameObject []panels;
	public GameObject []controls;
	public Sprite []music_on_off;
	public Sprite []music_on_off_pressed;
	public Sprite []sound_on_off;
	public Sprite []sound_on_off_pressed;
	public Sprite []controllers;
	public Sprite []controllers_pressed;
	public Image music_image;
	public Image sound_image;
	public Image button_image;
	public Image tilt_image;
	public Button music_btn;
	public Button sound_btn;
	public GameObject stick;
	public GameObject stick_image;
	public AudioSource music_source;
	public AudioSource sound_source;
	public AudioClip btnSound;
	public SpriteState sprite1;
	public SpriteState sprite2;
	/// <summary>
	/// Seconds of scaled time since the scene started; attacks are ignored until it passes 7.
	/// </summary>
	public float timer;
	public GameObject video_not_available;
	 
	bool is_available;
	/// <summary>
	/// Throws made in this race, from 0 to 10; it also picks which child of stick_image is visible.
	/// </summary>
	int attack_counter;
	/// <summary>
	/// Points to the most recently awakened controller; each Awake overwrites it.
	/// </summary>
	public static UIController instance;

	private void Awake()
	{
		instance = this;
		if (PluginsInitialization.isPluginInitialized)
			ObveRia.Instance.HideBanner();

	}
	void Start()
	{
		attack_counter = 0;
		activatingStick (attack_counter);
		activatingPanels (0);
		musicSetting ();
		soundSetting ();
		controlSetting ();
		// Time.timeScale persists across scene loads, so a race entered after a pause is unpaused
		// here.
		Time.timeScale = 1;
		ModeSelection.modeNumber = 0;
		// The event name embeds the level number, e.g. selected_level 3 gives "LevelNo3Start".
		GameAnalytics.NewDesignEvent("LevelNo" + LevelSelection.selected_level + "Start");
	}
	void Update()
	{
		// Uses scaled deltaTime, so the timer stops while timeScale is 0.
		timer = timer+Time.deltaTime;
		{
            // Pressing and releasing Left Control calls stickEvent with true and false, the same
            // entry point other callers use.
            if (Input.GetKeyDown(KeyCode.LeftControl))
            {
                stickEvent(true);
            }
            if (Input.GetKeyUp(KeyCode.LeftControl))
            {
                stickEvent(false);
            }
		}
	}
	/// <summary>
	/// Hides the given panel and then shows panels[0], so closing panels[0] itself leaves it
	/// visible. Only a panel named "RewardVideo" restarts time.
	/// </summary>
	public void ClosePanel(GameObject panel)
	{
		panel.SetActive (false);
		activatingPanels(0);
		if(panel.name == "RewardVideo")
		{
			Time.timeScale = 1;
		}
	}
	public void stickEvent(bool attack)
	{
		// Truncating to int means attacks start once 8 whole seconds have passed; timer 7.9 gives
		// 7 and is ignored.
		if (((int)timer) > 7) {
			transform.gameObject.GetComponent<PlayersSpawnManager> ().bikeAnim.tryAttack (attack);	
            sound_source.PlayOneShot(btnSound);
			// Only a release throws, and only while fewer than 10 throws have been made; the
			// counter rises before activatingStick so the next child of stick_image is shown.
			if (!attack && attack_counter < 10)
			{
				transform.gameObject.GetComponent<PlayersSpawnManager> ().bikeAnim.tryAttack (attack);
				attack_counter = attack_counter + 1;
				activatingStick (attack_counter);
				stick.SetActive (true);
				// The rigidbody must be non-kinematic before AddForce, because forces do not move
				// a kinematic body.
				stick.GetComponent<Rigidbody>().isKinematic = false;
				stick.transform.position = transform.gameObject.GetComponent<PlayersSpawnManager>().player.GetComponentInChildren<StickPosition> ().gameObject.transform.position;
				stick.GetComponent<Rigidbody> ().AddForce( transform.gameObject.GetComponent<PlayersSpawnManager>().player.transform.forward * 40000);
				// Invoke runs on scaled time, so the stick is hidden one game second later.
				Invoke ("resetStick", 1);
			}
			// Checked after the throw, so the tenth release pauses time and shows panel 5 in the
			// same call; later attacks repeat this step.
			if (attack_counter >= 10) {
				activatingStick (attack_counter);
				transform.gameObject.GetComponent<PlayersSpawnManager> ().bikeAnim.tryAttack (false);	
                Time.timeScale = 0;
				activatingPanels (5);
			}
		}
	}
	/// <summary>
	/// Puts the stick back to kinematic and hidden, ready for stickEvent to place and push it
	/// again.
	/// </summary>
	void resetStick()
	{
		stick.GetComponent<Rigidbody>().isKinematic = true;
		stick.SetActive (false);
	}
	/// <summary>
	/// Each branch is a separate if on the button name, and an unknown name only plays the click.
	/// Time.timeScale survives scene loads, so branches that load a scene after a pause set it to 1
	/// first.
	/// </summary>
	public void btnEvents(string name)
	{
		sound_source.PlayOneShot(btnSound);
		if (name == "cross") {
			Time.timeScale = 1;
			activatingPanels (0);
		}
		if (name == "home") {
			Time.timeScale = 1;
			SceneManager.LoadScene ("MainMenu");
		}
		if (name == "retry") {
			Time.timeScale = 1;

			// The lap counter is static, so without this it would carry into the reloaded race.
			TriggerDetector.lap_counter_check = 0;

			SceneManager.LoadScene ("GamePlay");
		}
		if (name == "continue") {
			Time.timeScale = 1;

			SceneManager.LoadScene("LevelSelection");

		}
		if (name == "music") {
			// The music and sound prefs are 0 for on and 1 for off, and a missing key reads as 0.
			// The same value indexes the sprite arrays in musicSetting and soundSetting.
			if (PlayerPrefs.GetInt ("music") == 0) {
				PlayerPrefs.SetInt ("music", 1);	
				musicSetting ();
			} else {
				PlayerPrefs.SetInt ("music", 0);	
				musicSetting ();
			}
		}
		if (name == "sound") {
			if (PlayerPrefs.GetInt ("sound") == 0) {
				PlayerPrefs.SetInt ("sound", 1);
				soundSetting ();
			}
			else {
				PlayerPrefs.SetInt ("sound", 0);
				soundSetting ();
			}
		}
		// controls 0 selects button input and 1 selects tilt; controlSetting applies the choice.
		if (name == "button") {
			PlayerPrefs.SetInt ("controls", 0);
			controlSetting ();
		}
		if (name == "tilt") {
			PlayerPrefs.SetInt ("controls", 1);
			controlSetting ();
		}
		if (name == "dismiss") {
			Time.timeScale = 1;
			activatingPanels (1);
		}
		if (name == "pause") {
			Time.timeScale = 0;
			activatingPanels(4);
			// Pausing silences LapManager's sounds. Resume restores them only when the sound pref
			// is 0, so a muted player stays muted.
			transform.gameObject.GetComponentInChildren<LapManager> ().soundOff ();
		}
		if (name == "resume") {
			Time.timeScale = 1;
			activatingPanels (0);
			if (PlayerPrefs.GetInt ("sound") == 0) 
			{
				transform.gameObject.GetComponentInChildren<LapManager> ().soundOn ();			
			}	
		}
		if (name == "rateUs") {
			Application.OpenURL (ObveRia.Instance.RateUsURL());
			PlayerPrefs.SetInt ("rated", 1);
		}
		if (name == "dismissRate") {
			Time.timeScale = 1;
			activatingPanels(1);
		}
		if (name == "likeRate") {
			Time.timeScale = 1;
			Application.OpenURL (ObveRia.Instance.RateUsURL());
			PlayerPrefs.SetInt ("rated", 1);
			activatingPanels(1);
		}

		if (name == "notavailable") {
			Time.timeScale = 1;
			activatingPanels (0);
		}
		if (name == "watchVideo") {
			showVideo ();
		}
        if(name == "newGame") 
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bikegame");
            transform.gameObject.GetComponent<UIManager>().popUpAd.SetActive(false);
        }
        if(name == "crossAd")
        {
            transform.gameObject.GetComponent<UIManager>().popUpAd.SetActive(false);
        }
        if(name == "vehicle")
        {
            SceneManager.LoadScene("VehicleSelection");
        }
        if(name == "mode")
        {
            SceneManager.LoadScene("ModeSelection");
        }

    }
	/// <summary>
	/// Shows exactly panels[val] and hides the rest; a val outside the array hides every panel.
	/// </summary>
	public void activatingPanels(int val)
	{
		for (int i=0; i<panels.Length; i++) 
		{
			if (i == val) {
				panels [i].SetActive (true);
			} else {
				panels [i].SetActive (false);
			}
		}
	}
	/// <summary>
	/// The pref indexes music_on_off and music_on_off_pressed directly, so it must stay within
	/// those arrays. Any value other than 0 mutes music_source.
	/// </summary>
	void musicSetting()
	{
		music_image.sprite = music_on_off [PlayerPrefs.GetInt ("music")];
		sprite1.pressedSprite = music_on_off_pressed[PlayerPrefs.GetInt ("music")];
		music_btn.spriteState = sprite1;
		if (PlayerPrefs.GetInt ("music") == 0) {
			music_source.mute = false;
		} else {
			music_source.mute = true;
		}
	}
	void soundSetting()
	{
		sound_image.sprite = sound_on_off [PlayerPrefs.GetInt ("sound")];
		sprite2.pressedSprite = sound_on_off_pressed[PlayerPrefs.GetInt ("sound")];
		sound_btn.spriteState = sprite2;
		if (PlayerPrefs.GetInt ("sound") == 0) {
			sound_source.mute = false;
		} else {
			sound_source.mute = true;
		}
	}
	/// <summary>
	/// Marks the chosen mode with a pressed sprite and enables the matching control root from
	/// UIManager. Values other than 0 or 1 change nothing.
	/// </summary>
	void controlSetting()
	{
		if (PlayerPrefs.GetInt ("controls") == 0) 
		{
			button_image.sprite = controllers_pressed [0];
			tilt_image.sprite = controllers [1];
			transform.gameObject.GetComponent<UIManager> ().buttons_control.SetActive (true);
			transform.gameObject.GetComponent<UIManager> ().tilt_control.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("controls") == 1) 
		{
			button_image.sprite = controllers [0];
			tilt_image.sprite = controllers_pressed [1];
			transform.gameObject.GetComponent<UIManager> ().buttons_control.SetActive (false);
			transform.gameObject.GetComponent<UIManager> ().tilt_control.SetActive (true);
		}
	}
	/// <summary>
	/// Shows only child val of stick_image. Reaching 10 throws needs an eleventh child, or every
	/// child is hidden.
	/// </summary>
	public void activatingStick(int val)
	{
		for (int i=0; i<stick_image.transform.childCount; i++) 
		{
			if (i == val) {
				stick_image.transform.GetChild (i).gameObject.SetActive (true);
			} else {
				stick_image.transform.GetChild (i).gameObject.SetActive (false);
			}
		}
	}

    public void onRewardedVideoLoad()
    {
        is_available = true;
    }

    /// <summary>
    /// Resets the throw limit and returns to panel 0 with time running, undoing the pause set by
    /// the tenth throw.
    /// </summary>
    public void onRewardedVideoComplete()
    {
        attack_counter = 0;
        activatingStick(0);
        activatingPanels(0);
        Time.timeScale = 1;
    }

    public void onRewardedVideoFail()
    {
        is_available = false;
    }

    public void onRewardedVideoFailToShow()
    {
        activatingPanels(6);
    }
    


	/// <summary>
	/// isRewarded is cleared so the next completed event grants one reward, and another video is
	/// requested for later use.
	/// </summary>
	public void showVideo()
	{
		Debug.Log ("In Show Video func!!!");

        if (PluginsInitialization.isPluginInitialized)
        {
            ObveRia.Instance.ShowRewardedVideo(5);
            PluginsInitialization.isRewarded = false;
            ObveRia.Instance.LoadRewarded(5);
        }
    }
	/// <summary>
	/// Subscribes to ObveRia's static events. OnDisable removes the same four handlers, so a
	/// disabled controller is no longer called.
	/// </summary>
	private void OnEnable()
	{
		if (PluginsInitialization.isPluginInitialized)
			ObveRia.Instance.LoadRewarded (5);

        ObveRia.onRewardedVideoAdCompletedEvent += GiveReward;
        ObveRia.onRewardedVideoAdLoadedEvent += onRewardedVideoLoad;
        ObveRia.onRewardedVideoAdFailedEvent += onRewardedVideoFail;
        ObveRia.onRewardedVideoAdFailedToShowEvent += onRewardedVideoFailToShow;
    }


	public void showRewardedVideo()
    {
		


    }

    /// <summary>
    /// The isRewarded flag lets each shown video grant one reward even if the completed event fires
    /// again.
    /// </summary>
    public void GiveReward()
    {

     if(!PluginsInitialization.isRewarded)
     {
        onRewardedVideoComplete();
        PluginsInitialization.isRewarded = true;
     }
  
     
    }

    private void OnDisable()
    {
        ObveRia.onRewardedVideoAdCompletedEvent -= GiveReward;
        ObveRia.onRewardedVideoAdLoadedEvent -= onRewardedVideoLoad;
        ObveRia.onRewardedVideoAdFailedEvent -= onRewardedVideoFail;
        ObveRia.onRewardedVideoAdFailedToShowEvent -= onRewardedVideoFailToShow;

    }
}
