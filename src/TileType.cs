/// <summary>
/// The kind of a ColorDoku tile (TilePostion.type); the levels hold plain square tiles only.
/// </summary>
public enum TileType
{
    Normal
}
