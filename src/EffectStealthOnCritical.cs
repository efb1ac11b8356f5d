/// <summary>
/// When OnAttackComplete reports a critical result and the holder is still alive, the holder gives
/// itself a stealth buff and a charge is spent.
/// </summary>
public class EffectStealthOnCritical : BaseEffect
{
    public EffectStealthOnCritical()
    {
    }

    protected EffectStealthOnCritical(EffectStealthOnCritical other) : base(other)
    {
    }

    public override void OnAttackComplete(Hero.HealthModifierData data)
    {
        if (!IsActive())
        {
            return;
        }

        if (data.Type == Hero.HealthModifierType.Critical && spellTarget.CurrentHealth > 0)
        {
            // The buff is added through this effect itself, not through the attack's spell.
            ResultAddBuff(spellTarget, spellTarget, new EffectStealth(), spellData, false, "buff", "buff", "sfx_duel_buff");
            DecrementCharge(data.CastSpell);
        }
    }

    public override BaseCastable Clone()
    {
        return new EffectStealthOnCritical(this);
    }
}
