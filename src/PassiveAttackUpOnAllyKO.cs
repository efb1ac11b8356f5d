/// <summary>
/// Places an EffectAttackUpOnAllyKO on the caster itself, then finishes through PassiveBase.Select.
/// </summary>
public class PassiveAttackUpOnAllyKO : PassiveBase
{
    public PassiveAttackUpOnAllyKO()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectAttackUpOnAllyKO());

        base.Select(caster, target, data);
    }
}
