/*
 * The SDK's log: each line names its level, class and method, and goes out through Debug.Log.
 */
using UnityEngine;

public class CALogManager
{
    public enum LogType
    {
        DEV,
        INFO
    }

    private static CALogManager _instance;

    public static CALogManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CALogManager();
            }
            return _instance;
        }
    }

    public void Log(LogType type, string className, string methodName, string message, string extra = "")
    {
        Debug.Log("[ObveRia " + type + "] " + className + "." + methodName + ": " + message + (string.IsNullOrEmpty(extra) ? "" : " " + extra));
    }
}
