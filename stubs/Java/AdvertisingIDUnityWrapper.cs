// Stand-in for the Android Java class com.obveria.sdk.deviceid.AdvertisingIDUnityWrapper (reached
// through UnityEngine.AndroidJavaClass): reads the device's advertising id. The stand-in device has
// one advertising id a process; generateAdvertisingId prints it with the activity and listener it
// was given, and answers true.
using System;
using UnityStandIn;

namespace com.obveria.sdk.deviceid
{
    public class AdvertisingIDUnityWrapper
    {
        static readonly string advertisingId = Guid.NewGuid().ToString();

        public static AdvertisingIDUnityWrapper getInstance()
        {
            return new AdvertisingIDUnityWrapper();
        }

        public bool generateAdvertisingId(object context, string gameObjectName)
        {
            Engine.Print("[AdvertisingID] " + advertisingId + " (context " + context + ", listener " + gameObjectName + ")");
            return true;
        }
    }
}
