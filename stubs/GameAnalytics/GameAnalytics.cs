// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): initialization, design events and
// progression events. Each call prints one line instead of sending the event:
// "[GameAnalytics] initialized", "[GameAnalytics] design <event>[ <value>]" and
// "[GameAnalytics] progression <status> <progression01>[:<progression02>[:<progression03>]]".
using System.Globalization;
using UnityStandIn;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3
    }

    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Engine.Print("[GameAnalytics] initialized");
        }

        public static void NewDesignEvent(string eventName)
        {
            Engine.Print("[GameAnalytics] design " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Engine.Print("[GameAnalytics] design " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            string progression = progression01;
            if (!string.IsNullOrEmpty(progression02))
            {
                progression += ":" + progression02;
                if (!string.IsNullOrEmpty(progression03))
                {
                    progression += ":" + progression03;
                }
            }
            Engine.Print("[GameAnalytics] progression " + progressionStatus + " " + progression);
        }
    }
}
