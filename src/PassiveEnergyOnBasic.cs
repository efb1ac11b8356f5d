/// <summary>
/// Places an EffectEnergyOnBasic on the caster itself, then finishes through PassiveBase.Select.
/// </summary>
public class PassiveEnergyOnBasic : PassiveBase
{
    public PassiveEnergyOnBasic()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectEnergyOnBasic());

        base.Select(caster, target, data);
    }
}
