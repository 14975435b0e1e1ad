/*
 * Serializable setting of one ad format of a placeholder: the networks in mediation order, the
 * failover network, whether the first ad of a run is skipped, and Count, the next network of the
 * round robin.
 */
[System.Serializable] public class CAMediationDetails<T>
{
    public T[] networkList = new T[0];
    public T failOver;
    public bool skipFirst;
    public int Count;
    private bool isFirst = true;

    // True only the first time it is read, so skipFirst skips one ad.
    public bool IsFirst
    {
        get
        {
            bool first = isFirst;
            isFirst = false;
            return first;
        }
    }
}
