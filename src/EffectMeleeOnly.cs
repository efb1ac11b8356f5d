/// <summary>
/// Only assigns the statusAntiRanged icon; it adds no status and overrides no callbacks.
/// </summary>
public class EffectMeleeOnly : BaseEffect
{
    public EffectMeleeOnly()
    {
        Icon = "statusAntiRanged";
    }

    protected EffectMeleeOnly(EffectMeleeOnly other) : base(other)
    {
    }

    public override BaseCastable Clone()
    {
        return new EffectMeleeOnly(this);
    }
}
