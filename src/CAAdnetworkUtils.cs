/*
 * Keeps the mediation stats in PlayerPrefs: requests, impressions and clicks per ad network, and
 * the sessions of each placeholder (a request that starts a show). CompressJson and UnZip turn
 * JSON into the compressed text the mediation server exchanges and back: GZip, then Base64.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using SimpleJSON;
using UnityEngine;

public static class CAAdnetworkUtils
{
    /// <summary>
    /// The per-network stats walked by getMediationStats and clearMediationStats. Sessions are
    /// counted per placeholder instead, so they are not in this list.
    /// </summary>
    private static readonly string[] networkStats = { "requests", "impressions", "clicks" };

    /// <summary>
    /// Counts one request for the network. When isSceneSession is true it also counts a session for
    /// the adapter's shownForPlaceholder, which goes to None if the adapter has not been given a
    /// placeholder.
    /// </summary>
    public static void saveAdNetworkRequest(AdNetwork adNetwork, bool isSceneSession)
    {
        increment("requests", adNetwork.networkName.ToString());
        if (isSceneSession)
        {
            increment("sessions", adNetwork.shownForPlaceholder.ToString());
        }
    }

    public static void saveAdNetworkImpression(AdNetwork adNetwork, bool isSceneSession)
    {
        increment("impressions", adNetwork.networkName.ToString());
    }

    public static void saveAdNetworkClick(AdNetwork adNetwork, bool isSceneSession)
    {
        increment("clicks", adNetwork.networkName.ToString());
    }

    private static string key(string stat, string name)
    {
        // Example: a click on FACEBOOKBANNER is stored under ObveRia_clicks_FACEBOOKBANNER,
        // because enum ToString gives the member name.
        return "ObveRia_" + stat + "_" + name;
    }

    private static void increment(string stat, string name)
    {
        // A missing key reads as 0, so the first increment stores 1.
        PlayerPrefs.SetInt(key(stat, name), PlayerPrefs.GetInt(key(stat, name)) + 1);
    }

    // The saved counts that are not zero, per network and per placeholder.
    public static JSONClass getMediationStats()
    {
        JSONClass stats = new JSONClass();
        // Keys are built from the enums' current members, so a count saved under a name since
        // removed from them is neither reported nor cleared.
        foreach (AdNetworkName network in Enum.GetValues(typeof(AdNetworkName)))
        {
            foreach (string stat in networkStats)
            {
                int count = PlayerPrefs.GetInt(key(stat, network.ToString()));
                if (count > 0)
                {
                    // The JSON key drops the ObveRia_ prefix, so the click count above is reported
                    // as clicks_FACEBOOKBANNER.
                    stats[stat + "_" + network].AsInt = count;
                }
            }
        }
        foreach (PlaceholderName placeholder in Enum.GetValues(typeof(PlaceholderName)))
        {
            int count = PlayerPrefs.GetInt(key("sessions", placeholder.ToString()));
            if (count > 0)
            {
                stats["sessions_" + placeholder].AsInt = count;
            }
        }
        return stats;
    }

    /// <summary>
    /// Deletes exactly the keys getMediationStats reads, so the next report starts from zero.
    /// </summary>
    public static void clearMediationStats()
    {
        foreach (AdNetworkName network in Enum.GetValues(typeof(AdNetworkName)))
        {
            foreach (string stat in networkStats)
            {
                PlayerPrefs.DeleteKey(key(stat, network.ToString()));
            }
        }
        foreach (PlaceholderName placeholder in Enum.GetValues(typeof(PlaceholderName)))
        {
            PlayerPrefs.DeleteKey(key("sessions", placeholder.ToString()));
        }
    }

    public static string CompressJson(string json)
    {
        using (MemoryStream output = new MemoryStream())
        {
            // The GZip stream must be disposed before ToArray, because disposing writes its final
            // block; reading output inside this using would give a truncated stream.
            using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(json);
                gzip.Write(bytes, 0, bytes.Length);
            }
            return Convert.ToBase64String(output.ToArray());
        }
    }

    public static string UnZip(string compressed)
    {
        // Reverses CompressJson: decode the Base64, gunzip, then read the result as UTF-8. Input
        // that is not valid Base64 throws a FormatException.
        using (GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(compressed)), CompressionMode.Decompress))
        using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }
}
