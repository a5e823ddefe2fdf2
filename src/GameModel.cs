/// <summary>
/// The ColorDoku level groups' modes (the group categories "simple", "medium", "hard", "master").
/// </summary>
public enum GameModel
{
    None = -1,
    Simple,
    Medium,
    Hard,
    Master
}
