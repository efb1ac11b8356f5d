/// <summary>
/// Places an EffectExpUp on the caster itself, then finishes through PassiveBase.Select.
/// </summary>
public class PassiveExpUp : PassiveBase
{
    public PassiveExpUp()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectExpUp());

        base.Select(caster, target, data);
    }
}
