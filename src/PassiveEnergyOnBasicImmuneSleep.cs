/// <summary>
/// Places an EffectEnergyOnBasicImmuneSleep on the caster itself, then finishes through the shared
/// PassiveBase.Select.
/// </summary>
public class PassiveEnergyOnBasicImmuneSleep : PassiveBase
{
    public PassiveEnergyOnBasicImmuneSleep()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectEnergyOnBasicImmuneSleep());

        base.Select(caster, target, data);
    }
}
