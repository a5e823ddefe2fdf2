namespace Ad
{
    /// <summary>
    /// A loaded native ad handed out by a native unit. A custom UI (UseCustomUI) takes the network's
    /// own ad with Cvt2Native; otherwise the wrapper draws itself with Show.
    /// </summary>
    public interface INativeWrapper
    {
        void Dispose();

        void Show(int x, int y, int w, int h, NATIVE_STYLE style);

        T Cvt2Native<T>()
            where T : class;

        void Show();

        bool UseCustomUI();
    }
}
