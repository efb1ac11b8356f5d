/// <summary>
/// Lowers both attack and defense under the attack-down icon and carries both statuses. Each bonus
/// query while active lets the base class adjust first, then subtracts the matching attackDown or
/// defenseDown parameter and spends a charge. One attack query plus one defense query therefore
/// uses two charges.
/// </summary>
public class EffectDoubleDown : BaseEffect
{
    public EffectDoubleDown()
    {
        this.Icon = "statusAtkDown";
        this.Statuses.Add(Status.AttackDown);
        this.Statuses.Add(Status.DefenseDown);
    }
    
    protected EffectDoubleDown(EffectDoubleDown other) : 
        base(other)
    {
    }

    public override void AddBonusAttack(BaseCastable castSpell, ref float bonus)
    {
        if (!IsActive())
        {
            return;
        }
        base.AddBonusAttack(castSpell, ref bonus);
        bonus = spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.attackDown);
        DecrementCharge(castSpell);
    }

    public override void AddBonusDefense(BaseCastable castSpell, ref float bonus)
    {
        if (!IsActive())
        {
            return;
        }
        base.AddBonusDefense(castSpell, ref bonus);
        bonus = spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.defenseDown);
        DecrementCharge(castSpell);
    }

    public override BaseCastable Clone() 
    {
        return new EffectDoubleDown(this);
    }
}
