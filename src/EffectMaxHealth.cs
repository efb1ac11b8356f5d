/// <summary>
/// Shrinks the holder's maximum health while active and gives back health through a heal when it
/// ends. Select records current health before the base selection. OnEffectAdd records max health
/// when this very effect is added. Deactivate then heals the difference once, if positive.
/// </summary>
public class EffectMaxHealth : BaseEffect
{
    private int origHealth;
    private int startingHealth;
    /// <summary>
    /// Guards Deactivate so the heal runs at most once per add; OnEffectAdd resets it to false.
    /// </summary>
    private bool handleDeactivate;

    public EffectMaxHealth()
    {
        Statuses.Add(BaseCastable.Status.MaxHealth);
    }

    protected EffectMaxHealth(EffectMaxHealth other)
        : base(other)
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        origHealth = target.CurrentHealth;
        base.Select(caster, target, data);
    }

    public override void OnEffectAdd(BaseCastable caller, BaseEffect effect)
    {
        if (effect == this)
        {
            startingHealth = spellTarget.MaxHealth;
            handleDeactivate = false;
        }
    }

    public override void Deactivate(BaseCastable caller)
    {
        base.Deactivate(caller);

        if (!handleDeactivate)
        {
            handleDeactivate = true;
            // Calculate and modify health if not dead
            int delta = origHealth - startingHealth;
            // Example: origHealth 800 and startingHealth 600 give a 200-point heal. A zero or
            // negative gap, or a holder at zero health, gets none.
            if (spellTarget.CurrentHealth > 0 && delta > 0)
            {
                // Create heal and do heal
                Hero.HealthModifierData data = new Hero.HealthModifierData(spellTarget, delta, Hero.HealthModifier.Heal, Hero.HealthModifierType.None);
                caller.ResultHealthChange(spellTarget, data, false);
            }
        }
    }

    public override bool AdjustMaxHealth(ref int maxHealth)
    {
        if (!IsActive())
            return false;
        // Built from the hero's base health. For example, 1000 base health and healthMax 0.3 give
        // 700, with the int cast truncating. Returning true reports that maxHealth was
        // overwritten.
        maxHealth = (int)(spellTarget.HeroData.Health(spellTarget.DuelProfile.HeroProfile)
            * (1 - spellData.GetParam(CharacterDataManager.SpellParam.healthMax))
            );
        return true;
    }

    public override BaseCastable Clone()
    {
        return new EffectMaxHealth(this);
    }
}
