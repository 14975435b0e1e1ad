/*
 * Shared keys and fixed values for the adapters. ADAPP_ID and ADUNIT_ID are the keys the adapters
 * use to read IDs from their adIDs lookup.
 */
using UnityEngine;

public static class CAConstants
{
    public const string REQUEST_LOADED = "loaded";
    public const string REQUEST_FAILED = "failed";
    public const string ObveRiaVersion = "3.3.21";
    public const string sdkVersionID = "91";
    public const float LOAD_THRESHOLD = 5.0f;
    public static string networkErrorMsg = "Sorry! There was a Network Error";
    public const string ADAPP_KEY = "appKey";
    public const string ADAPP_ID = "appID";
    public const string ADUNIT_ID = "adUnitID";
    public const string EXTRA_ID_1 = "extraID_1";
}
