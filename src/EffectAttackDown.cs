/// <summary>
/// Lowers attack while active. The base class adjusts the attack bonus first, then the attackDown
/// parameter is subtracted, and each attack-bonus query spends one charge.
/// </summary>
public class EffectAttackDown : BaseEffect 
{
    public EffectAttackDown() 
    {
        this.Icon = "statusAtkDown";
        this.Statuses.Add(Status.AttackDown);
    }

    protected EffectAttackDown(EffectAttackDown other) : 
        base(other)
    {
    }

    public override void AddBonusAttack(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusAttack(castSpell, ref bonus);
            bonus = this.spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.attackDown);
            base.DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectAttackDown(this);
    }
}
