/// <summary>
/// A ColorPops ball's state: stuck in the grid, falling out of it, or loaded or flying from the shooter.
/// </summary>
public enum BallType
{
    Normal,
    Free,
    Shoot
}
