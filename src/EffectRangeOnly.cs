/// <summary>
/// Only assigns the statusAntiMelee icon; it adds no status and overrides no callbacks.
/// </summary>
public class EffectRangeOnly : BaseEffect
{
    public EffectRangeOnly()
    {
        Icon = "statusAntiMelee";
    }

    protected EffectRangeOnly(EffectRangeOnly other) : base(other)
    {
    }

    public override BaseCastable Clone()
    {
        return new EffectRangeOnly(this);
    }
}
