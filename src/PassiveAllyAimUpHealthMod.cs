/// <summary>
/// Gives the target an EffectAimUpHealthMod from the caster before the shared PassiveBase selection
/// runs.
/// </summary>
public class PassiveAllyAimUpHealthMod : PassiveBase
{
    public PassiveAllyAimUpHealthMod()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, target, new EffectAimUpHealthMod());

        base.Select(caster, target, data);
    }
}
