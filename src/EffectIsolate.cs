/// <summary>
/// Tags its holder with the Isolate status and the statusIsolate icon, and overrides no callbacks
/// of its own.
/// </summary>
public class EffectIsolate : BaseEffect
{
    public EffectIsolate()
    {
        Icon = "statusIsolate";
        Statuses.Add(BaseCastable.Status.Isolate);
    }

    protected EffectIsolate(EffectIsolate other) : base(other)
    {
    }

    public override BaseCastable Clone()
    {
        return new EffectIsolate(this);
    }
}
