/// <summary>
/// Heals each ally with CurrentHealth above zero via GetFinalHeal, adding a heal effect unless the
/// result is a Miss; the inherited SpellCastAoEDamage.Select then damages the enemy team, so heal
/// results are recorded before damage results.
/// </summary>
public class SpellCastAoEDamageHeal : SpellCastAoEDamage
{
    public SpellCastAoEDamageHeal()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        foreach (Hero aHero in caster.CurrentTeam.Heroes)
        {
            if (aHero.CurrentHealth > 0)
            {
                Hero.HealthModifierData result = caster.GetFinalHeal(this, aHero);
                ResultHealthChange(aHero, result, true);
                if (result.Type != Hero.HealthModifierType.Miss)
                {
                    AddHealEffect(aHero);
                }
            }
        }
        base.Select(caster, target, data);
    }
}
