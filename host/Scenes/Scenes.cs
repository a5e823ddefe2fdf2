// The registry of scene builders: what each scene of the game holds.
using System;
using System.Collections.Generic;

public static partial class Scenes
{
    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        ["Home"] = Home,
        ["Laps"] = Laps,
        ["LapsTutorial"] = LapsTutorial,
        ["Cubes"] = Cubes,
        ["Loops"] = Loops,
        ["ColorPops"] = ColorPops,
        ["DualMatch"] = DualMatch,
        ["ColorDoku"] = ColorDoku,
    };

    /// <summary>The scene names in the game's build order.</summary>
    public static string[] Names => new[] { "Home", "Laps", "LapsTutorial", "Loops", "Cubes", "ColorPops", "DualMatch", "ColorDoku" };

    /// <summary>Builds the named scene; false when it has no builder yet.</summary>
    public static bool Build(string name)
    {
        if (!builders.TryGetValue(name, out var build)) return false;
        Persistent();
        build();
        SceneKit.FillNulls();
        return true;
    }
}
