/// <summary>
/// Places an EffectAttackUpOnAllyEvade on the caster itself, then finishes through
/// PassiveBase.Select.
/// </summary>
public class PassiveAttackUpOnAllyEvade : PassiveBase
{
    public PassiveAttackUpOnAllyEvade()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
		ResultAddPassive(caster, caster, new EffectAttackUpOnAllyEvade());
        base.Select(caster, target, data);
    }
}
