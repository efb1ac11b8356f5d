/// <summary>
/// Places an EffectEvasionUpGainEnergy on the caster itself, then finishes through
/// PassiveBase.Select.
/// </summary>
public class PassiveEvasionUpGainEnergy : PassiveBase
{
    public PassiveEvasionUpGainEnergy()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectEvasionUpGainEnergy());
		base.Select(caster, target, data);
	}
}
