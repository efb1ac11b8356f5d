/// <summary>
/// What becomes of a reward that doesn't fit the player's storage.
/// </summary>
public enum OverflowType
{
    None,
    Inbox,
}
