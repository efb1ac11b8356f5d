/// <summary>
/// Places an EffectEnergyOnBasicMiss on the caster itself, then finishes through
/// PassiveBase.Select.
/// </summary>
public class PassiveEnergyOnBasicMiss : PassiveBase
{
    public PassiveEnergyOnBasicMiss()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectEnergyOnBasicMiss());

        base.Select(caster, target, data);
    }
}
