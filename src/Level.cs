/// <summary>
/// One ColorDoku puzzle of a Group, loaded from Resources colordoku/caidu.
/// </summary>
public class Level
{
    public int levelId;
}
