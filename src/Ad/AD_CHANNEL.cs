namespace Ad
{
    /// <summary>
    /// Network a unit comes from: one per broker (FBAdBroker, GgoAdBroker, UnityAdBroker). The name is
    /// also the source reported with each ad event.
    /// </summary>
    public enum AD_CHANNEL
    {
        FACEBOOK,
        ADMOB,
        UNITYADS,
    }
}
