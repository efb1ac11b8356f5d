/*
 * Stores one hero's state: class, rarity, tier and tier override, level, XP, six training counters
 * and three equipment slots. Each setter wraps its assignment in PlayerManager's PerformHashCheck.
 * ChangeXP turns XP into levels, using ExperienceToNextLevel for the requirement and MaxLevel for
 * the ceiling; MaxLevel grows with HeroTrainingLevel. PromoteLevel builds on PromoteCount to
 * decide CanPromote, and RankUp raises the tier. Caps, promote levels and XP requirements are
 * looked up in the General and Character data managers on every call.
 */
using UnityEngine;
using System;

[Serializable]
public class HeroProfile
{
    [SerializeField]
    protected string Class = String.Empty;
    [SerializeField]
    protected CharacterDataManager.Rarity Rarity;
    [SerializeField]
    protected CharacterDataManager.Tier Tier;
    [SerializeField]
    protected CharacterDataManager.Tier tierOverride;
    [SerializeField]
    protected int Level;
    /// <summary>
    /// XP holds progress inside the current level only; ChangeXP subtracts each level's requirement
    /// as it levels up.
    /// </summary>
    [SerializeField]
    protected int XP = 0;

    [SerializeField]
    protected int TrainingHealth = 0;
    [SerializeField]
    protected int TrainingAttack = 0;
    [SerializeField]
    protected int TrainingDefense = 0;
    /// <summary>
    /// Each point of TrainingLevel raises MaxLevel by the TrainingLevelBoost value.
    /// </summary>
    [SerializeField]
    protected int TrainingLevel = 0;
    [SerializeField]
    protected int TrainingSpeed = 0;
    [SerializeField]
    protected int TrainingAim = 0;

    [SerializeField]
    protected EquipmentProfile EquipmentRing = new EquipmentProfile();
    [SerializeField]
    protected EquipmentProfile EquipmentBelt = new EquipmentProfile();
    [SerializeField]
    protected EquipmentProfile EquipmentCharm = new EquipmentProfile();

    public HeroProfile() {}

    /// <summary>
    /// A plain public field, so writes to UID do not pass through PerformHashCheck like the
    /// property setters do.
    /// </summary>
    public ulong UID;

