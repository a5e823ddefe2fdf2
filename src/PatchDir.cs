/// <summary>
/// A side of a cube; the value is the index of that side's patch under the cube's patches.
/// </summary>
public enum PatchDir
{
    Top,
    Bottom,
    Left,
    Right
}
