/// <summary>
/// Places an EffectAttackUpWhileDamage on the caster itself, then finishes through
/// PassiveBase.Select.
/// </summary>
public class PassiveAttackUpWhileDamage : PassiveBase
{
    public PassiveAttackUpWhileDamage()
    {
    }
	
	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectAttackUpWhileDamage());

        base.Select(caster, target, data);
    }
}
