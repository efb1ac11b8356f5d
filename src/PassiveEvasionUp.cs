/// <summary>
/// Places an EffectEvasionUp on the caster itself, then finishes through PassiveBase.Select.
/// </summary>
public class PassiveEvasionUp : PassiveBase
{
    public PassiveEvasionUp()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectEvasionUp());

        base.Select(caster, target, data);
    }
}
