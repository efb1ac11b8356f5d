/// <summary>
/// Tags its holder with the Silence status and the statusSilence icon, and overrides no callbacks
/// of its own.
/// </summary>
public class EffectSilence : BaseEffect
{
	public EffectSilence()
        : base()
    {
		Icon = "statusSilence";
        Statuses.Add(BaseCastable.Status.Silence);
    }

    protected EffectSilence(EffectSilence other) : base(other)
    {
    }

    public override BaseCastable Clone()
    {
        return new EffectSilence(this);
    }
}
