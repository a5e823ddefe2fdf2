/// <summary>
/// A DualMatch ball's colour, which is also the goal it scores into. The colours count from 1 in the
/// order of the goals and the sprites (index = value - 1); a sprite named "N_d..." has colour N.
/// </summary>
public enum SCORE_TYPE
{
    NONE = 0,
    GREEN = 1,
    BLUE = 2,
    RED = 3,
    YELLOW = 4
}
