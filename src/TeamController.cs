/// <summary>
/// Who plays a team's turns.
/// </summary>
public enum TeamController
{
    Player,
    AI,
    None,
    Human = Player,
}
