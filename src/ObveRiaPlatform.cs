// The store the app is published on; the mediation server receives it as store.
public enum ObveRiaPlatform
{
    GooglePlay = 0,
    AppStore = 1,
    Amazon = 2
}
