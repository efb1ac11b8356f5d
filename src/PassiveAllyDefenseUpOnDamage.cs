/// <summary>
/// Puts an EffectAllyDefenseUpOnDamage on the caster itself, whatever the target, then runs the
/// base selection.
/// </summary>
public class PassiveAllyDefenseUpOnDamage : PassiveBase
{
    public PassiveAllyDefenseUpOnDamage()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectAllyDefenseUpOnDamage());

        base.Select(caster, target, data);
    }
}
