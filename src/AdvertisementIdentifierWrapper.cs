/*
 * Starts advertising-ID generation on Android: init looks up the current Unity activity and the
 * plugin singleton through JNI, caches both statically, and returns the plugin's boolean answer
 * for the given game object name.
 */
using UnityEngine;

public class AdvertisementIdentifierWrapper
{
    private static AndroidJavaObject activityContext = null;
    private static AndroidJavaObject _plugin = null;

    public static bool init(string gameObjectName)
    {
        // Initiailizing the context
        using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
        // Initialize the Plugin
        using (var pluginClass = new AndroidJavaClass("com.obveria.sdk.deviceid.AdvertisingIDUnityWrapper"))
        {
            _plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
        }
        return _plugin.Call<bool>("generateAdvertisingId", activityContext, gameObjectName);
    }
}
