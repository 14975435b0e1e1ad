// Stand-in for the cross-promotion plugin (ConsoliDLL.CPPlugin): the plugin object that lives
// across scenes and owns the "more apps" and promo ad buttons. The host builds it as the prefab
// would, with both button objects set. The promo files count as loaded one frame after Start.
// ShowAdButton and HideAdButton switch the ad button on and off and print one line each:
// "[CPPlugin] ad button shown", "[CPPlugin] ad button hidden" ("[CPPlugin] promo files loaded"
// when the files are ready).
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
            // A second plugin object (its scene loaded again) gives way to the one already living.
            if (instance && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            if (instance != this)
            {
                return;
            }
            Engine.Later(() =>
            {
                if (this && !filesLoadedAndReady)
                {
                    filesLoadedAndReady = true;
                    Engine.Print("[CPPlugin] promo files loaded");
                }
            });
        }

        public void ShowAdButton()
        {
            if (adButton)
            {
                adButton.SetActive(true);
            }
            Engine.Print("[CPPlugin] ad button shown");
        }

        public void HideAdButton()
        {
            if (adButton)
            {
                adButton.SetActive(false);
            }
            Engine.Print("[CPPlugin] ad button hidden");
        }
    }
}
