/*
 * Serializable native ad setting of a placeholder: whether it has one and which network serves it.
 */
[System.Serializable] public class CANativeMediationDetails
{
    public AdNetworkName adType = AdNetworkName.EMPTY;
    public bool enabled = false;
}
