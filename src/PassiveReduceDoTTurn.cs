/// <summary>
/// Attaches an EffectReduceDoTTurn passive to the caster itself, then calls PassiveBase.Select.
/// </summary>
public class PassiveReduceDoTTurn : PassiveBase
{
    public PassiveReduceDoTTurn()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectReduceDoTTurn());
        base.Select(caster, target, data);
    }
}
