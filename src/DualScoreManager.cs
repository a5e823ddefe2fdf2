using UnityEngine;

/// <summary>
/// The score of the current DualMatch round, counted from each change the game reports.
/// </summary>
public static class DualScoreManager
{
    private static int score;

    /// <summary>
    /// A new round starts from 0.
    /// </summary>
    public static void Release()
    {
        score = 0;
    }

    public static void OnScoreChanged(int added)
    {
        score += added;
        Debug.Log("DualMatch score +" + added + " = " + score);
    }
}
