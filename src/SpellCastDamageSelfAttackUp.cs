/*
 * Damages the caster with its own final attack, gives it an attack-up buff and queues a follow-up
 * basic melee attack on the chosen target, while this spell itself resolves on the caster. Cast
 * hooks a Spine animation listener that spawns the rage visual on the first start event and then
 * unhooks itself.
 */
using System;
using System.Collections.Generic;

public class SpellCastDamageSelfAttackUp : SpellCast
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "rage";

        Dictionary <Hero, Hero.HealthModifierData> modifiers = caster.GetFinalAttack(this, caster);
        Hero.HealthModifierData damage = modifiers[caster];

        // The self-damage can't knock the caster out: a hit of 55 against 40 health becomes a
        // delta of -39, leaving 1 health.
        if (Math.Abs(damage.Delta) >= caster.CurrentHealth)
        {
            damage.Delta = 1 - caster.CurrentHealth;
        }

        ResultHealthChange(caster, damage, true);
        ResultAddBuff(caster, caster, new EffectAttackUp(), null, true, string.Empty, string.Empty, "sfx_duel_buff");

        CharacterDataManager.SpellData spellData = CharacterDataManager.SpellData.CreateBasicAttack(CharacterDataManager.SpellType.SpellMeleeDamage);
        if (spellData != null)
        {
            // The follow-up attack's damage comes from this spell's damageExtra param.
            spellData.Params[CharacterDataManager.SpellParam.damage] = this.spellData.GetParamStr(CharacterDataManager.SpellParam.damageExtra);

            SpellBase spell = (SpellBase)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(spellData, caster);
            EnqueueSelect(spell, caster, target, spellData);
        }

        // The caster is passed as target so this cast resolves on the caster; the queued melee
        // spell carries the real target.
        base.Select(caster, caster, data);
    }

    public override void Cast()
    {
        spellCaster.AddAnimationEvent(this.OnEventComplete);

        base.Cast();
    }

    private void OnEventComplete(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals("start"))
        {
            EffectInfo info = new EffectInfo(spellCaster, "rage", "buff", "sfx_rage-spell-10", new UnityEngine.Vector3(0.0f, 0.0f, 50.0f));
            CreateEffect(info, true);

            // Unhooking here makes the rage visual play only once per cast.
            spellCaster.RemoveAnimationEvent(this.OnEventComplete);
        }
    }

    #endregion

}
