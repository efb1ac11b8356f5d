using UnityEngine;
using System;
using System.Collections.Generic;
using DisableLogging;

/// <summary>
/// Container class for all the members of a player.
/// </summary>
[System.Serializable]
public class PlayerProfile {
    /// <summary>
    /// Container class for town-related members of a player.
    /// </summary>
    public TownProfile TownProfile = new TownProfile();
	
	/// <summary>
	/// Container class for event-related members of a player.
	/// </summary>
	public EventProfile EventProfile = new EventProfile();
	
	/// <summary>
	/// Container for the roster of heroes the player is currently running and has stored.
	/// </summary>
	[SerializeField] protected List<HeroProfile> HeroProfile = new List<HeroProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<HeroProfile> Roster {
        get { return HeroProfile.AsReadOnly(); }
    }
    public void AddHero(HeroProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                HeroProfile.Add(profile);
            }, true);
    }
    public bool RemoveHero(HeroProfile profile) {
        bool ret = false;
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                ret = HeroProfile.Remove(profile);
            }, true);
        return ret;
    }

    /// <summary>
    /// Container for the heroes the player is currently bringing in a duel.
    /// </summary>
    [SerializeField] protected List<HeroProfile> AttackTeam = new List<HeroProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<HeroProfile> Attackers {
        get { return AttackTeam.AsReadOnly(); }
    }
    public void SetAttacker(int index, HeroProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                AttackTeam[index] = profile;
            }, true);
    }

    /// <summary>
    /// Container for the zones the player has created.
    /// </summary>
    [SerializeField] protected List<ZoneProfile> ZoneProfile = new List<ZoneProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<ZoneProfile> Zones {
        get { return ZoneProfile.AsReadOnly(); }
    }
    public void AddZone(ZoneProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                ZoneProfile.Add(profile);
            }, true);
    }

    /// <summary>
    /// Container class for map-related members of a player.
    /// </summary>
    public RegionProgress RegionProgress = new RegionProgress();
	
	/// <summary>
    /// Container for the equipments owned by the player.
    /// </summary>
    [SerializeField] protected List<EquipmentProfile> EquipmentProfile = new List<EquipmentProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<EquipmentProfile> Equipments {
        get { return EquipmentProfile.AsReadOnly(); }
    }
    public void AddEquipment(EquipmentProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                EquipmentProfile.Add(profile);
            }, true);
    }
    public bool RemoveEquipment(EquipmentProfile profile) {
        bool ret = false;
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                ret = EquipmentProfile.Remove(profile);
            }, true);
        return ret;
    }

    /// <summary>
    /// Container for the mounts owned by the player.
    /// </summary>
    [SerializeField] protected List<MountProfile> MountProfile = new List<MountProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<MountProfile> Mounts {
        get { return MountProfile.AsReadOnly(); }
    }
    public void AddMount(MountProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                MountProfile.Add(profile);
            }, true);
    }

	/// <summary>
    /// Container for the items owned by the player.
    /// </summary>
    [SerializeField] protected List<ItemProfile> ItemProfile = new List<ItemProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<ItemProfile> Items {
        get { return ItemProfile.AsReadOnly(); }
    }
    public void AddItem(ItemProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                ItemProfile.Add(profile);
            }, true);
    }
    public bool RemoveItem(ItemProfile profile) {
        bool ret = false;
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                ret = ItemProfile.Remove(profile);
            }, true);
        return ret;
    }

    /// <summary>
    /// Container for the resources owned by the player.
    /// </summary>
    [SerializeField] protected List<ResourceProfile> ResourceProfile = new List<ResourceProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<ResourceProfile> Resources {
        get { return ResourceProfile.AsReadOnly(); }
    }
    public void AddResource(ResourceProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                ResourceProfile.Add(profile);
            }, true);
    }

	/// <summary>
    /// Container for the inboxes owned by the player.
    /// </summary>
    [SerializeField] protected List<InboxProfile> InboxProfile = new List<InboxProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<InboxProfile> Inboxes {
        get { return InboxProfile.AsReadOnly(); }
    }
    public void AddInbox(InboxProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                InboxProfile.Add(profile);
            }, true);
    }
    public bool RemoveInbox(InboxProfile profile) {
        bool ret = false;
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                ret = InboxProfile.Remove(profile);
            }, true);
        return ret;
    }

	/// <summary>
    /// Container for the quests the player has taken.
    /// </summary>
    [SerializeField] protected List<QuestProfile> QuestLog = new List<QuestProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<QuestProfile> QuestLogs {
        get { return QuestLog.AsReadOnly(); }
    }
    public void AddQuest(QuestProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                QuestLog.Add(profile);
            }, true);
    }

    /// <summary>
    /// Container for the social quests the player has redeemed.
    /// </summary>
    [SerializeField] protected List<SocialProfile> SocialQuest = new List<SocialProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<SocialProfile> SocialQuests {
        get { return SocialQuest.AsReadOnly(); }
    }
    public void AddSocial(SocialProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                SocialQuest.Add(profile);
            }, true);
    }

    /// <summary>
    /// Container for the one-time products the player has bought.
    /// </summary>
    [SerializeField] protected List<OneTimeProductProfile> OneTimeProducts = new List<OneTimeProductProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<OneTimeProductProfile> ConsumeProducts {
        get { return OneTimeProducts.AsReadOnly(); }
    }
    public void AddConsumeProduct(OneTimeProductProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                OneTimeProducts.Add(profile);
            }, true);
    }

    /// <summary>
    /// Container for the tutorial steps that have been completed.
    /// </summary>
    [SerializeField] protected List<TutorialStepProfile> TutorialSteps = new List<TutorialStepProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<TutorialStepProfile> Steps {
        get { return TutorialSteps.AsReadOnly(); }
    }
    public void AddStep(TutorialStepProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                TutorialSteps.Add(profile);
            }, true);
    }

    /// <summary>
    /// Container for the contextual tutorials that have been completed.
    /// </summary>
    [SerializeField] protected List<ContextualTutorialProfile> ContextualTutorialProfiles = new List<ContextualTutorialProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<ContextualTutorialProfile> CtxTutorials {
        get { return ContextualTutorialProfiles.AsReadOnly(); }
    }
    public void AddCtxTutorial(ContextualTutorialProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                ContextualTutorialProfiles.Add(profile);
            }, true);
    }

    /// <summary>
    /// Container for the bonuses the player has received / lost.
    /// </summary>
    [SerializeField] protected List<BonusProfile> bonusProfiles = new List<BonusProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<BonusProfile> BonusProfiles {
        get { return bonusProfiles.AsReadOnly(); }
    }
    public void AddBonusProfile(BonusProfile bonusProfile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                bonusProfiles.Add(bonusProfile);
            }, true);
    }

    /// <summary>
    /// Container for the bosses the player has killed.
    /// </summary>
    [SerializeField] protected List<BossKillProfile> bossKillProfiles = new List<BossKillProfile>();
    public bool HasBossKillProfile(string duelName, ZoneDataManager.Mastery duelMastery) {
        if (bossKillProfiles.Find(delegate(BossKillProfile x) {
				return x.Name.Equals(duelName) && x.Mastery == duelMastery;
			}) == null) {
			return false;
		}
		return true;
    }
	public void AddBossKillProfile(string duelName, ZoneDataManager.Mastery zoneMastery) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
			if(!HasBossKillProfile(duelName, zoneMastery))
				bossKillProfiles.Add(new BossKillProfile(duelName, zoneMastery));
        }, true);
    }

    /// <summary>
    /// Container for player stats
    /// </summary>
    [SerializeField] protected int PvEDuelsPlayed;
    public int PvEDuelsPlayedEx {
        get { return PvEDuelsPlayed; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    PvEDuelsPlayed = value;
                }, true);
        }
    }
    [SerializeField] protected int PvPDuelsPlayed;
    public int PvPDuelsPlayedEx {
        get { return PvPDuelsPlayed; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    PvPDuelsPlayed = value;
                }, true);
        }
    }
    [SerializeField] protected int PvEDuelsWon;
    public int PvEDuelsWonEx {
        get { return PvEDuelsWon; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    PvEDuelsWon = value;
                }, true);
        }
    }
    [SerializeField] protected int PvPDuelsWon;
    public int PvPDuelsWonEx {
        get { return PvPDuelsWon; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    PvPDuelsWon = value;
                }, true);
        }
    }
    [SerializeField] protected ulong DuelID;
    public ulong DuelIDEx {
        get { return DuelID; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    DuelID = value;
                }, true);
        }
    }
    [SerializeField] protected bool TutorialCompleted = false;
    public bool TutorialCompletedEx {
        get { return TutorialCompleted; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    TutorialCompleted = value;
                }, true);
        }
    }
    [SerializeField] protected string FirstServerVersion = string.Empty;
    public string FirstServerVersionEx {
        get { return FirstServerVersion; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    FirstServerVersion = value;
                }, true);
        }
    }

    [System.Serializable]
    public class ResourceRecord {
        public ResourceRecord() { }
        public ResourceRecord(int id) {
            ID = id;
        }
        
        [SerializeField] protected int ID;
        public int ResourceID {
            get { return ID; }
        }
        [SerializeField] protected int Bought;
        public int ResourceBought {
            get { return Bought; }
            set {
                BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                        Bought = value;
                    }, true);
            }
        }
        [SerializeField] public int Spent;
        public int ResourceSpent {
            get { return Spent; }
            set {
                BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                        Spent = value;
                    }, true);
            }
        }
        [SerializeField] public int Earned;
        public int ResourceEarned {
            get { return Earned; }
            set {
                BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                        Earned = value;
                    }, true);
            }
        }
    }
    [SerializeField] protected List<ResourceRecord> ResourceRecords = new List<ResourceRecord>();
    public System.Collections.ObjectModel.ReadOnlyCollection<ResourceRecord> RscRecords {
        get { return ResourceRecords.AsReadOnly(); }
    }
    public void AddResourceRecord(ResourceRecord profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                ResourceRecords.Add(profile);
            }, true);
    }

    [SerializeField] protected int CurrentMountID;
    public int EquipMount {
        get { return CurrentMountID; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                CurrentMountID = value;
            }, true);
        }
    }

    [SerializeField] protected bool EnableMusic = true;
    public bool Music {
        get { return EnableMusic; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    EnableMusic = value;
                }, true);
        }
    }
    [SerializeField] protected bool EnableSound = true;
    public bool Sound {
        get { return EnableSound; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    EnableSound = value;
                }, true);
        }
    }

    /// <summary>
    /// Container for manual PvP levels managing.
    /// </summary>
    [SerializeField] protected int PvPGeneratedLevel;
    public int PvPLevels {
        get { return PvPGeneratedLevel; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                PvPGeneratedLevel = value;
            }, true);
        }
    }

    #region flag and notification
    /// <summary>
    /// Container for persistent high level one time flags
    /// </summary>
    [SerializeField] protected List<FlagProfile> FlagProfiles = new List<FlagProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<FlagProfile> Flags {
        get { return FlagProfiles.AsReadOnly(); }
    }
    public void AddFlag(FlagProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                FlagProfiles.Add(profile);
            }, true);
    }

    /// <summary>
    /// Container for persistent notification icons
    /// </summary>
    [SerializeField] protected List<NotificationIconProfile> NotificationIconProfiles = new List<NotificationIconProfile>();
    public System.Collections.ObjectModel.ReadOnlyCollection<NotificationIconProfile> NotificationIcons {
        get { return NotificationIconProfiles.AsReadOnly(); }
    }
    public void AddNotificationIcon(NotificationIconProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                NotificationIconProfiles.Add(profile);
            }, true);
    }
    public bool RemoveNotificationIcon(NotificationIconProfile profile) {
        bool ret = false;
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                ret = NotificationIconProfiles.Remove(profile);
            }, true);
        return ret;
    }
    #endregion

    /// <summary>
    /// Container for client version handling.
    /// </summary>
    [SerializeField] protected int LastClientVersion = 0;
    public int ClientVersion {
        get { return LastClientVersion; }
		set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                LastClientVersion = value;
            }, true);
        }
    }

    /// <summary>
    /// Container for news handling.
    /// </summary>
    [SerializeField] protected int lastNewsTime = 0;
    public int LastNewsTime {
        get { return lastNewsTime; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                lastNewsTime = value;
            }, true);
        }
    }
    [SerializeField] protected int nextNewsTime = 0;
    public int NextNewsTime {
        get { return nextNewsTime; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                nextNewsTime = value;
            }, true);
        }
    }

    /// <summary>
    /// Container for session tracker.
    /// </summary>
    [SerializeField] protected int sessionCount = 0;
    public int SessionCount {
        get { return sessionCount; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                sessionCount = value;
            }, true);
        }
    }

