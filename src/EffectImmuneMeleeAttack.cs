/// <summary>
/// Cancels melee hits: final damage from a SpellBase whose IsMelee is true is set to zero and a
/// charge is spent.
/// </summary>
public class EffectImmuneMeleeAttack : BaseEffect
{
    public EffectImmuneMeleeAttack()
    {
        Icon = "statusAntiMelee";
        Statuses.Add(Status.ImmuneMelee);
    }

    protected EffectImmuneMeleeAttack(EffectImmuneMeleeAttack other) : base(other)
    {
    }

    public override bool AdjustFinalDamage(BaseCastable castSpell, ref float damage)
    {
        // Castables that are not SpellBase fail the cast and pass through with their damage
        // unchanged.
        var s = castSpell as SpellBase;
        if (s != null && s.IsMelee)
        {
            damage = 0f;
            DecrementCharge(castSpell);
            return true;
        }
        return false;
    }
    
    public override BaseCastable Clone()
    {
        return new EffectImmuneMeleeAttack(this);
    }
}
