/// <summary>
/// Melee spell that lowers the target's ready value by readyDown × 100 and queues a speed-down
/// debuff on it, with no damage of its own.
/// </summary>
public class SpellMeleeSpeedReadyDown : SpellMelee
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultReadyChange(target, - data.GetParam(CharacterDataManager.SpellParam.readyDown) * 100, true);
        ResultAddDebuff(caster, target, new EffectSpeedDown(), null, true, "debuff", "buff", "sfx_duel_debuf");
        base.Select(caster, target, data);
    }
}
