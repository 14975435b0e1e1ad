// Stand-in for the Android Java class com.unity3d.player.UnityPlayer (reached through
// UnityEngine.AndroidJavaClass): the player's current activity, a plain stand-in object for the
// device's running activity. It is readonly so it stays set from launch to launch.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly object currentActivity = new UnityPlayerActivity();
    }

    // The activity the game runs in.
    public class UnityPlayerActivity
    {
        public override string ToString()
        {
            return "com.unity3d.player.UnityPlayerActivity";
        }
    }
}
