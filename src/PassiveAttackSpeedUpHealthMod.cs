/// <summary>
/// Applies an EffectAttackSpeedUpHealthMod from the caster to the target, then runs the shared base
/// selection.
/// </summary>
public class PassiveAttackSpeedUpHealthMod : PassiveBase
{
	public PassiveAttackSpeedUpHealthMod()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, target, new EffectAttackSpeedUpHealthMod());

        base.Select(caster, target, data);
    }
}
