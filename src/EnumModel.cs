/// <summary>
/// Cubes' enums.
/// </summary>
public class EnumModel
{
    /// <summary>Whether a cube fell from above (OLD) or was spawned at the top (NEW).</summary>
    public enum CubeFallType
    {
        OLD,
        NEW
    }
}
