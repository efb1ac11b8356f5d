/// <summary>
/// Stuns its holder while active. Every direct hit with a negative delta spends one charge, so hits
/// wear the stun down.
/// </summary>
public class EffectStun : BaseEffect
{
	public EffectStun()
        : base()
    {
		Icon = "statusStunned";
        Statuses.Add(BaseCastable.Status.Stun);
    }

    protected EffectStun(EffectStun other) : base(other)
    {
    }

    #region Callback handlers

    public override void OnTakenDirectDamage(Hero.HealthModifierData data)
    {
        if (!IsActive())
            return;

        // Heals and zero-damage results leave the charge count unchanged.
        if (data.Delta < 0)
        {
            // Stun dissappears if hit with enemy damage
            DecrementCharge(data.CastSpell);
        }
    }

    #endregion

    public override BaseCastable Clone()
    {
        return new EffectStun(this);
    }
}
