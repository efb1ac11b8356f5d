/// <summary>
/// Adds an EffectDefenseUp from the caster onto the target, then runs the base selection.
/// </summary>
public class PassiveDefenseUp : PassiveBase
{
    public PassiveDefenseUp()
        : base()
    {
    }

	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, target, new EffectDefenseUp());
		base.Select(caster, target, data);
	}
}
