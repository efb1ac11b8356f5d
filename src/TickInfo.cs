/// <summary>
/// Wraps one effect whose Tick and event SpellBase.Select runs after its queued selections.
/// </summary>
public class TickInfo
{
    public BaseEffect Effect;
}
