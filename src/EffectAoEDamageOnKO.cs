/*
 * Direct or over-time damage that leaves the damaged hero at zero health or below makes the
 * carrier explode. An effect plays, attacks from the carrier are computed against every hero on
 * the opposing team, each unprotected hero receives its health change, and one charge is spent.
 */
using System.Linq;

public class EffectAoEDamageOnKO : BaseEffect 
{
    public EffectAoEDamageOnKO() 
    {
    }

    protected EffectAoEDamageOnKO(EffectAoEDamageOnKO other) : 
        base(other)
    {
    }

    public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
    {
        this.Damage(modData);
    }

    public override void OnTakenDamageOverTime(Hero.HealthModifierData modData)
    {
        this.Damage(modData);
    }

    private void Damage(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }
        if (modData.Target.CurrentHealth <= 0)
        {
            modData.CastSpell.AddEffect(this.spellTarget, "bombotExplode", "buff", "sfx_duel_buff");
            Team otherTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(this.spellTarget.CurrentTeam);
            // The result maps each hit hero to the health change applied to it below.
            var dictionary = this.spellTarget.GetFinalAttacks(this, otherTeam.Heroes.ToList(), 0f, 1f, false, -1f, 0f);
            foreach (var pair in dictionary)
            {
                // Protected heroes are skipped, but the charge is still spent after the loop.
                if (!IsProtected(pair.Key))
                {
                    modData.CastSpell.ResultHealthChange(pair.Key, pair.Value);
                }
            }
            DecrementCharge(modData.CastSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectAoEDamageOnKO(this);
    }
}
