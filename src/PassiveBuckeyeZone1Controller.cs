/// <summary>
/// Places an EffectBuckeyeZone1Controller on the caster itself, then finishes through
/// PassiveBase.Select.
/// </summary>
public class PassiveBuckeyeZone1Controller: PassiveBase
{
    public PassiveBuckeyeZone1Controller()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectBuckeyeZone1Controller());

        base.Select(caster, target, data);
    }
}
