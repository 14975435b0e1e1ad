/*
 * Shows the cross-promotion ad button once, when this component starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ConsoliDLL;

public class Demo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        CPPlugin.instance.ShowAdButton();
    }
}
