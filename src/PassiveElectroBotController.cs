/// <summary>
/// Places an EffectElectroBotController on the caster itself, then finishes through
/// PassiveBase.Select.
/// </summary>
public class PassiveElectroBotController: PassiveBase
{
    public PassiveElectroBotController()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectElectroBotController());

        base.Select(caster, target, data);
    }
}
