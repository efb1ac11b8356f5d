/// <summary>
/// Places an EffectAttackUpOnDamage on the caster itself, then finishes through PassiveBase.Select.
/// </summary>
public class PassiveAttackUpOnDamage : PassiveBase
{
    public PassiveAttackUpOnDamage()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
		ResultAddPassive(caster, caster, new EffectAttackUpOnDamage());
		
        base.Select(caster, target, data);
    }
}
