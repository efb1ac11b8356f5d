/*
 * Shows a hero's info tab: its spells in up to four ability boxes, its stats, its promotion
 * status, a boost button that buys the rest of the current level with essence, and faction
 * advantage icons. SetData must run before anything else because it stores the hero profile that
 * RefreshData and every handler read. SetData lays out the spell boxes, and RefreshData fills in
 * the values that change as the profile changes. Start subscribes to the boost button, max-level
 * popup and ability box events, and OnDestroy removes the same subscriptions. Pressing and
 * releasing ability boxes pushes and pops a selection list whose last entry drives the description
 * panel.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

using I2.Loc;
using TMPro;

using System.Linq;

public class InfoTab : BanditsBehaviour
{
    public HeroInterface heroInterface;
    public IconAlignment Rarity;
    public TextMeshPro MaxLevel;
    public TextMeshPro statValues;
    public BaseButton PromoteButton;
    public GameObject PromoteBanner;
    public TextMeshPro PromoteRequireText;
    public RankSprite PromoteRank;
    public ResourcesSpendButton BoostButton;
    public tk2dSprite FactionBonusIcon;
    public tk2dSprite FactionBonusPrev;
    public tk2dSprite FactionBonusNext;
    public MaxLevelPopup MaxLevelPopup;

    [SerializeField]
    List<AbilityBox> abilityBoxes;
    [SerializeField]
    tk2dSprite arrow;
    [SerializeField]
    GameObject selectedAbilityBox;
    [SerializeField]
    TextMeshPro selectedAbilityName;
    [SerializeField]
    TextMeshPro selectedAbilityDescription;
    [SerializeField]
    SlicedBox abilityBox;

    [SerializeField]
    Popup notEnoughEssencePopup;

    /// <summary>
    /// Ability boxes currently held down, in press order; the last one is shown, so releasing it
    /// falls back to an earlier box that is still held.
    /// </summary>
    List<AbilityBox> selectedAbilities = new List<AbilityBox>();

    /// <summary>
    /// Assigned in SetData and null until then; RefreshData and the event handlers read it without
    /// checking.
    /// </summary>
    HeroProfile heroProfile;

    /// <summary>
    /// Looping pulse on the ready-to-promote text, kept so it is started only once and can be
    /// killed when the hero drops below the required level.
    /// </summary>
    Sequence promoteSequence;

    void Awake()
    {
        // Zeroes x and y but keeps z, so the tab sits at its parent's origin wherever it was
        // placed.
        transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
    }

    // Use this for initialization
    void Start()
    {
        // The pre-check can veto a boost before purchase; the success and fail handlers then react
        // to the transaction outcome.
        BoostButton.OnClickPreCheck += HandleClickPreCheck;
        BoostButton.OnClickSuccess += HandleClickSuccess;
        BoostButton.OnClickFail += HandleClickFail;
        MaxLevelPopup.OnTrain += HandleMaxLevelTrain;

        // Every ability box reports press and release to the same pair of handlers, which tell
        // boxes apart by the argument.
        for ( int i = 0; i < abilityBoxes.Count; ++i )
        {
            abilityBoxes[i].OnAbilityDown += HandleAbilityHoverOver;
            abilityBoxes[i].OnAbilityUp += HandleAbilityHoverOut;
        }
    }



    void OnDestroy()
    {
        BoostButton.OnClickPreCheck -= HandleClickPreCheck;
        BoostButton.OnClickSuccess -= HandleClickSuccess;
        BoostButton.OnClickFail -= HandleClickFail;
        MaxLevelPopup.OnTrain -= HandleMaxLevelTrain;

        for ( int i = 0; i < abilityBoxes.Count; ++i )
        {
            abilityBoxes[i].OnAbilityDown -= HandleAbilityHoverOver;
            abilityBoxes[i].OnAbilityUp -= HandleAbilityHoverOut;
        }
    }



    public void SetData(HeroProfile heroProfile)
    {
        this.heroProfile = heroProfile;
        heroInterface.SetData(heroProfile);

        Rarity.Refresh();

        // Data for the current tier supplies the rarity used to pick the font material for the
        // rarity label.
        var hero = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);

        heroInterface.heroRarity.fontMaterial = BanditsSingleton<FontMaterialManager>.Instance.FindMaterial(hero.ClassData.Rarity);

        var rarity = BanditsSingleton<CharacterDataManager>.Instance.FindClass(heroProfile.HeroClass).Rarity;
        // The highest rank this rarity allows; spells are gathered from the hero's current tier up
        // to it.
        var maxTier = CharacterDataManager.MaxRank(rarity);

        // Each distinct named spell is recorded once with the lowest tier, from the current one
        // up, that has it; if the current tier has X and Y and the next has X, Y and Z, then X and
        // Y carry the current tier and Z the next.
        List<SpellRankInfo> spells = new List<SpellRankInfo>();
        for ( int t = (int)heroProfile.HeroTier; t <= (int)maxTier; ++t )
        {
            var tier = (CharacterDataManager.Tier)t;
            var heroForTier = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, tier);
            foreach ( var spell in heroForTier.Spells )
            {
                // only add the spells for the next hero if it is not there already
                if ( !string.IsNullOrEmpty(spell.Name) && !spells.Exists(x => x.SpellData.Name == spell.Name) )
                {
                    spells.Add(new SpellRankInfo(spell, tier));
                }
            }
        }

        var heroMaxTier = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, maxTier);
        // The number of boxes to fill comes from the max-tier hero's named spells, not from the
        // gathered list.
        var count = heroMaxTier.Spells.FindAll(x => !string.IsNullOrEmpty(x.Name)).Count;
        for ( int i = 0; i < count; ++i )
        {
            // If fewer spells were gathered than count, the remaining boxes keep whatever data
            // they had before.
            if ( i < spells.Count )
            {
                var spelli = spells[i];
                abilityBoxes[i].SetData(spelli.SpellData, spelli.Tier, rarity);
                // Spells first available at a later tier are shown locked.
                abilityBoxes[i].Locked = spelli.Tier != heroProfile.HeroTier;
            }
        }
        // there are 4 cases for alignment since there are 4 spaces for spells
        if ( count >= 4 )
        {
            abilityBoxes[0].gameObject.SetActive(true);
            abilityBoxes[1].gameObject.SetActive(true);
            abilityBoxes[2].gameObject.SetActive(true);
            abilityBoxes[3].gameObject.SetActive(true);

            abilityBoxes[0].transform.SetLocalX(-60);
            abilityBoxes[1].transform.SetLocalX(-20);
            abilityBoxes[2].transform.SetLocalX(20);
            abilityBoxes[3].transform.SetLocalX(60);
        }
        else if ( count >= 3 )
        {
            abilityBoxes[0].gameObject.SetActive(true);
            abilityBoxes[1].gameObject.SetActive(true);
            abilityBoxes[2].gameObject.SetActive(true);
            abilityBoxes[3].gameObject.SetActive(false);

            abilityBoxes[0].transform.SetLocalX(-40);
            abilityBoxes[1].transform.SetLocalX(-0);
            abilityBoxes[2].transform.SetLocalX(+40);
        }
        else if ( count >= 2 )
        {
            abilityBoxes[0].gameObject.SetActive(true);
            abilityBoxes[1].gameObject.SetActive(true);
            abilityBoxes[2].gameObject.SetActive(false);
            abilityBoxes[3].gameObject.SetActive(false);

            abilityBoxes[0].transform.SetLocalX(-20);
            abilityBoxes[1].transform.SetLocalX(+20);
        }
        else if ( count >= 1 )
        {
            abilityBoxes[0].gameObject.SetActive(true);
            abilityBoxes[1].gameObject.SetActive(false);
            abilityBoxes[2].gameObject.SetActive(false);
            abilityBoxes[3].gameObject.SetActive(false);

            abilityBoxes[0].transform.SetLocalX(0);
        }

        // Background width is 40 per spell plus 20, so three spells give 140.
        abilityBox.Width = 20 + (40 * count);
    }

    public void RefreshData()
    {
        MaxLevel.SetText(ScriptLocalization.Other.Max + ": {0}", heroProfile.MaxLevel);

        var heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);

        // Stats are one per line in the fixed order health, attack, defense, speed, aim, with crit
        // percent in small text after aim.
        statValues.text = heroData.Health(heroProfile).ToString() + "\n" +
                            heroData.Attack(heroProfile).ToString() + "\n" +
                            heroData.Defense(heroProfile).ToString() + "\n" +
                            heroData.DisplaySpeed(heroProfile).ToString() + "\n" +
                            heroData.DisplayAim(heroProfile).ToString() + " <size=7>(" + heroData.Crit(heroProfile).ToString() + "%)</size>";

        var tier = BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Laboratory.BuildingRank;

        var heroDescription = BanditsSingleton<CharacterDataManager>.Instance.FindClass(heroProfile.HeroClass);
        var rarity = heroDescription.Rarity;
        var promoteLevel = heroProfile.PromoteLevel;

        // A promote level of int.MaxValue shows the banner with the rarity's max rank and disables
        // promotion.
        if ( promoteLevel == int.MaxValue )
        {
            PromoteBanner.gameObject.SetActive(true);
            PromoteRequireText.gameObject.SetActive(false);
            PromoteRank.SetRank(CharacterDataManager.MaxRank(rarity), rarity);
            PromoteButton.Enabled = false;
        }
        else if ( promoteLevel == 0 )
        {
            // A promote level of zero also shows the banner, but with the Novice rank, and
            // disables promotion.
            PromoteBanner.gameObject.SetActive(true);
            PromoteRequireText.gameObject.SetActive(false);
            PromoteRank.SetRank(CharacterDataManager.Tier.Novice, rarity);
            PromoteButton.Enabled = false;
        }
        else
        {
            // the hero is in the middle.  tells the player and routes them
            PromoteBanner.gameObject.SetActive(false);
            PromoteRequireText.gameObject.SetActive(true);
            PromoteRank.SetRank(heroProfile.HeroTier, rarity);
            PromoteButton.Enabled = true;

            // Below the required level the requirement is shown in red and any running pulse is
            // stopped.
            if ( promoteLevel > heroProfile.HeroLevel )
            {
                PromoteRequireText.text = ScriptLocalization.Get("Town/RequireHeroLevel", false) + "<color=red>" + promoteLevel + "</color>";
                if ( promoteSequence != null )
                {
                    HOTween.Kill(PromoteRequireText.transform);
                    promoteSequence.Kill();
                    promoteSequence = null;
                }
            }
            else
            {
                PromoteRequireText.text = "<#FFC304>" + ScriptLocalization.Get("Town/ReadyPromote", false) + "</color>";

                // The null check keeps repeated refreshes from stacking another endless loop.
                if ( promoteSequence == null )
                {
                    promoteSequence = BanditsUtils.Blurp(PromoteRequireText.transform, 0.45f, 1.1f, new SequenceParms().Loops(-1).AutoKill(true));
                }
            }
        }

        // Boosting stops once the hero reaches the max level for its rarity.
        var boostLevel = CharacterDataManager.MaxLevelForRarity(heroData.ClassData.Rarity);
        if ( heroProfile.HeroLevel >= boostLevel )
        {
            BoostButton.Enabled = false;
            BoostButton.Cost.SetData("iconEssence", ScriptLocalization.Get("Other/Maxed", false), true);
        }
        else
        {
            // Fraction of the current level still missing: with 30 of 120 XP it is 0.75, so the
            // cost is the formula value at this level times 0.75, truncated.
            float percentage = 1.0f - (float)heroProfile.HeroXP / (float)heroProfile.ExperienceToNextLevel;

            var parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceToBoost");
            parser.SetParam("level", heroProfile.HeroLevel);
            var spent = (int)(parser.Evaluate() * percentage);

            BoostButton.gameObject.SetActive(true);
            BoostButton.Enabled = true;
            BoostButton.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.EssenceID),
                spent);
        }

        FactionBonusIcon.spriteId = FactionBonusIcon.GetSpriteIdByName(heroData.ClassData.FactionIcon);

        var faction = heroData.ClassData.FactionData;
        // A modifier above 1 sets the next icon and one below 1 sets the previous icon, while
        // exactly 1 is ignored; if several qualify, the last one enumerated wins.
        foreach ( var pair in faction.AttackModifiers )
        {
            if ( pair.Value > 1.0f )
            {
                FactionBonusNext.spriteId = FactionBonusNext.GetSpriteIdByName(BanditsSingleton<CharacterDataManager>.Instance.FactionIcon(pair.Key));
            }
            else if ( pair.Value < 1.0f )
            {
                FactionBonusPrev.spriteId = FactionBonusPrev.GetSpriteIdByName(BanditsSingleton<CharacterDataManager>.Instance.FactionIcon(pair.Key));
            }
        }

        for ( int i = 0; i < abilityBoxes.Count; ++i )
        {
            abilityBoxes[i].RefreshData();
        }
    }

    void OnFactionDamageClick()
    {
        BanditsSingleton<FactionBonusPopup>.Instance.OpenWoodPopup();
    }

    void HandleClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        // Tags the essence transaction as a hero boost before it is sent.
        transactionRecord.SetData("Boost Hero", "Hero Menu", PlayerManager.TransactionRecord.AcquireType.Earned);

        // Disabled at once so the boost cannot be bought again while the bar animates.
        BoostButton.Enabled = false;

        // Adds exactly the XP still needed, so the hero lands at the next level; the save runs
        // before the record is sent.
        var xp = heroProfile.ExperienceToNextLevel - heroProfile.HeroXP;
        heroProfile.ChangeXP(xp);
        BanditsSingleton<PlayerManager>.Instance.Save();

        transactionRecord.Send(true);

        // Subscribed before playing; the handler unsubscribes itself, so it fires once per boost.
        heroInterface.experienceBar.OnExperienceBarComplete += HandleExperienceBarComplete;
        heroInterface.experienceBar.PlayExperience(1.0f);

        BanditsSingleton<AudioHelper>.Instance.PlayAudioWithTracking("ui_xp_filling_up");
        S13Audio.AudioManager.Instance.PlayAudio("sfx_vfx_boost");
    }

    void HandleExperienceBarComplete()
    {
        heroInterface.experienceBar.OnExperienceBarComplete -= HandleExperienceBarComplete;
        // The hero list is refreshed only after the fill animation ends, and the looping fill
        // sound is stopped there too.
        BanditsSingleton<Heroes>.Instance.Refresh();

        BanditsSingleton<AudioHelper>.Instance.StopAudioWithTracking("ui_xp_filling_up");
    }

    /// <summary>
    /// Returning false cancels the purchase and opens the max-level popup instead.
    /// </summary>
    bool HandleClickPreCheck()
    {
        // disable the boost if the hero is over the maximum level to unlock
        if ( heroProfile.IsCap() )
        {
            MaxLevelPopup.OpenPopup();
            return false;
        }

        return true;
    }

    void HandleMaxLevelTrain()
    {
        // The popup's train action switches the hero page to its ability tab.
        BanditsSingleton<Heroes>.Instance.DataPanel.heroPage.LoadAbilityTab();
    }

    void HandleClickFail()
    {
        // Recomputes the same cost as RefreshData; the two formulas must stay identical.
        float percentage = 1.0f - (float)heroProfile.HeroXP / (float)heroProfile.ExperienceToNextLevel;

        var parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceToBoost");
        parser.SetParam("level", heroProfile.HeroLevel);
        var spent = (int)(parser.Evaluate() * percentage);


        var r = BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.EssenceID);
        int current = BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.EssenceID);
        // The not-enough-essence popup opens only when the player is short and the cost is below
        // the essence capacity.
        if ( current < spent && spent < r.Capacity )
        {
            notEnoughEssencePopup.OpenPopup();
        }
    }

    void HandleAbilityHoverOver(AbilityBox box)
    {
        selectedAbilities.Add(box);

        RefreshAbility();
    }

    void HandleAbilityHoverOut(AbilityBox box)
    {
        // Remove drops only the first matching entry, so a box pressed twice stays listed once.
        selectedAbilities.Remove(box);

        RefreshAbility();
    }

    void RefreshAbility()
    {
        if ( selectedAbilities.Count > 0 )
        {
            var box = selectedAbilities[selectedAbilities.Count - 1];
            selectedAbilityBox.SetActive(true);
            selectedAbilityName.text = box.Spell.LocalizedName;
            selectedAbilityDescription.text = box.Spell.LocalizedDescription;

            // Moves the arrow to the x of the shown box, pointing at it.
            arrow.transform.SetLocalX(box.gameObject.transform.localPosition.x);
        }
        else
        {
            selectedAbilityBox.SetActive(false);
        }
    }

    /// <summary>
    /// Pairs a spell with the tier at which it was first found while gathering.
    /// </summary>
    class SpellRankInfo
    {
        public SpellRankInfo(CharacterDataManager.SpellData spellData, CharacterDataManager.Tier tier)
        {
            SpellData = spellData;
            Tier = tier;
        }

        public CharacterDataManager.SpellData SpellData
        {
            get;
            private set;
        }

        public CharacterDataManager.Tier Tier
        {
            get;
            private set;
        }
    }
}
