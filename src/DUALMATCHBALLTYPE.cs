/// <summary>
/// The kind of a DualMatch ball: a plain ball on the board, or none once it is back in its pool.
/// </summary>
public enum DUALMATCHBALLTYPE
{
    CIRCLE,
    NONE
}
