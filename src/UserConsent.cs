/*
 * Runs the first-launch consent screen. If the stored UserConsent value is 0, the panel stays
 * visible until the player taps Ok or No. Each answer initializes ObveRia with or without
 * consent, saves the answer and loads MainMenu after five seconds. On later launches, OnEnable
 * hides the panel and initializes ObveRia from the saved IsInitialize value. GameAnalytics
 * design events record the screen opening, closing and each answer.
 */
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.SceneManagement;

public class UserConsent : MonoBehaviour
{

    public string policy = "http://www.gamedeveloper.example/privacypolicy.html";

    private void OnEnable()
    {

        // A missing key reads as 0, so a fresh install shows the consent panel.
        if (PlayerPrefs.GetInt("UserConsent") == 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);

            // IsInitialize holds the saved answer: 1 initializes ObveRia with consent, and any
            // other value initializes it without consent.
            if (PlayerPrefs.GetInt("IsInitialize") == 1)
            {
                ObveRia.Instance.initialize(true);
            }
            else
            {
                ObveRia.Instance.initialize(false);
            }

            Debug.Log("isInitizlized:" + PlayerPrefs.GetInt("IsInitialize"));
            // Invoke runs after the object is deactivated because this MonoBehaviour stays alive,
            // and the scene switch happens after five seconds of scaled time.
            Invoke("switchScreen", 5f);
        }
    }

    private void Start()
    {
        GameAnalytics.NewDesignEvent("UI_Navigation:GDPR_Consent_Screen:Screen_Opened");
    }

    private void OnDisable()
    {
        GameAnalytics.NewDesignEvent("UI_Navigation:GDPR_Consent_Screen:Screen_Closed");
    }
    void switchScreen()
    {
        Debug.Log("Invoked");
        SceneManager.LoadScene("MainMenu");
    }
    public void PrivacyPolicy()
    {
        Application.OpenURL(policy);
    }

    /// <summary>
    /// Ok and No follow the same order. Each one initializes ObveRia before deactivating the
    /// panel and saving the answer, then schedules the scene switch.
    /// </summary>
    public void Ok()
    {

        PluginsInitialization.isConsent = true;
        ObveRia.Instance.initialize(true);
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("UserConsent", 1);
        PlayerPrefs.SetInt("IsInitialize", 1);
        Invoke("switchScreen", 5f);
        GameAnalytics.NewDesignEvent("UI_Navigation:GDPR_Consent_Screen:UserConsent_Yes_BtnClick");

    }
    public void No()
    {
        PluginsInitialization.isConsent = false;
        ObveRia.Instance.initialize(false);
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("UserConsent", 1);
        PlayerPrefs.SetInt("IsInitialize", 0);
        Invoke("switchScreen", 5f);
        GameAnalytics.NewDesignEvent("UI_Navigation:GDPR_Consent_Screen:UserConsent_No_BtnClick");



    }



}
