/// <summary>
/// When the holder is knocked out by direct or over-time damage, each living teammate gets a
/// speed-up buff through the killing spell, and one charge is spent.
/// </summary>
public class EffectSpeedUpOnKO : BaseEffect
{
    public EffectSpeedUpOnKO()
    {
    }

    protected EffectSpeedUpOnKO(EffectSpeedUpOnKO other) : base(other)
    {
    }

    public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
    {
        SpeedUp(modData);
    }

    public override void OnTakenDamageOverTime(Hero.HealthModifierData modData)
    {
        SpeedUp(modData);
    }

    void SpeedUp(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }

        if (modData.Target.CurrentHealth <= 0)
        {
            // Only the first buff plays the buff sound, so several teammates receiving the buff
            // produce a single sound.
            bool played = true;
            foreach (var d in spellTarget.CurrentTeam.Heroes)
            {
                if (d.CurrentHealth > 0 && d != spellTarget)
                {
                    modData.CastSpell.ResultAddBuff(spellTarget, d, new EffectSpeedUp(), spellData, false, "buff", "buff", played ? "sfx_duel_buff" : string.Empty);
                    played = false;
                }
            }
            // The charge is spent on the knockout even if no teammate was alive to receive the
            // buff.
            DecrementCharge(modData.CastSpell);
        }
    }

    public override BaseCastable Clone()
    {
        return new EffectSpeedUpOnKO(this);
    }
}
