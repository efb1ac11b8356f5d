/// <summary>
/// Cancels ranged hits: final damage from a SpellBase whose IsRange is true is set to zero and a
/// charge is spent.
/// </summary>
public class EffectImmuneRangeAttack : BaseEffect
{
    public EffectImmuneRangeAttack()
    {
        Icon = "statusAntiRange";
        Statuses.Add(Status.ImmuneRange);
    }

    protected EffectImmuneRangeAttack(EffectImmuneRangeAttack other) : base(other)
    {
    }

    public override bool AdjustFinalDamage(BaseCastable castSpell, ref float damage)
    {
        // Castables that are not SpellBase fail the cast and pass through with their damage
        // unchanged.
        var s = castSpell as SpellBase;
        if (s != null && s.IsRange)
        {
            damage = 0f;
            DecrementCharge(castSpell);
            return true;
        }
        return false;
    }

    public override BaseCastable Clone()
    {
        return new EffectImmuneRangeAttack(this);
    }
}