/// <summary>
    /// Container for permission checking of name change in settings.
    /// </summary>
    [SerializeField] protected bool allowNameChange = true;
    public bool AllowNameChange {
        get { return allowNameChange; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                allowNameChange = value;
            }, true);
        }
    }

    /// <summary>
    /// Container for interstitial data.
    /// </summary>
    [SerializeField] protected int startupInterstitial = 0;
    public int StartupInterstitial {
        get { return startupInterstitial; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                startupInterstitial = value;
            }, true);
        }
    }

    [SerializeField] protected int duelInterstitial = 0;
    public int DuelInterstitial {
        get { return duelInterstitial; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                duelInterstitial = value;
            }, true);
        }
    }

    /// <summary>
    /// Container for Debug Time Offset
    /// </summary>
    public int DebugTimeOffset = 0;
}
/// <summary>
/// Container class for town-related members of a player.
/// </summary>
[System.Serializable]
public class TownProfile {
    /// <summary>
    /// Container for the town level of the player.
    /// </summary>
    [SerializeField] protected int Level;
    public int TownLevel {
        get { return Level; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                Level = value;
            }, true);
        }
    }

    /// <summary>
    /// Container for the town xp of the player. xp is reset after a level up.
    /// </summary>
    [SerializeField] protected int XP;
    public int TownXP {
        get { return XP; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                XP = value;
            }, true);
        }
    }

	/// <summary>
	/// Container for the the current town story id of player.
	/// </summary>
	[SerializeField] protected string TownStory = string.Empty;
	public string TownStoryEx {
        get { return TownStory; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
					TownStory = value;
				}, true);
        }
    }
    
	/// <summary>
    /// Container for the the current map story id of player.
    /// </summary>
    [SerializeField] protected string MapStory = string.Empty;
	public string MapStoryEx {
        get { return MapStory; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
					MapStory = value;
				}, true);
        }
    }

    /// <summary>
    /// Container for the travel merchant profile of the player.
    /// </summary>
    public TravelingMerchantProfile TravelingMerchant = new TravelingMerchantProfile();
    /// <summary>
    /// Container for the saloon profile of the player.
    /// </summary>
    public SaloonProfile Saloon = new SaloonProfile();
    /// <summary>
    /// Container for the cottage profile of the player.
    /// </summary>
    public ResourceGeneratorProfile Cottage = new ResourceGeneratorProfile();
    /// <summary>
    /// Container for the house profile of the player.
    /// </summary>
    public ResourceGeneratorProfile House = new ResourceGeneratorProfile();
    /// <summary>
    /// Container for the windmill profile of the player.
    /// </summary>
    public CraftingBuildingProfile Windmill = new CraftingBuildingProfile();
	/// <summary>
    /// Container for the stables profile of the player.
    /// </summary>
	public StablesProfile Stables = new StablesProfile();
    /// <summary>
    /// Container for the sheriff's office profile of the player.
    /// </summary>
    public BuildingProfile SheriffsOffice = new BuildingProfile();
    /// <summary>
    /// Container for the bank profile of the player.
    /// </summary>
    public BuildingProfile Bank = new BuildingProfile();
    /// <summary>
    /// Container for the town hall profile of the player.
    /// </summary>
    public TownHallProfile TownHall = new TownHallProfile();
	/// <summary>
    /// Container for the fountain profile of the player.
    /// </summary>
    public FountainProfile Fountain = new FountainProfile();
    /// <summary>
    /// Container for the warden's office profile of the player.
    /// </summary>
	public BuildingProfile WardenOffice = new BuildingProfile();
    /// <summary>
    /// Container for the doctor's infirmary profile of the player.
    /// </summary>
	public BuildingProfile DoctorInfirmary = new BuildingProfile();
    /// <summary>
    /// Container for the explorer's museum profile of the player.
    /// </summary>
	public BuildingProfile ExplorerMuseum = new BuildingProfile();
    /// <summary>
    /// Container for the outlaw's hide out profile of the player.
    /// </summary>
	public BuildingProfile OutlawHideout = new BuildingProfile();
    /// <summary>
    /// Container for the mansion profile of the player.
    /// </summary>
    public ResourceGeneratorProfile Mansion = new ResourceGeneratorProfile();
    /// <summary>
    /// Container for the train station profile of the player.
    /// </summary>
    public BuildingProfile TrainStation = new BuildingProfile();
    /// <summary>
    /// Container for the lab profile of the player.
    /// </summary>
    public BuildingProfile Laboratory = new BuildingProfile();
    /// <summary>
    /// Container for the theater profile of the player.
    /// </summary>
	public BuildingProfile Theater = new BuildingProfile();
    /// <summary>
    /// Container for the Inn profile of the player.
    /// </summary>
	public BuildingProfile Inn = new BuildingProfile();
    /// <summary>
    /// Container for the obstacles of the player.
    /// </summary>
    public List<ObstacleProfile> Obstacles = new List<ObstacleProfile>();

	#region pvp
	/// <summary>
    /// Container for the current streak of the player.
    /// </summary>
    [SerializeField] protected int CurrentStreak;
    public int PvPCurrentStreak {
        get { return CurrentStreak; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                CurrentStreak = value;
            }, true);
        }
    }

	/// <summary>
    /// Container for the current season of the player.
    /// </summary>
    [SerializeField] protected int CurrentSeason;
    public int PvPCurrentSeason {
        get { return CurrentSeason; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                CurrentSeason = value;
            }, true);
        }
    }

    [SerializeField] protected ulong CurrentHero;
    public ulong RunningHeroCount {
        get { return CurrentHero; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                CurrentHero = value;
            }, true);
        }
    }
    #endregion pvp
	
	#region theater bonuses
    [SerializeField] protected int theaterBonusesRemaining = 0;
    public int TheaterBonusesRemaining {
        get { return theaterBonusesRemaining; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    theaterBonusesRemaining = value;
                }, true);
        }
    }
    
	[SerializeField] protected int theaterBonusesToGoal = 0;
    public int TheaterBonusesToGoal {
        get { return theaterBonusesToGoal; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    theaterBonusesToGoal = value;
                }, true);
        }
    }
	
	[SerializeField] protected int theaterResetTime = 0;
    public int TheaterResetTime {
        get { return theaterResetTime; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(delegate() {
                    theaterResetTime = value;
                }, true);
        }
    }
	#endregion
	
	#region Town Methods
    public void ChangeXP(int delta) {
        if(Level >= BanditsUtils.TownMaxLevel) {
            Level = BanditsUtils.TownMaxLevel;
            XP = 0;
        }
        else if(Level < BanditsUtils.TownMaxLevel) {
            XP += delta;
			
            int required = BanditsUtils.TownXPForLevel(Level);
            while(Level < BanditsUtils.TownMaxLevel && XP >= required) {
                XP -= required;
                ++Level;
                required = BanditsUtils.TownXPForLevel(Level);
				
                TownDataManager.TownLevelData data = BanditsSingleton<TownDataManager>.Instance.FindTownLevel(Level);
				if(data == null) {
                    DisableLogging.Logger.LogError("TownProfile::ChangeXP(int): Couldn't find TownLevelData.");
                    return;
                }
                if(data.RefillStamina) {
                    PlayerManager.TransactionRecord staminaXferRecord = new PlayerManager.TransactionRecord("Receive Water", "Town Level Up", PlayerManager.TransactionRecord.AcquireType.Earned, true);
                    ResourceDataManager.ResourceData waterData = BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.StaminaID);
                    int newAmount = Mathf.Clamp(BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.StaminaID) + 5, 0, waterData.Capacity);
                    BanditsSingleton<PlayerManager>.Instance.SetResource(BanditsSingleton<ResourceDataManager>.Instance.StaminaID, newAmount, staminaXferRecord, "Town Level Up");
                }
                for(int i = 0; i < data.Rewards.Count; ++i) {
                    PlayerManager.TransactionRecord txRecord = new PlayerManager.TransactionRecord("Receive Reward", "Town Level Up", PlayerManager.TransactionRecord.AcquireType.Earned, true);
                    data.Rewards[i].DeliverReward(txRecord, "Town Level Up");
                }
            }
        }
    }
	
	#endregion
}
