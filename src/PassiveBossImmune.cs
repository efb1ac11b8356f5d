/// <summary>
/// Makes the caster immune to stun, sleep, silence, isolate, confuse and blind by adding one
/// immunity effect of each kind to itself before the base selection.
/// </summary>
public class PassiveBossImmune : PassiveBase
{
    public PassiveBossImmune()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectImmuneStun());
        ResultAddPassive(caster, caster, new EffectImmuneSleep());
        ResultAddPassive(caster, caster, new EffectImmuneSilence());
        ResultAddPassive(caster, caster, new EffectImmuneIsolate());
        ResultAddPassive(caster, caster, new EffectImmuneConfuse());
        ResultAddPassive(caster, caster, new EffectImmuneBlind());

        base.Select(caster, target, data);
    }
}
