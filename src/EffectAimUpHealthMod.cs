/*
 * Grants an EffectAimUp buff to each living hero on the holder's current team once the holder's
 * health falls below the healthMax fraction of its maximum health. Those buffs are withdrawn when
 * the holder reaches zero health or is healed back to or above that threshold. While the effect is
 * active, each damage or heal event also spends a charge. spellBuffs holds the buffs granted so
 * far. OnEffectRemove keeps that list in step when a buff ends on its own.
 */
using System.Collections.Generic;

public class EffectAimUpHealthMod : BaseEffect 
{
    /// <summary>
    /// Only an empty list lets CreateAttackUp grant buffs, so repeated hits never stack a second
    /// set.
    /// </summary>
    private List<BaseEffect> spellBuffs = new List<BaseEffect>();

    public EffectAimUpHealthMod() 
    {
    }

    protected EffectAimUpHealthMod(EffectAimUpHealthMod other) : 
        base(other)
    {
    }

    public override void RemoveEffect(BaseCastable castSpell = null)
    {
        this.RemoveAttackUp(castSpell);
        base.RemoveEffect(castSpell);
    }

    public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }
        // Buffs are granted before the charge is spent, so the hit that uses the last charge still
        // triggers them.
        this.CreateAttackUp(modData.CastSpell);
        base.DecrementCharge(modData.CastSpell);
    }

    public override void OnTakenDamageOverTime(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }
        this.CreateAttackUp(modData.CastSpell);
        base.DecrementCharge(modData.CastSpell);
    }

    public override void OnTakenHeal(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }

        // A heal only tries to withdraw buffs, and RemoveAttackUp itself checks whether health has
        // reached the threshold.
        this.RemoveAttackUp(modData.CastSpell);
        base.DecrementCharge(modData.CastSpell);
    }

    public override void OnTakenHealOverTime(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }

        this.RemoveAttackUp(modData.CastSpell);
        base.DecrementCharge(modData.CastSpell);
    }

    private void CreateAttackUp(BaseCastable castSpell)
    {
        // A holder at zero health grants nothing and loses any buffs it already handed out.
        if (this.spellTarget.CurrentHealth == 0)
        {
            this.RemoveAttackUp(castSpell);
            return;
        }
        // Example: with MaxHealth 200 and healthMax 0.5 the threshold is 100, so buffs are granted
        // at 99 health but not at 100.
        if (this.spellTarget.CurrentHealth < (this.spellTarget.MaxHealth * this.spellData.GetParam(CharacterDataManager.SpellParam.healthMax)) && this.spellBuffs.Count == 0)
        {
            foreach (Hero hero in this.spellTarget.CurrentTeam.Heroes)
            {
                // Dead teammates get no buff and are not tracked.
                if (hero.CurrentHealth > 0)
                {
                    EffectAimUp forceBuff = new EffectAimUp();
                    castSpell.ResultAddPassive(this.spellTarget, hero, forceBuff, this.spellData, false);
                    // The subscription lets OnEffectRemove drop this buff from spellBuffs if it
                    // ends independently.
                    forceBuff.EffectRemoveChange += new EffectChangeDelegate(this.OnEffectRemove);
                    this.spellBuffs.Add(forceBuff);
                }
            }
        }
    }

    private void RemoveAttackUp(BaseCastable castSpell)
    {
        // This is the same threshold as in CreateAttackUp, reached inclusively; below it with
        // health left, nothing is removed.
        if ((this.spellTarget.CurrentHealth == 0) || (this.spellTarget.CurrentHealth >= (this.spellTarget.MaxHealth * this.spellData.GetParam(CharacterDataManager.SpellParam.healthMax))))
        {
            foreach (BaseEffect effect in this.spellBuffs)
            {
                // Unsubscribing first means a removal event from this buff cannot make
                // OnEffectRemove change spellBuffs while the loop is enumerating it.
                effect.EffectRemoveChange -= new EffectChangeDelegate(this.OnEffectRemove);
                // Without a cast spell, for example a RemoveEffect call with the default null, the
                // buff is taken straight off its holder.
                if (castSpell != null)
                {
                    castSpell.ResultRemoveEffect(effect, false);
                }
                else
                {
                    effect.spellTarget.RemovePassive(effect);
                }
            }
            this.spellBuffs.Clear();
        }
    }

    private void OnEffectRemove(BaseEffect effect)
    {
        effect.EffectRemoveChange -= new EffectChangeDelegate(this.OnEffectRemove);
        this.spellBuffs.Remove(effect);
    }

    public override BaseCastable Clone() 
    {
        return new EffectAimUpHealthMod(this);
    }
}
