/// <summary>
/// A/B test groups; made when StatisticsController starts.
/// </summary>
public class ABTestUtils
{
    private static ABTestUtils _instance;

    public static ABTestUtils Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ABTestUtils();
            }
            return _instance;
        }
    }
}
