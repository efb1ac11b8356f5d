/// <summary>
/// Raises extra damage rather than the attack bonus, using the attackUp parameter under the
/// attack-up icon and status. While active, each extra-damage query adds it after the base
/// adjustment and spends a charge.
/// </summary>
public class EffectRangeAttackUp : BaseEffect 
{
    public EffectRangeAttackUp() 
    {
        this.Icon = "statusAtkUp";
        this.Statuses.Add(Status.AttackUp);
    }

    protected EffectRangeAttackUp(EffectRangeAttackUp other) : 
        base(other)
    {
    }

    public override void AddBonusExtraDamage(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusExtraDamage(castSpell, ref bonus);
            bonus = this.spellData.AddParam(bonus, CharacterDataManager.SpellParam.attackUp);
            base.DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectRangeAttackUp(this);
    }
}
