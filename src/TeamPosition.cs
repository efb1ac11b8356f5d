/// <summary>
/// The side of a duel a team stands on: the player's (main) team on the left, the opponents on the right.
/// </summary>
public enum TeamPosition
{
    Main,
    Opponent,
    Player = Main,
    Left = Main,
    Top = Main,
}
