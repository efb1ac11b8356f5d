
/// <summary>
/// Melee damage spell that subscribes to OnStateChangeComplete before Select. When the event fires,
/// the handler unsubscribes itself so it runs once, and on a roll against the chance parameter it
/// adds an attack-up buff to the caster itself through the given castable.
/// </summary>
public class SpellMeleeDamageAttackUp : SpellMeleeDamage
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
            castable.ResultAddBuff(spellCaster, spellCaster, new EffectAttackUp(), null, true, "buff", "buff", "sfx_duel_buff");
        }
    }
}
