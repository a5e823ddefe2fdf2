/// <summary>
/// ColorPops' PlayerPrefs keys.
/// </summary>
public class PopsFinalData
{
    public static string PopsHighScoreKey = "popsHighScore";
}