    public string HeroClass 
    { 
        get { return Class; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    Class = value;
                },
            true);
        }
    }

    public CharacterDataManager.Rarity HeroRarity 
    { 
        get { return Rarity; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    Rarity = value;
                },
            true);
        }
    }

    public CharacterDataManager.Tier HeroTier 
    { 
        get { return Tier; } 
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    Tier = value;
                },
            true);
        }
    }
    public CharacterDataManager.Tier TierOverride 
    { 
        get { return tierOverride; } 
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    tierOverride = value;
                },
            true);
        }
    }

    public int HeroLevel 
    { 
        get { return Level; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    Level = value;
                },
            true);
        }
    }

    public int HeroXP 
    { 
        get { return XP; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    XP = value;
                },
            true);
        }
    }

    public int HeroTrainingHealth 
    { 
        get { return TrainingHealth; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    TrainingHealth = value;
                },
            true);
        }
    }
    public int HeroTrainingAttack 
    { 
        get { return TrainingAttack; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    TrainingAttack = value;
                },
            true);
        }
    }
    public int HeroTrainingDefense 
    { 
        get { return TrainingDefense; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    TrainingDefense = value;
                },
            true);
        }
    }
    public int HeroTrainingLevel 
    { 
        get { return TrainingLevel; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    TrainingLevel = value;
                },
            true);
        }
    }
    public int HeroTrainingSpeed 
    { 
        get { return TrainingSpeed; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    TrainingSpeed = value;
                },
            true);
        }
    }
    public int HeroTrainingAim 
    { 
        get { return TrainingAim; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    TrainingAim = value;
                },
            true);
        }
    }

    /// <summary>
    /// The setter swaps the whole EquipmentProfile reference; changes made on the returned object
    /// do not go through this setter.
    /// </summary>
    public EquipmentProfile Ring
    {
        get { return EquipmentRing; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    EquipmentRing = value;
                },
            true);
        }
    }

    public EquipmentProfile Belt
    {
        get { return EquipmentBelt; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    EquipmentBelt = value;
                },
            true);
        }
    }

    public EquipmentProfile Charm
    {
        get { return EquipmentCharm; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    EquipmentCharm = value;
                },
            true);
        }
    }

    /// <summary>
    /// Evaluated on every read, so it follows HeroLevel as ChangeXP raises it.
    /// </summary>
    public int ExperienceToNextLevel 
    { 
        get 
        { 
            return ExperienceRequiredForLevel(this, HeroLevel);
        } 
    }

    /// <summary>
    /// At the last defined tier the cast value is not defined and nothing changes. Reaching
    /// Champion adds one progress to "ACH_PromoteRank5".
    /// </summary>
    public void RankUp() {
        CharacterDataManager.Tier newTier = (CharacterDataManager.Tier)((int)HeroTier + 1);
        if (Enum.IsDefined(typeof(CharacterDataManager.Tier), newTier))
        {
            HeroTier = newTier;

            if(HeroTier == CharacterDataManager.Tier.Champion) {
                BanditsSingleton<SocialDataManager>.Instance.AddProgress("ACH_PromoteRank5", 1);
            }
        }
    }

    /// <summary>
    /// Example, assuming requirements of 80 at level 3 and 100 at level 4 and a high cap: level 3,
    /// XP 40, delta 150 gives 190, then 110 at level 4, then 10 at level 5. The loop stops as soon
    /// as the cap is hit and keeps the leftover XP. Nothing happens for a zero delta or a capped
    /// hero, and levels are never lowered.
    /// </summary>
    public void ChangeXP(int delta) {
        if (delta != 0 && HeroLevel < MaxLevel) {
            int newXP = HeroXP + delta;

            while (newXP >= ExperienceToNextLevel)
            {
                newXP = newXP - ExperienceToNextLevel;
                HeroLevel++;
                
                if (HeroLevel >= MaxLevel)
                {
                    break;
                }
            }

            HeroXP = newXP;
            // Reported once with the final level, not once for every level gained.
            BanditsSingleton<SocialDataManager>.Instance.CheckLevelHero(HeroLevel);
        }
    }

    /// <summary>
    /// Example: StartingLevelCap 30, TrainingLevelBoost 5 and HeroTrainingLevel 2 give 40. Both
    /// values are parsed on each read, so a missing or non-numeric entry makes int.Parse throw.
    /// </summary>
    public int MaxLevel 
    { 
        get 
        {
            return int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("StartingLevelCap")) + 
                (HeroTrainingLevel * int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingLevelBoost")));
        } 
    }

    public bool IsCap() {
        return HeroLevel >= MaxLevel;
    }

    /// <summary>
    /// Counts how many tiers the hero sits above the start rank of its rarity. A Common HeroRarity
    /// falls back to the class's rarity from CharacterDataManager.
    /// </summary>
    public int PromoteCount 
    { 
        get 
        {
            CharacterDataManager.Rarity rarity;
            if(HeroRarity != CharacterDataManager.Rarity.Common) {
                rarity = HeroRarity;
            }
            else {
                rarity = BanditsSingleton<CharacterDataManager>.Instance.FindClass(HeroClass).Rarity;
            }

            CharacterDataManager.Tier initialTier = CharacterDataManager.StartRank(rarity);
            int actualRank = (int)HeroTier - (int)initialTier;

            return actualRank;
        } 
    }

    /// <summary>
    /// A rarity that is still Common after the class fallback gives 0, which a non-negative level
    /// always meets. Otherwise the key is "PromoteLevel" plus PromoteCount, such as
    /// "PromoteLevel2". A missing or empty value gives int.MaxValue, so CanPromote stays false.
    /// </summary>
    public int PromoteLevel 
    { 
        get 
        {
            CharacterDataManager.Rarity rarity;
            if(HeroRarity != CharacterDataManager.Rarity.Common) {
                rarity = HeroRarity;
            }
            else {
                rarity = BanditsSingleton<CharacterDataManager>.Instance.FindClass(HeroClass).Rarity;
            }

            if(rarity == CharacterDataManager.Rarity.Common) {
                return 0;
            }

            string promoteLevel = BanditsSingleton<GeneralDataManager>.Instance.FindValue("PromoteLevel" + PromoteCount.ToString());
            if(String.IsNullOrEmpty(promoteLevel)) {
                return int.MaxValue;
            }

            return int.Parse(promoteLevel);
        } 
    }

    public bool CanPromote() {
        return HeroLevel >= PromoteLevel;
    }

    /// <summary>
    /// The result comes from CharacterDataManager.XPToNextLevel and depends only on level.
    /// </summary>
    public static int ExperienceRequiredForLevel(HeroProfile profile, int level) {
        CharacterDataManager.HeroData data = BanditsSingleton<CharacterDataManager>.Instance.FindHero(profile.HeroClass, profile.HeroTier);
        return CharacterDataManager.XPToNextLevel(level);
    }
}
