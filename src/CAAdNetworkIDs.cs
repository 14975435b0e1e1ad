/*
 * Serializable IDs of one ad network, named as the CAConstants keys under which the adapters read
 * them: appKey, appID, adUnitID and extraID_1.
 */
[System.Serializable] public class CAAdNetworkIDs
{
    public AdNetworkName network;
    public string appKey = "";
    public string appID = "";
    public string adUnitID = "";
    public string extraID_1 = "";
}
