/// <summary>
/// Hits the target with the caster's final attack and applies every hero and modifier pair it
/// returns. It then adds a stun debuff to the target before the base Select.
/// </summary>
public class SpellCastDamageStun : SpellCast
{
    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "debuffCast";
        targetAnimation = "hitDebuff";

        if (target != null)
        {
            // The result is keyed by hero, so one attack can change the health of several heroes.
            var caHealthModifier = caster.GetFinalAttack(this, target);
            foreach (var caItem in caHealthModifier)
            {
                ResultHealthChange(caItem.Key, caItem.Value, true);
            }
        }
        ResultAddDebuff(caster, target, new EffectStun(), null, true, "debuff", "buff", "sfx_duel_debuf", true);

        base.Select(caster, target, data);
    }
    #endregion
}
