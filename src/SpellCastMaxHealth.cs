/// <summary>
/// Applies a max-health debuff, then trims the target's current health down to MaxHealth as read
/// after the debuff is recorded.
/// </summary>
public class SpellCastMaxHealth : SpellCast
{
    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "debuffCast";
        targetAnimation = "hitDebuff";
        ResultAddDebuff(caster, target, new EffectMaxHealth(), null, true, "debuff", "buff", "sfx_duel_debuf", true);

        // Reduce target health if necessary
        int newMaxHealth = target.MaxHealth;
        // For example, a current health of 500 against a max of 400 gives a direct-damage delta of
        // -100. At or below the max, nothing is dealt.
        if (target.CurrentHealth > newMaxHealth)
        {
            Hero.HealthModifierData hmd = new Hero.HealthModifierData(target, newMaxHealth - target.CurrentHealth, Hero.HealthModifier.DirectDamage, Hero.HealthModifierType.None, 1.0f, 0.0f, null);
            ResultHealthChange(target, hmd, true);
        }

        base.Select(caster, target, data);
    }
    #endregion
}
