/*
 * Drops stealth as soon as the holder takes real direct damage.
 */
using System;

public class EffectStealth : BaseEffect
{
    public EffectStealth()
        : base()
    {
        Icon = "statusStealth";
        Statuses.Add(BaseCastable.Status.Stealth);
    }

    protected EffectStealth(EffectStealth other) : base(other)
    {
    }

    #region Callback handlers

    public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
    {
        if (!IsActive())
            return;

        // Negative deltas of type Miss do not count. Nothing here spends a charge, so in this
        // handler only a landed hit ends the effect.
        if (modData.Delta < 0 && modData.Type != Hero.HealthModifierType.Miss)
        {
            // Stealth removed when you take enemy damage
            modData.CastSpell.ResultRemoveEffect(this, false);
        }
    }

    #endregion

    public override BaseCastable Clone()
    {
        return new EffectStealth(this);
    }
}
