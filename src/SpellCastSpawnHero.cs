/*
 * Brings a reserve hero onto the caster's team. It builds a profile from the spell's hero
 * parameter, sets its level relative to the caster, adds it through DuelManager and gives it
 * EffectRemoveHeroOnKO as a passive. When the cast animation completes, the new hero is shown and
 * its animation created.
 */
using UnityEngine;
using S13Audio;
using System;

public class SpellCastSpawnHero : SpellCast
{
    public SpellCastSpawnHero() : base()
    {
    }
    
    #region Action Functions
    
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        this.castAnimation = "buffCast";
        this.targetAnimation = "buffReceive";

        DuelHeroProfile reserveProfile = new DuelHeroProfile(data.GetParamStr(CharacterDataManager.SpellParam.hero));
        // The level is the caster's level plus the offset parameter truncated to int: a caster at
        // level 10 with offset -2 gives level 8.
        reserveProfile.HeroProfile.HeroLevel = caster.DuelProfile.HeroProfile.HeroLevel + (int)data.GetParam(CharacterDataManager.SpellParam.offset);

        // The chosen target is replaced by the new hero, so the passive and base.Select both apply
        // to the summoned hero.
        target = BanditsSingleton<DuelManager>.Instance.AddHeroFromReserve(caster.CurrentTeam, reserveProfile, this);

        this.ResultAddPassive(caster, target, new EffectRemoveHeroOnKO(), null, true);

        base.Select(caster, target, data);
    }
    
    protected override void OnCastAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        BanditsSingleton<DuelManager>.Instance.ShowHero(this.spellTarget, true);
        this.spellTarget.CreateAnimation();

        base.OnCastAnimationComplete(state, trackIndex, loopCount);
    }
    #endregion
}
