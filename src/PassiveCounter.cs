/// <summary>
/// Places an EffectCounter on the caster itself, then finishes through PassiveBase.Select.
/// </summary>
public class PassiveCounter : PassiveBase
{
    public PassiveCounter()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectCounter());

        base.Select(caster, target, data);
    }
}
