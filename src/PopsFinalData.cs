/// <summary>
/// ColorPops' PlayerPrefs keys.
/// </summary>
public class PopsFinalData
{
    /// <summary>
    /// These are PlayerPrefs keys; renaming one orphans values saved under the old name.
    /// </summary>
    public static string PopsHighScoreKey = "popsHighScore";
    public static string PopsFirstEnter = "PopsFirstEnter";
    public static string PopsPropTutorFinished = "PopsPropTutorFinished";
}
