/// <summary>
/// Raises attack while active. The base class adjusts the attack bonus first, then the attackUp
/// parameter is added, and each attack-bonus query spends one charge.
/// </summary>
public class EffectAttackUp : BaseEffect 
{
    public EffectAttackUp() 
    {
        this.Icon = "statusAtkUp";
        this.Statuses.Add(Status.AttackUp);
    }

    protected EffectAttackUp(EffectAttackUp other) : 
        base(other)
    {
    }

    public override void AddBonusAttack(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusAttack(castSpell, ref bonus);
            bonus = this.spellData.AddParam(bonus, CharacterDataManager.SpellParam.attackUp);
            base.DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectAttackUp(this);
    }
}
