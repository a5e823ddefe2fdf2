namespace Ad
{
    /// <summary>
    /// Kind of ad a unit serves; each network's broker picks the unit class by it.
    /// </summary>
    public enum AD_TYPE
    {
        BANNER,
        INTERSTITIAL,
        VIDEO,
        NATIVE,
        NATIVE_INTERSTITIAL,
    }
}
