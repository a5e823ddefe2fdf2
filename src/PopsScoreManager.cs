using System;

/// <summary>
/// Tells the ColorPops HUD of score changes and level-ups; Release drops its listeners when a round starts.
/// </summary>
public static class PopsScoreManager
{
    public static event Action<string> ScoreChanged;
    public static event Action LevelUp;

    public static void Release()
    {
        ScoreChanged = null;
        LevelUp = null;
    }

    public static void OnScoreChanged(string score)
    {
        ScoreChanged?.Invoke(score);
    }

    public static void onLevelUp()
    {
        LevelUp?.Invoke();
    }
}
