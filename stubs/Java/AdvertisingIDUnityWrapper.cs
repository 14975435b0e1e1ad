// Stand-in for the Android Java class com.obveria.sdk.deviceid.AdvertisingIDUnityWrapper (reached
// through UnityEngine.AndroidJavaClass): reads the device's advertising id. The stand-in device
// has one advertising id, generated once per process (the device stays the same from launch to
// launch); generateAdvertisingId prints it
// ("[AdvertisingID] <id> (context <activity>, listener <gameObjectName>)") and answers true, or
// false without an activity to ask from.
using System;
using UnityStandIn;

namespace com.obveria.sdk.deviceid
{
    public class AdvertisingIDUnityWrapper
    {
        static readonly string advertisingId = Guid.NewGuid().ToString();
        static AdvertisingIDUnityWrapper instance;

        public static AdvertisingIDUnityWrapper getInstance()
        {
            instance ??= new AdvertisingIDUnityWrapper();
            return instance;
        }

        public bool generateAdvertisingId(object context, string gameObjectName)
        {
            if (context == null)
            {
                Engine.Print("[AdvertisingID] no activity to read the advertising id from");
                return false;
            }
            Engine.Print("[AdvertisingID] " + advertisingId + " (context " + context + ", listener " + gameObjectName + ")");
            return true;
        }
    }
}
