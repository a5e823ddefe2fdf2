/*
 * Static store of the dual match level list and the current level, loaded once from the
 * dualmatch/3match JSON resource on first use of the class.
 */
using System.Collections.Generic;
using UnityEngine;

public class DualMatchApplicationModel 
{
    public static List<DualMatchLevel> levels;
    public static DualMatchLevel currLevel;

    public static float play3MatchTimeNotBackHome=0;

    static DualMatchApplicationModel() {

        LoadData();
    }
    private static void LoadData()
    {
        TextAsset a = Resources.Load<TextAsset>("dualmatch/3match");
        levels = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DualMatchLevel>>(a.text);
        currLevel = levels[0];
    }

    public static void OnNextLevel()
    {
        // Stays on the current level, with a warning, when it is the last one or is not in the
        // list. For example, with 10 levels, index 9 does not advance.
        var currLevelIdx = levels.IndexOf(currLevel);
        if (currLevelIdx < 0 || currLevelIdx >= levels.Count - 1)
        {
            Debug.LogWarning("OnNextLevel can not load the next level data!!!");
            return;
        }
        currLevel = levels[currLevelIdx + 1];
    }
    /// <summary>
    /// Adds the time to the running total and then resets the current level to the first.
    /// </summary>
    public static void addPlay3MatchTimeNotBackHome(float time)
    {
        play3MatchTimeNotBackHome += time;
        ReleaseToOrigin();
    }
    /// <summary>
    /// change level to first level for next step.
    /// </summary>
    public static void ReleaseToOrigin()
    {
        currLevel = levels[0];
    }
}
