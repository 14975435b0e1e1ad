// Stand-in for the cross-promotion plugin (ConsoliDLL.CPPlugin): the plugin object that lives
// across scenes and owns the "more apps" and promo ad buttons. The host builds it as the prefab
// would, with both button objects set. The promo files count as loaded one frame after Start.
// ShowAdButton and HideAdButton switch the ad button on and off; each step prints one line.
using UnityEngine;
using UnityStandIn;

namespace ConsoliDLL
{
    public class CPPlugin : MonoBehaviour
    {
        public static CPPlugin instance;

        public GameObject moreAppsBtn;
        public GameObject adButton;
        public bool filesLoadedAndReady;

        void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            Engine.Later(() =>
            {
                filesLoadedAndReady = true;
                Engine.Print("[CPPlugin] promo files loaded");
            });
        }

        public void ShowAdButton()
        {
            adButton.SetActive(true);
            Engine.Print("[CPPlugin] ad button shown");
        }

        public void HideAdButton()
        {
            adButton.SetActive(false);
            Engine.Print("[CPPlugin] ad button hidden");
        }
    }
}
