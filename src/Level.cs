using System.Collections.Generic;

/// <summary>
/// One ColorDoku puzzle of a Group, loaded from Resources colordoku/caidu.
/// </summary>
public class Level
{
    public int levelId;
    /// <summary>
    /// Each tile with its correct place, its colour and whether it is fixed there.
    /// </summary>
    public List<TileData> tiles;
}
