/*
 * Shows the shared ad button while this object is enabled and hides it on disable. A coroutine
 * waits for CPPlugin.instance and hides the more-apps button. If RemoveAds is 1, it shows only
 * that button, as shouldShowMoreAppsBtn allows, and stops. Otherwise it places the ad button,
 * waits, then shows it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ConsoliDLL;

public class CrossPromotionController : MonoBehaviour
{
	public RectTransform adButtonRectTransform;
	public bool shouldShowMoreAppsBtn;
	



	void OnEnable()
	{
		StartCoroutine (ShowButton ());
	}
	IEnumerator ShowButton()
	{
		while (!CPPlugin.instance) {
			yield return 0;
		}
		CPPlugin.instance.moreAppsBtn.SetActive (false);
		if (PlayerPrefs.GetInt ("RemoveAds") == 1) {
			CPPlugin.instance.moreAppsBtn.SetActive (shouldShowMoreAppsBtn);
			yield break;
		}
		if (adButtonRectTransform) {
			// Copies anchors and pivot before position, so the button lands on the placeholder's
			// pivot point.
			CPPlugin.instance.adButton.GetComponent<RectTransform>().anchorMax = adButtonRectTransform.anchorMax;
			CPPlugin.instance.adButton.GetComponent<RectTransform> ().anchorMin = adButtonRectTransform.anchorMin;
			CPPlugin.instance.adButton.GetComponent<RectTransform> ().pivot = adButtonRectTransform.pivot;
			CPPlugin.instance.adButton.GetComponent<RectTransform> ().position = adButtonRectTransform.position;
		}
		// Real time, so a paused timeScale doesn't hold the button back.
		yield return new WaitForSecondsRealtime (0.5f);
		while (!CPPlugin.instance.filesLoadedAndReady) {
			yield return 0;
		}
		CPPlugin.instance.ShowAdButton ();
	}
	void OnDisable()
	{
		if (CPPlugin.instance)
			CPPlugin.instance.HideAdButton ();
	}
}
