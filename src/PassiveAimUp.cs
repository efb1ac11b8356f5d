/// <summary>
/// Adds an EffectAimUp from the caster to the target, then lets PassiveBase finish the selection.
/// </summary>
public class PassiveAimUp : PassiveBase
{
    public PassiveAimUp()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, target, new EffectAimUp());

        base.Select(caster, target, data);
    }
}
