namespace Ad
{
    /// <summary>
    /// Layout a native wrapper draws itself in. No caller names a style, so it has no values yet.
    /// </summary>
    public enum NATIVE_STYLE
    {
    }
}
