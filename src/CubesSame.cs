/// <summary>
/// Holds a step count and a samePerCent value, set empty or through the two-argument constructor.
/// </summary>
public class CubesSame
{
    public int step;
    public int samePerCent;

    public CubesSame()
    {
    }

    public CubesSame(int step, int samePerCent)
    {
        this.step = step;
        this.samePerCent = samePerCent;
    }
}
