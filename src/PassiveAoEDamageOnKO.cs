/// <summary>
/// Puts an EffectAoEDamageOnKO on the caster itself, then finishes through PassiveBase.Select.
/// </summary>
public class PassiveAoEDamageOnKO : PassiveBase
{
    public PassiveAoEDamageOnKO()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectAoEDamageOnKO());

        base.Select(caster, target, data);
    }
}
