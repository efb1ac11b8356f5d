/// <summary>
/// Places an EffectBombBotController on the caster itself, then finishes through
/// PassiveBase.Select.
/// </summary>
public class PassiveBombBotController: PassiveBase
{
    public PassiveBombBotController()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectBombBotController());

        base.Select(caster, target, data);
    }
}
