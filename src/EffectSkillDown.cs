/// <summary>
/// Adjusts the aim bonus while active by adding the skillDown parameter after the base adjustment.
/// It shows the aim-up icon and AimUp status and spends no charge.
/// </summary>
public class EffectSkillDown : BaseEffect 
{
    public EffectSkillDown() 
    {
        this.Icon = "statusAimUp";
        this.Statuses.Add(Status.AimUp);
    }

    protected EffectSkillDown(EffectSkillDown other) : 
        base(other)
    {
    }

    public override void AddBonusAim(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusAim(castSpell, ref bonus);
            bonus = this.spellData.AddParam(bonus, CharacterDataManager.SpellParam.skillDown);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectSkillDown(this);
    }
}
