/// <summary>
/// Marks a hero with the Confuse status and its icon, and adds no behaviour of its own.
/// </summary>
public class EffectConfuse : BaseEffect
{
    public EffectConfuse()
    {
        Icon = "statusConfused";
        Statuses.Add(Status.Confuse);
    }

    protected EffectConfuse(EffectConfuse other) : base(other)
    {
    }

    public override BaseCastable Clone()
    {
        return new EffectConfuse(this);
    }
}
