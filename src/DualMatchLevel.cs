/// <summary>
/// One DualMatch level, loaded from Resources dualmatch/3match: the steps allowed and the score to
/// reach in each colour.
/// </summary>
public class DualMatchLevel
{
    public int levelId;
    public int step;
    public int greenScore;
    public int blueScore;
    public int redScore;
    public int yellowScore;
}
