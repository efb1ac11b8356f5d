/// <summary>
/// Reuses SpellCastCleanseAll's Select unchanged and adds no behaviour of its own.
/// </summary>
public class SpellCastCleanseAllSelf : SpellCastCleanseAll
{
    public SpellCastCleanseAllSelf()
    {
    }
}
