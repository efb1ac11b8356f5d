/// <summary>
/// Places an EffectHealBotController on the caster itself, then finishes through
/// PassiveBase.Select.
/// </summary>
public class PassiveHealBotController: PassiveBase
{
    public PassiveHealBotController()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectHealBotController());

        base.Select(caster, target, data);
    }
}
