/*
 * Hides every listed remove-ads button on Awake when ads are already removed, and again when
 * RemoveAdsFunction is called; it does not change isRemoveAds itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsScript : MonoBehaviour
{

    public Button[] RemoveAdButtons;


    void Awake()
    {
        if (PluginsInitialization.isRemoveAds == true)
        {
            foreach (Button button in RemoveAdButtons)
                button.gameObject.SetActive(false);
        }

    }

    public void RemoveAdsFunction()
    {
        foreach (Button button in RemoveAdButtons)
            button.gameObject.SetActive(false);
    }

}
