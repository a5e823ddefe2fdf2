/// <summary>
/// ColorPops' game state.
/// </summary>
public static class PopsApplicationModel
{
    /// <summary>Play time in ColorPops since the player last went back home.</summary>
    public static float playPopsTimeNotBackHome;

    public static void addPlayPopsTimeNotBackHome(float time)
    {
        playPopsTimeNotBackHome += time;
    }
}
