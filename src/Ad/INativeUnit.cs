namespace Ad
{
    /// <summary>
    /// A unit that hands its loaded native ad over as a wrapper, or null when none is loaded.
    /// </summary>
    public interface INativeUnit
    {
        INativeWrapper PopAsWrapper();
    }
}
