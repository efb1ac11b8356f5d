/*
 * Hits a living target, with a damage modifier that depends on stun. If the main target takes a
 * critical, the attack splashes onto that target's other living teammates. It then continues in
 * SpellShoot.
 */
using System.Collections.Generic;

public class SpellShootDamageSplashOnStun : SpellShoot
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        if (target != null && target.CurrentHealth > 0)
        {
            bool isCritical = false;

            // A stunned target gets +1 and any other target gets -1; the value goes in as the
            // sixth GetFinalAttack argument.
            var extraDamageMod = target.IsStun() ? 1f : -1f;

            Dictionary<Hero, Hero.HealthModifierData> finalAttack = caster.GetFinalAttack(this, target, 0, 1, false, extraDamageMod);
            foreach (var pair in finalAttack)
            {
                ResultHealthChange(pair.Key, pair.Value, true);
                // Only a critical on the main target counts; criticals on other returned heroes do
                // not start the splash.
                if (pair.Key == target && pair.Value.Type == Hero.HealthModifierType.Critical)
                {
                    isCritical = true;
                }
            }

            if (isCritical)
            {
                var splashMod = data.GetParam(CharacterDataManager.SpellParam.damageExtra);
                foreach (var ally in target.CurrentTeam.Heroes)
                {
                    if (ally.CurrentHealth > 0 && ally != target)
                    {
                        // Each splash hit uses -1 as its sixth argument and damageExtra as its
                        // seventh. Its changes are recorded with the flag false, unlike the main
                        // hit.
                        finalAttack = caster.GetFinalAttack(this, ally, 0, 1, false, -1, splashMod);
                        foreach (var pair in finalAttack)
                        {
                            ResultHealthChange(pair.Key, pair.Value, false);
                        }
                    }
                }
            }
        }

        base.Select(caster, target, data);
    }
}
