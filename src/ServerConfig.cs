/*
 * Sends the saved mediation stats to the mediation server through NetworkLayer, and clears them
 * once the server has accepted them.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;

public class ServerConfig
{
    private static ServerConfig _instance;

    public static ServerConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ServerConfig();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A coroutine that the caller must run with StartCoroutine. With no NetworkLayer in the scene
    /// it ends at once and the counts stay saved.
    /// </summary>
    public IEnumerator sendMediationStats(int url)
    {
        NetworkLayer network = GameObject.FindObjectOfType<NetworkLayer>();
        if (network == null)
        {
            yield break;
        }

        JSONClass statsJson = CAAdnetworkUtils.getMediationStats();
        statsJson.Add("package", ObveRia.Instance.bundleIdentifier);
        statsJson.Add("sdkVersion", CAConstants.sdkVersionID);
        // Empty when no session token has been saved.
        statsJson.Add("sessionToken", PlayerPrefs.GetString("sessionToken", ""));

        WWW www = network.syncWithServer(url, CAAdnetworkUtils.CompressJson(statsJson.ToString()));
        // Polls once per frame until the request finishes, with no timeout.
        while (!www.isDone)
        {
            yield return null;
        }

        // Counts are cleared only when the request finishes without an error, so a failed send
        // keeps them for the next attempt. Counts added while the request was in flight are
        // cleared too.
        if (string.IsNullOrEmpty(www.error))
        {
            CAAdnetworkUtils.clearMediationStats();
            CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, "sendMediationStats", "stats sent");
        }
        else
        {
            CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, "sendMediationStats", "stats not sent: " + www.error);
        }
        www.Dispose();
    }
}
