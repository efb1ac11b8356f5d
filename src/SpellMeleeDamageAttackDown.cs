
/// <summary>
/// Melee damage spell that subscribes to OnStateChangeComplete before Select. When the event fires,
/// the handler unsubscribes itself so it runs once, and on a roll against the chance parameter it
/// adds an attack-down debuff from caster to target through the given castable.
/// </summary>
public class SpellMeleeDamageAttackDown : SpellMeleeDamage
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        OnStateChangeComplete += HandleStateChangeComplete;
        base.Select(caster, target, data);
    }

    void HandleStateChangeComplete(BaseCastable castable)
    {
        OnStateChangeComplete -= HandleStateChangeComplete;
        if (GeneralUtils.IsInRandomRange(0, 1, spellData.GetParam(CharacterDataManager.SpellParam.chance)))
        {
            castable.ResultAddDebuff(spellCaster, spellTarget, new EffectAttackDown(), null, true, "debuff", "buff", "sfx_duel_debuf");
        }
    }
}
