/// <summary>
/// The sign a ColorDoku tile shows (TilePostion.Status): none, selected, locked in place by the
/// level, placed by the player, or spun.
/// </summary>
public enum TileStatus
{
    Locked,
    Selected,
    Fixed,
    Normal,
    Spined
}
