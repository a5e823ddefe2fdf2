/// <summary>
/// The burst a ColorPops ball leaves: a merge, or a 2048 explosion.
/// </summary>
public enum BoomBangType
{
    NORMAL_BANG,
    BIG_BANG
}
