/*
 * Runs the bike selection screen. It shows one bike at a time with its price, lock overlay and
 * animated spec bars, spends saved cash to unlock bikes, and stores the chosen bike before loading
 * the mode screen. Bikes 1, 2 and 3 also unlock free once 1, 14 or 30 days have passed since a
 * timestamp saved on the first visit, and Update draws a countdown until then. Progress lives in
 * PlayerPrefs: playerCash, currentPlayer, sysString and "unlockBike" plus an index. A completed
 * rewarded video adds 3000 cash and reloads the scene so every value is read again.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class VehicleSelection : MonoBehaviour
{
    public GameObject VS_RvPanel;
    public GameObject unlock_all_bikes_btn;
	public GameObject[] bikes;
	public GameObject[] bike_properties;
	public GameObject[] lock_bikes;
	public int [] bike_prices;
	/// <summary>
	/// texts[0] shows cash and texts[1] the price of the displayed bike.
	/// </summary>
	public Text[] texts;
	/// <summary>
	/// btns[0] is shown for an unlocked bike and btns[1] for a locked one.
	/// </summary>
	public GameObject[] btns;
	public Button[] bike_selection_btns;
    /// <summary>
    /// One countdown text per bike, indexed like bikes; only the displayed bike's text is active.
    /// </summary>
    public Text[] BikeUnlockTime;


    private float fill_amount_value;
	private int active_index;
	public int current_player;
	private Text TimeRemaintoUnlock;
	public AudioSource music_source;
	public AudioSource sound_source;
	public AudioClip button;

    private System.DateTime currentDate;
    private System.TimeSpan time_span;
    private int min;
    private int hours;
    private int sec;
    private int day;

    /// <summary>
    /// Each flag limits the timed unlock of bikes 1, 2 and 3 to one run.
    /// </summary>
    private bool check_time_1;
    private bool check_time_2;
    private bool check_time_3;

	public Text unlockText;


	/// <summary>
	/// Index whose specs the bars ease toward each frame; it stays 0 until a selection button sets
	/// it.
	/// </summary>
	private int shown_bike;
    public BikeSpecs[] bike_specs;
	void Start()
	{
        // Must run before Update computes countdowns, because it writes the sysString timestamp
        // they subtract from.
        saveEnergyRefillTime();


		current_player = 0;	
		// Bike 0 is marked unlocked on every start, so at least one bike can be played.
		PlayerPrefs.SetInt ("unlockBike" + 0, 1);
		// BikeUnlock 1 marks every bike unlocked and hides the unlock-all button.
		if (PlayerPrefs.GetInt ("BikeUnlock")==1) {
			unlock_all_bikes_btn.SetActive (false);
			for (int i = 0; i < bikes.Length; i++) {
				PlayerPrefs.SetInt ("unlockBike" + i, 1);
			}	
		}
		vehicleSetting ();	
		cashSetting ();
		musicSetting ();
		soundSetting ();


		Time.timeScale = 1;

		GameAnalytics.NewDesignEvent("UI_Navigation:VehicleSelection:ScreenOpen");
    }
	public void LockVS_RVPanel(bool shouldOpen)
    {
        VS_RvPanel.SetActive(shouldOpen);
    }
	/// <summary>
	/// isRewarded is cleared so the next completed event grants cash once, and another video is
	/// requested. The analytics event is sent even when the plugin is not initialized.
	/// </summary>
	public void ShowVid(){
		if (PluginsInitialization.isPluginInitialized)
        {
            ObveRia.Instance.ShowRewardedVideo(3);
            PluginsInitialization.isRewarded = false;
            ObveRia.Instance.LoadRewarded(3);
        }
        GameAnalytics.NewDesignEvent("RewardedVideo:VehicleSelection:VideoShow");
    }

    /// <summary>
    /// Hides the rewarded-video panel, requests a video and subscribes GiveReward. OnDisable
    /// removes the handler so a disabled screen is not called.
    /// </summary>
    private void OnEnable()
    {
        LockVS_RVPanel(false);
		if (PluginsInitialization.isPluginInitialized)
			 ObveRia.Instance.LoadRewarded(3);
      
        ObveRia.onRewardedVideoAdCompletedEvent += GiveReward;
    }

    /// <summary>
    /// The flag limits each shown video to one reward. The analytics event is logged on every
    /// completed event, rewarded or not.
    /// </summary>
    public void GiveReward()
    {

        if (!PluginsInitialization.isRewarded)
        {
            GiveRewardComplete();
            PluginsInitialization.isRewarded = true;
            LockVS_RVPanel(false);
        }

        GameAnalytics.NewDesignEvent("RewardedVideo:VehicleSelection:VideoCompleted");
    }

    private void OnDisable()
    {
        ObveRia.onRewardedVideoAdCompletedEvent -= GiveReward;

    }

    /// <summary>
    /// Adds 3000 cash, e.g. 1200 becomes 4200, then reloads the scene so Start redraws the new
    /// total.
    /// </summary>
    public void GiveRewardComplete()
	{
		PlayerPrefs.SetInt ("playerCash", PlayerPrefs.GetInt ("playerCash") + 3000);
		Application.LoadLevel (Application.loadedLevel);
	}

    /// <summary>
    /// Values 0 to 3 show that bike with btns[1], its price and the unlock message. Any other value
    /// only sets shown_bike and plays the click.
    /// </summary>
    public void bikeSelectionEvents(int val)
    {
    	shown_bike=val;
        sound_source.PlayOneShot(button);
        if (val == 0) {	
			lockBikeFunction (val);
		}
		if (val == 1) {	
			lockBikeFunction (val);
		}
		if (val == 2) {	
			lockBikeFunction (val);
		}
		if (val == 3) {	
			lockBikeFunction (val);
		}
	}
	/// <summary>
	/// Values 0 to 3 show that bike with btns[0] and clear the countdown texts. Other values only
	/// set shown_bike.
	/// </summary>
	public void unlockBikeEvents(int val)
	{
		shown_bike=val;
        sound_source.PlayOneShot(button);
        if (val == 0) {	
			unlockBikeFunction (val);
		}
		if (val == 1) {	
			unlockBikeFunction (val);
		}
		if (val == 2) {	
			unlockBikeFunction (val);
		}
		if (val == 3) {	
			unlockBikeFunction (val);
		}
	}
	public void btnEvent(string name)
	{
        sound_source.PlayOneShot(button);
        // The last active bike in the array is the one bought. With 5000 cash and a price of 3000,
        // cash drops to 2000, the unlock is saved and the lock overlay hides; with too little cash
        // nothing changes.
        if (name == "buy") {	
			for (int i = 0; i < bikes.Length; i++)
			{
				if (bikes [i].activeSelf) {
					active_index = i;
				}
			}
			if (PlayerPrefs.GetInt ("playerCash") >= bike_prices [active_index]) {	
				PlayerPrefs.SetInt ("playerCash", PlayerPrefs.GetInt ("playerCash")-bike_prices[active_index]);	
				texts [0].text = PlayerPrefs.GetInt ("playerCash").ToString ();
				PlayerPrefs.SetInt ("unlockBike" + active_index, 1);
				lock_bikes [active_index].SetActive (false);
				btns [1].SetActive (false);
				btns [0].SetActive (true);
			}
		} else if (name == "play") {	
			// Saves the active bike's index as currentPlayer, which activatingBike and cashSetting
			// read on the next visit, then loads ModeSelection.
			for (int i = 0; i < bikes.Length; i++)
			{
				if (bikes [i].activeSelf) {
					current_player = i;
					PlayerPrefs.SetInt ("currentPlayer", current_player);
					GameAnalytics.NewDesignEvent("UI_Navigation:VehicleSelection:SelectedVehicle"+current_player);
					GameAnalytics.NewDesignEvent("UI_Navigation:VehicleSelection:ScreenClose");
                    SceneManager.LoadScene("ModeSelection");                    
                }
			}
		} else if (name == "back") {
			GameAnalytics.NewDesignEvent("UI_Navigation:VehicleSelection:Back_Btn_Click");
			SceneManager.LoadScene("MainMenu");    
        }


	}


	void unlockBikeFunction(int val)
	{
		btns [0].SetActive (true);
		btns [1].SetActive (false);
		texts [1].text = bike_prices [val].ToString ();
		activatingBike (val);
		bike_selection_btns [val].Select ();
		
		BikeUnlockTime[val].text="";
		unlockText.text="";
    }
	void lockBikeFunction(int val)
	{
		btns [0].SetActive (false);
		btns [1].SetActive (true);
		texts [1].text = bike_prices [val].ToString ();
		activatingBike (val);
		unlockText.gameObject.SetActive (true);
		unlockText.text="This bike unlocks in :";
	}
	/// <summary>
	/// Shows only bikes[val] and its countdown text and keeps that text in TimeRemaintoUnlock. The
	/// selected button follows the saved currentPlayer, not val. BikeUnlockTime must be at least as
	/// long as bikes.
	/// </summary>
	void activatingBike(int val)
	{
		for (int i=0; i<bikes.Length; i++) 
		{
			if (i == val) {
				bikes [i].SetActive (true);
				bike_selection_btns [PlayerPrefs.GetInt ("currentPlayer")].Select ();
				BikeUnlockTime[i].gameObject.SetActive(true);
				TimeRemaintoUnlock=BikeUnlockTime[i];
			} else {
				bikes [i].SetActive (false);
				BikeUnlockTime[i].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Hides lock overlays for unlocked bikes, then displays the saved currentPlayer bike, which is
	/// 0 when the key is missing.
	/// </summary>
	void vehicleSetting()
	{
		for (int i = 0; i < bikes.Length; i++)
		{
			if (PlayerPrefs.GetInt ("unlockBike" + i) == 1) {
				lock_bikes [i].SetActive (false);
				btns [0].SetActive (true);
			}
		}
		activatingBike (PlayerPrefs.GetInt ("currentPlayer"));
	}
	/// <summary>
	/// The price shown at start is that of the saved currentPlayer bike.
	/// </summary>
	void cashSetting()
	{
		texts [0].text = PlayerPrefs.GetInt ("playerCash").ToString ();
		texts [1].text = bike_prices [PlayerPrefs.GetInt ("currentPlayer")].ToString ();
	}
	void bikeProperties(int val)
	{
		if (val == 0) {
			fill_amount_value = 0.2f;
			for (int i = 0; i < bike_properties.Length; i++) {
				bike_properties [i].GetComponent<Image> ().fillAmount = fill_amount_value;
				fill_amount_value = fill_amount_value + 0.03f;
			}
		}
		if (val == 1) {
			fill_amount_value = 0.3f;
			for (int i = 0; i < bike_properties.Length; i++) {
				bike_properties [i].GetComponent<Image> ().fillAmount = fill_amount_value;
				fill_amount_value = fill_amount_value + 0.03f;
			}
		}
		if (val == 2) {
			fill_amount_value = 0.6f;
			for (int i = 0; i < bike_properties.Length; i++) {
				bike_properties [i].GetComponent<Image> ().fillAmount = fill_amount_value;
				fill_amount_value = fill_amount_value + 0.03f;
			}
		}
		if (val == 3) {
			fill_amount_value = 0.9f;
			for (int i = 0; i < bike_properties.Length; i++) {
				bike_properties [i].GetComponent<Image> ().fillAmount = fill_amount_value;
				fill_amount_value = fill_amount_value + 0.03f;
			}
		}
	}
	/// <summary>
	/// A music pref of 0 plays and any other value mutes; a missing key reads as 0.
	/// </summary>
	void musicSetting()
    {
		if (PlayerPrefs.GetInt ("music") == 0) {
			music_source.mute = false;
		} else {
			music_source.mute = true;
		}
	}
	void soundSetting()
	{
		if (PlayerPrefs.GetInt ("sound") == 0) {
			sound_source.mute = false;
		} else {
			sound_source.mute = true;
		}
	}

	/// <summary>
	/// The three blocks share time_span, which is recomputed only inside the countdown branches.
	/// The unlock checks therefore see the value from an earlier pass, and on the first frame it is
	/// zero.
	/// </summary>
	void Update()
	{
        
        if (PlayerPrefs.GetInt("unlockBike" + 1) == 0)
        {
            
              if (time_span.Days >= 1)
            {
                if (!check_time_1)
                {
                    // Saves bike 1 as unlocked and shows it; vehicleSetting then returns the
                    // display to the saved currentPlayer bike.
                    check_time_1 = true;
                    btns[0].SetActive(true);
                    btns[1].SetActive(false);
                    texts[1].text = bike_prices[1].ToString();
                    PlayerPrefs.SetInt("unlockBike" + 1, 1);
                    unlockBikeFunction(1);
                    vehicleSetting();
                }

            }
            else if (time_span.Days < 1)
            {
                time_span = calculateTimeDifference();
                // 0 - Days is 0 here, so only the time left in the day counts. With 3 h 20 min 5 s
                // elapsed the text reads "0 days : 20:39:54".
                day = 0 - time_span.Days;
                BikeUnlockTime[1].text = day.ToString();
                min = 60 - time_span.Minutes - 1;
                hours = 24 - time_span.Hours - 1;
                sec = 60 - time_span.Seconds - 1;
                BikeUnlockTime[1].text = day.ToString() + " days" + " : " + hours.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
            }

        }
        if (PlayerPrefs.GetInt("unlockBike" + 2) == 0)
        {
            if (time_span.Days >= 14)
            {
                if (!check_time_2)
                {
                    check_time_2 = true;
                    btns[0].SetActive(true);
                    btns[1].SetActive(false);
                    texts[1].text = bike_prices[2].ToString();
                    PlayerPrefs.SetInt("unlockBike" + 2, 1);
                    unlockBikeFunction(2);
                    vehicleSetting();
                }
            }
            else if (time_span.Days < 14)
            {
                // With 5 days 2 h 10 min 15 s elapsed, day = 13 - 5 = 8, hours = 24 - 2 - 1 = 21,
                // min = 49 and sec = 44, giving "8 days : 21:49:44".
                time_span = calculateTimeDifference();
                day = 13 - time_span.Days;
                BikeUnlockTime[2].text = day.ToString();
                min = 60 - time_span.Minutes - 1;
                hours = 24 - time_span.Hours - 1;
                sec = 60 - time_span.Seconds - 1;

                BikeUnlockTime[2].text = day.ToString() + " days" + " : " + hours.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
            }
        }
        if (PlayerPrefs.GetInt("unlockBike" + 3) == 0)
        {
            if (time_span.Days >= 30)
            {
                if (!check_time_3)
                {
                    check_time_3 = true;
                    btns[0].SetActive(true);
                    btns[1].SetActive(false);
                    texts[1].text = bike_prices[3].ToString();
                    PlayerPrefs.SetInt("unlockBike" + 3, 1);
                    unlockBikeFunction(3);
                    vehicleSetting();
                }
            }
            else if (time_span.Days < 30)
            {
                time_span = calculateTimeDifference();
                day = 29 - time_span.Days;
                BikeUnlockTime[3].text = day.ToString();
                min = 60 - time_span.Minutes - 1;
                hours = 24 - time_span.Hours - 1;
                sec = 60 - time_span.Seconds - 1;
                // Bike 3 pads the day count to two digits, so 7 shows as "07".
                BikeUnlockTime[3].text = day.ToString("00") + " days" + " : " + hours.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
            }
        }
		// Runs every frame so the bars keep easing toward the shown bike's specs.
		setBikeSpecs (shown_bike);
    }

    /// <summary>
    /// Reads back the DateTime saved as its ToBinary string and subtracts it from now. With no
    /// saved key it returns a zero span.
    /// </summary>
    private System.TimeSpan calculateTimeDifference()
    {

        if (!PlayerPrefs.HasKey("sysString")) return new System.TimeSpan();

        System.DateTime date = System.DateTime.Now;
        System.DateTime oldDate = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("sysString")));
        return date.Subtract(oldDate);
    }

    /// <summary>
    /// Writes the timestamp only when none exists, so countdowns measure from the first time this
    /// screen started.
    /// </summary>
    public void saveEnergyRefillTime()
    {
        if (!PlayerPrefs.HasKey("sysString"))
        {
            PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
            print("Saving this date to prefs: " + System.DateTime.Now);
        }
    }

    /// <summary>
    /// Lerp with t = deltaTime moves each bar a small share of the gap per frame, about 1.7% at 60
    /// fps, so bars ease rather than jump. Bar 1 follows braking and bar 2 handling, which differs
    /// from the field order of BikeSpecs.
    /// </summary>
    void setBikeSpecs(int val)
	{
        bike_properties[0].GetComponent<Image>().fillAmount = Mathf.Lerp(bike_properties[0].GetComponent<Image>().fillAmount,bike_specs[val].acceleration, Time.deltaTime);
        bike_properties[1].GetComponent<Image>().fillAmount = Mathf.Lerp(bike_properties[1].GetComponent<Image>().fillAmount,bike_specs[val].braking, Time.deltaTime);
        bike_properties[2].GetComponent<Image>().fillAmount = Mathf.Lerp(bike_properties[2].GetComponent<Image>().fillAmount,bike_specs[val].handling, Time.deltaTime);
        bike_properties[3].GetComponent<Image>().fillAmount = Mathf.Lerp(bike_properties[3].GetComponent<Image>().fillAmount,bike_specs[val].suspension, Time.deltaTime);
    }


}
/// <summary>
/// Target fill amounts for the four spec bars. An Image fill runs from 0 to 1, so values are read
/// on that scale.
/// </summary>
[System.Serializable]
public class BikeSpecs
{
    public float acceleration;
    public float handling;
    public float braking;
    public float suspension;
}
