/// <summary>
/// The pool of the score labels that fly to the Loops score.
/// </summary>
public class FlyScorePool : ObjectPool
{
}
