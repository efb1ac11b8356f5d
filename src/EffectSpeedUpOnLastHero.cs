/*
 * Grants its holder a passive speed-up once no other hero on its team is alive. The check runs
 * whenever an ally takes direct or over-time damage, adds the passive through the damaging spell,
 * and spends a charge each time it fires.
 */
using System.Linq;

public class EffectSpeedUpOnLastHero : BaseEffect
{
    public EffectSpeedUpOnLastHero()
    {
    }

    protected EffectSpeedUpOnLastHero(EffectSpeedUpOnLastHero other) : base(other)
    {
    }

    public override void OnAllyTakenDirectDamage(Hero.HealthModifierData modData)
    {
        SpeedUp(modData);
    }

    public override void OnAllyTakenDamageOverTime(Hero.HealthModifierData modData)
    {
        SpeedUp(modData);
    }

    void SpeedUp(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }

        //check if all dead except target
        bool flag = spellTarget.CurrentTeam.Heroes.ToList().Exists(x => x != spellTarget && x.CurrentHealth > 0);

        if (!flag)
        {
            modData.CastSpell.ResultAddPassive(spellTarget, spellTarget, new EffectSpeedUp(), spellData, false);
            DecrementCharge(modData.CastSpell);
        }
    }

    public override BaseCastable Clone()
    {
        return new EffectSpeedUpOnLastHero(this);
    }
}
