/// <summary>
/// A ColorPops level: the exponents of the numbers its rows and shots hold (a ball is 2^e), and the
/// score at which the next level starts.
/// </summary>
public class PopsLevel
{
    public int[] DownRange;
    public int levelUp;
}
