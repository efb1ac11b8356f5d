/// <summary>
/// When an attack on the holder produces a miss and no health change, and the holder is alive, it
/// grants the holder a speed-up buff through the attacking spell, using this effect's spell data.
/// </summary>
public class EffectSpeedUpOnEvade : BaseEffect
{
    public EffectSpeedUpOnEvade()
    {
    }

    protected EffectSpeedUpOnEvade(EffectSpeedUpOnEvade other) : base(other)
    {
    }

    public override void OnNoHealthChange(Hero.HealthModifierData modData)
    {
        // Only the no-health-change hook is routed here, so hits that change health never grant
        // the buff.
        OnDamage(modData);
    }

    void OnDamage(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }

        //Skip if you died.
        if (modData.Target.CurrentHealth > 0)
        {
            if (modData.Type == Hero.HealthModifierType.Miss)
            {
                modData.CastSpell.ResultAddBuff(spellTarget, spellTarget, new EffectSpeedUp(), spellData, false, "buff", "buff", "sfx_duel_buff");
            }
        }
    }

    public override BaseCastable Clone()
    {
        return new EffectSpeedUpOnEvade(this);
    }
}
