/*
 * Talks to the mediation server. syncWithServer posts the (compressed) JSON to the endpoint
 * numbered url on the server address from the settings, and returns the request to wait on.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class NetworkLayer : MonoBehaviour
{
    public WWW syncWithServer(int url, string json)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "text/plain";
        return new WWW(ObveRia.Instance.serverURL + url, Encoding.UTF8.GetBytes(json), headers);
    }
}
