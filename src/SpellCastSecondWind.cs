/// <summary>
/// Restores the caster's whole team. Select records a heal per hero and the revive visuals. Cast
/// puts the team back in idle with its HUD shown, clears passives on both teams and resets the
/// other team's ready values and the duel result. It also tells the duel UI and turns auto battle
/// off before the base Cast.
/// </summary>
public class SpellCastSecondWind : SpellCast
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = string.Empty;
        targetAnimation = "revive";

        bool playSfx = true;
        foreach (Hero hero in caster.CurrentTeam.Heroes)
        {
            // Heal team to full
            Hero.HealthModifierData hmd = new Hero.HealthModifierData(hero, hero.MaxHealth, Hero.HealthModifier.Heal, Hero.HealthModifierType.None, 1.0f, 0.0f, null);
            ResultHealthChange(hero, hmd, true);

            // Effects
            effectInfos.Add(new EffectInfo(hero, "SecondChanceFront", "secondChanceFront", "default", new UnityEngine.Vector3(0.0f, -25.0f, -50.0f), playSfx ? "sfx_second_wind" : string.Empty));
            effectInfos.Add(new EffectInfo(hero, "SecondChanceBack", "secondChanceBack", "default", new UnityEngine.Vector3(0.0f, -25.0f, 50.0f)));

            playSfx = false;
        }

        base.Select(caster, target, data);
    }

    public override void Cast()
    {
        // Remove death state from caster's team
        foreach (Hero hero in spellCaster.CurrentTeam.Heroes)
        {
            hero.CurrentAnimationState = Hero.AnimationState.Idle;
            hero.ShowHud(true);
        }

        // Remove passives
        foreach (Hero hero in spellCaster.CurrentTeam.Heroes)
        {
            hero.SetupPassive(null);
        }
        foreach (Hero hero in BanditsSingleton<DuelManager>.Instance.OtherTeam(spellCaster.CurrentTeam).Heroes)
        {
            hero.SetupPassive(null);
            hero.ResetReady();
        }

        BanditsSingleton<DuelManager>.Instance.ResetDuelResult();
        BanditsSingleton<DuelUIManager>.Instance.HandleSecondChance();

        // Stop auto battle
        if (BanditsSingleton<DuelManager>.Instance.IsAutoBattle)
        {
            BanditsSingleton<DuelManager>.Instance.ToggleAutoBattle();
        }

        base.Cast();
    }

    #endregion
}
