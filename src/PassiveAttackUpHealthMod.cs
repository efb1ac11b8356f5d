/// <summary>
/// Places an EffectAttackUpTeamWhileDamage on the caster itself, then finishes through
/// PassiveBase.Select.
/// </summary>
public class PassiveAttackUpHealthMod : PassiveBase
{
	public PassiveAttackUpHealthMod()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
		ResultAddPassive(caster, caster, new EffectAttackUpTeamWhileDamage());
        base.Select(caster, target, data);
    }
}
