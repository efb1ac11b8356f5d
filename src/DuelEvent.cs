/// <summary>
/// Something the duel plays in turn from its event queue (a spell's cast and its results).
/// </summary>
public abstract class DuelEvent
{
    public abstract void Run();
}
