/// <summary>
/// Places an EffectHealOnTargetKO on the caster itself, then finishes through PassiveBase.Select.
/// </summary>
public class PassiveHealOnTargetKO : PassiveBase
{
    public PassiveHealOnTargetKO()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectHealOnTargetKO());

        base.Select(caster, target, data);
    }
}
