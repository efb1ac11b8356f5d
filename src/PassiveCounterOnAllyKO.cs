/// <summary>
/// Places an EffectCounterOnAllyKO on the caster itself, then finishes through PassiveBase.Select.
/// </summary>
public class PassiveCounterOnAllyKO : PassiveBase
{
    public PassiveCounterOnAllyKO()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectCounterOnAllyKO());

        base.Select(caster, target, data);
    }
}
