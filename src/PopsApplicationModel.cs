using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// ColorPops' game state.
/// </summary>
public static class PopsApplicationModel
{
    /// <summary>Play time in ColorPops since the player last went back home.</summary>
    public static float playPopsTimeNotBackHome;

    /// <summary>The levels in order: each spawns the numbers 2^DownRange and ends at its levelUp score.</summary>
    public static List<PopsLevel> levels;
    public static PopsLevel currLevel;

    static PopsApplicationModel()
    {
        TextAsset levelJson = Resources.Load<TextAsset>("Json/Pops/popsLevel");
        levels = JsonConvert.DeserializeObject<List<PopsLevel>>(levelJson.text);
        ReInit();
    }

    public static void addPlayPopsTimeNotBackHome(float time)
    {
        playPopsTimeNotBackHome += time;
    }

    /// <summary>A new round starts at the first level.</summary>
    public static void ReInit()
    {
        currLevel = levels[0];
    }

    /// <summary>The last level stays once reached.</summary>
    public static void nextLevel()
    {
        int index = levels.IndexOf(currLevel);
        if (index < levels.Count - 1)
        {
            currLevel = levels[index + 1];
        }
    }
}
