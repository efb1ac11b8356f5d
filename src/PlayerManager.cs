using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NORBERIO.Network;

/// <summary>
/// Holds the player's profile and every change made to it: resources, items, heroes and team, equipment and
/// mounts, regions and mastery, quests, flags, bonuses, theater, inbox, purchases and tutorials. Saves it to the
/// server (and a cached copy in PlayerPrefs) and loads it back.
/// </summary>
public class PlayerManager : BanditsSingleton<PlayerManager>
{
    #region Public Delegates
    public delegate void ResourceChangeDelegate(int resourceID, int newAmount);
    public delegate void XPChangeDelegate(int newAmount);
    public delegate void LevelChangeDelegate(int newLevel);
    public delegate void LoadCompleteDelegate();
    public delegate void HeroDelegate(HeroProfile profile);
    public delegate void ZoneDelegate(int zoneID);
    public delegate void QuestDelegate(QuestProfile questProfile);
    public delegate void OneTimeProductDelegate(OneTimeProductProfile oneTimeProduct);
    public delegate void ChangeDelegate();
    #endregion

    #region Public Events
    public event ResourceChangeDelegate ResourceChange;
    public event ResourceChangeDelegate ItemChange;
    public event XPChangeDelegate XPChange;
    public event LevelChangeDelegate LevelChange;
    public event LoadCompleteDelegate OnLoadComplete;
    public event HeroDelegate OnHeroRemove;
    public event ZoneDelegate OnCacheMasteryChange;
    public event QuestDelegate OnQuestLogUpdate;
    public event OneTimeProductDelegate OnOneTimeProductPurchase;
    public event ChangeDelegate OnTeamChange;
    public event ChangeDelegate OnNotificationIconChange;
    public event ChangeDelegate OnInboxUpdate;
    public event ChangeDelegate OnBonusChange;
    public event ChangeDelegate OnTheaterBonusChange;
    #endregion

    #region Public Constants
    public const int TeamSize = 3;
    public const string CachedProfileKey = "cached_profile";
    public const string LocalProfileKey = "local_profile";
    public const string DefaultProfilePath = "Profile/Default";
    #endregion

    #region Nested Classes
    /// <summary>
    /// Describes where a change of resources came from, for the player's records and analytics.
    /// </summary>
    public class TransactionRecord
    {
        public enum AcquireType
        {
            Earned,
            Bought,
        }

        private readonly Dictionary<int, int> resourceChanges = new Dictionary<int, int>();

        public TransactionRecord(bool sendOnChange)
        {
            SendOnChange = sendOnChange;
        }

        public TransactionRecord(string type, string contextOfOffer, AcquireType acquireType, bool sendOnChange = false) : this(sendOnChange)
        {
            SetData(type, contextOfOffer, acquireType);
        }

        public string Type { get; private set; }
        public string ContextOfOffer { get; private set; }
        public AcquireType Acquire { get; private set; }
        public bool SendOnChange { get; private set; }
        public bool Sent { get; private set; }

        public Dictionary<int, int> ResourceChanges
        {
            get { return resourceChanges; }
        }

        public void SetData(string type, string contextOfOffer, AcquireType acquireType)
        {
            Type = type;
            ContextOfOffer = contextOfOffer;
            Acquire = acquireType;
        }

        public void AddChange(int resourceID, int amount)
        {
            int current;
            resourceChanges.TryGetValue(resourceID, out current);
            resourceChanges[resourceID] = current + amount;
        }

        public void Send()
        {
            Send(true);
        }

        public void Send(bool force)
        {
            if (Sent && !force)
            {
                return;
            }

            Sent = true;
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams["type"] = Type;
            eventParams["context_of_offer"] = ContextOfOffer;
            eventParams["acquire_type"] = Acquire.ToString();
            foreach (KeyValuePair<int, int> change in resourceChanges)
            {
                ResourceDataManager.ResourceData data = BanditsSingleton<ResourceDataManager>.Instance.FindResource(change.Key);
                eventParams[(data != null) ? data.Name : change.Key.ToString()] = change.Value;
            }

            BanditsSingleton<KongregateManager>.Instance.SendEvent("economy_transaction", eventParams);
        }
    }
    #endregion

    #region Private Members
    private PlayerProfile profileData;
    private bool enableSave;
    private ulong nextUID;
    private string profileHash;
    private int changeDepth;
    #endregion

    #region Public Properties
    public PlayerProfile ProfileData
    {
        get
        {
            if (profileData == null)
            {
                ProfileData = LoadDefaultProfile();
            }

            return profileData;
        }
        set
        {
            profileData = value;
            profileHash = HashProfile();
        }
    }

    public bool ProfileLoaded { get; set; }

    public bool EnableSave
    {
        get { return enableSave; }
        set { enableSave = value; }
    }

    public string ServerVersion { get; set; }

    public int TownLevel
    {
        get { return ProfileData.TownProfile.TownLevel; }
    }

    public int TownXP
    {
        get { return ProfileData.TownProfile.TownXP; }
    }

    public int EquipMount
    {
        get { return ProfileData.EquipMount; }
        set
        {
            ProfileData.EquipMount = value;
            InvokeTeamChange();
        }
    }

    public int CurrentStreak
    {
        get { return ProfileData.TownProfile.PvPCurrentStreak; }
        set { ProfileData.TownProfile.PvPCurrentStreak = value; }
    }

    public int CurrentSeason
    {
        get { return ProfileData.TownProfile.PvPCurrentSeason; }
        set { ProfileData.TownProfile.PvPCurrentSeason = value; }
    }

    public List<HeroProfile> AttackTeam
    {
        get { return ProfileData.Attackers.Where(x => BanditsUtils.ValidHeroProfile(x)).ToList(); }
    }

    public int NumberOfTeamHeroes
    {
        get { return AttackTeam.Count; }
    }

    public bool TutorialCompleted
    {
        get { return ProfileData.TutorialCompletedEx; }
    }

    public bool HasMadePurchase
    {
        get { return ProfileData.RscRecords.Any(x => x.ResourceBought > 0) || ProfileData.ConsumeProducts.Count > 0; }
    }

    public int TheaterBonusesRemaining
    {
        get { return ProfileData.TownProfile.TheaterBonusesRemaining; }
    }

    public int TheaterBonusesToGoal
    {
        get { return ProfileData.TownProfile.TheaterBonusesToGoal; }
    }

    public int TheaterResetTime
    {
        get { return ProfileData.TownProfile.TheaterResetTime; }
    }
    #endregion

    #region Lifecycle
    protected override void Init()
    {
        base.Init();
        enableSave = false;
    }
    #endregion

    #region Profile
    /// <summary>
    /// Runs a change of the profile. Every change of the profile, and every save, goes through here: a profile that
    /// no longer matches the hash taken at the last change was changed outside it, and the game logs out once.
    /// </summary>
    public void PerformHashCheck(Action change, bool updateHash)
    {
        if (changeDepth == 0 && BanditsSingleton<DebugProfile>.Instance.UserChecksum && profileHash != HashProfile())
        {
            if (ProfileLoaded)
            {
                BanditsSingleton<SceneManager>.Instance.LogoutWithError("There was an error accessing your account. If this continues to occur, email us at support@studio.example", true);
            }
            return;
        }

        changeDepth++;
        try
        {
            change();
        }
        finally
        {
            changeDepth--;
        }

        if (updateHash && changeDepth == 0)
        {
            profileHash = HashProfile();
        }
    }

    private string HashProfile()
    {
        return GeneralUtils.SHA1Hash(EncodeProfile());
    }

    private string EncodeProfile()
    {
        return ProfileSerializer.Encode(JSON.JsonEncode(ProfileSerializer.ConvertToHashTable(ProfileData, "profile")));
    }

    public PlayerProfile CloneFromProfileData()
    {
        return ProfileSerializer.Clone(ProfileData);
    }

    public void CloneToProfileData(PlayerProfile profile)
    {
        ProfileData = ProfileSerializer.Clone(profile);
    }

    /// <summary>
    /// Applies a profile read from the server. A new player (no profile) keeps the default profile.
    /// </summary>
    public void ApplyToProfileData(Hashtable profileHash)
    {
        PlayerProfile profile = LoadDefaultProfile();
        if (profileHash != null)
        {
            ProfileSerializer.ApplyToObject(profile, profileHash);
        }

        ProfileData = profile;
        RefreshUIDs();
    }

    public void HandleProfileLoaded()
    {
        ProfileLoaded = true;
        enableSave = true;
        ProfileData.SessionCount++;
        UpdateCapacity();
    }

    public PlayerProfile LoadDefaultProfile()
    {
        PlayerProfile profile = new PlayerProfile();
        TextAsset asset = Resources.Load<TextAsset>(DefaultProfilePath);
        if (asset != null)
        {
            ProfileSerializer.ApplyToObject(profile, JSON.JsonDecode(asset.text) as Hashtable);
        }

        return profile;
    }

    /// <summary>
    /// Loads the copy of the profile cached on this device by the last save.
    /// </summary>
    public void LoadCachedProfile()
    {
        string cached = PlayerPrefs.GetString(CachedProfileKey, string.Empty);
        if (!string.IsNullOrEmpty(cached))
        {
            ApplyToProfileData(JSON.JsonDecode(ProfileSerializer.Decode(cached)) as Hashtable);
        }
    }

    /// <summary>
    /// Loads the profile kept on this machine (the editor's path, without the server).
    /// </summary>
    public void LoadLocal()
    {
        string local = PlayerPrefs.GetString(LocalProfileKey, string.Empty);
        ApplyToProfileData(string.IsNullOrEmpty(local) ? null : JSON.JsonDecode(ProfileSerializer.Decode(local)) as Hashtable);

        if (OnLoadComplete != null)
        {
            OnLoadComplete();
        }
    }

    public void Save()
    {
        if (!enableSave || !ProfileLoaded)
        {
            return;
        }

        PerformHashCheck(ForceSave, false);
    }

    public void ForceSave()
    {
        string encoded = EncodeProfile();

        PlayerPrefs.SetString(CachedProfileKey, encoded);
        if (Application.isEditor && !BanditsSingleton<DebugProfile>.Instance.UseServer)
        {
            PlayerPrefs.SetString(LocalProfileKey, encoded);
        }
        PlayerPrefs.Save();

        if (LGServerCommunication.Instance.LoggedIn)
        {
            LGServerCommunication.Instance.SaveProfile(encoded, null);
        }
    }
    #endregion

    #region Resources
    public int FindResourceQuantity(int resourceID)
    {
        ResourceProfile profile = FindResourceProfile(resourceID);

        return (profile != null) ? profile.Quantity : 0;
    }

    public int FindResourceTime(int resourceID)
    {
        ResourceProfile profile = FindResourceProfile(resourceID);

        return (profile != null) ? profile.Time : 0;
    }

    /// <summary>
    /// Adds (or with a negative amount, takes) a resource. What doesn't fit the storage goes to the inbox when
    /// the overflow says so, and is otherwise lost. Gives the amount that was added to the resource.
    /// </summary>
    public int AddResource(int resourceID, int amount, TransactionRecord transactionRecord, string sourceOfTransaction, OverflowType overflow = OverflowType.None)
    {
        ResourceDataManager.ResourceData data = BanditsSingleton<ResourceDataManager>.Instance.FindResource(resourceID);
        ResourceProfile profile = FindOrAddResourceProfile(resourceID);
        int current = profile.Quantity;
        int target = current + amount;

        if (amount > 0 && data != null && data.HasCapacity && target > data.Capacity)
        {
            int excess = target - Mathf.Max(current, data.Capacity);
            target = Mathf.Max(current, data.Capacity);

            if (overflow == OverflowType.Inbox && excess > 0)
            {
                AddInboxResource(data, excess, sourceOfTransaction);
            }
        }

        target = Mathf.Max(0, target);
        int added = target - current;
        profile.Quantity = target;

        if (data != null && data.IsSelfGenerator && current >= data.Capacity && target < data.Capacity)
        {
            profile.Time = BanditsSingleton<GameManager>.Instance.CurrentTime;
        }

        Record(resourceID, added, transactionRecord);
        InvokeResourceChange(resourceID);

        return added;
    }

    public void SetResource(int resourceID, int amount, TransactionRecord transactionRecord, string sourceOfTransaction)
    {
        AddResource(resourceID, amount - FindResourceQuantity(resourceID), transactionRecord, sourceOfTransaction, OverflowType.None);
    }

    public void InvokeResourceChange(int resourceID)
    {
        if (ResourceChange != null)
        {
            ResourceChange(resourceID, FindResourceQuantity(resourceID));
        }
    }

    /// <summary>
    /// Recomputes the game modifiers from the buildings' ranks, which sets every storage and the hero capacity.
    /// </summary>
    public void UpdateCapacity()
    {
        BanditsSingleton<GameModifierDataManager>.Instance.Refresh(BuildingRank);
    }

    /// <summary>
    /// Brings the self-generating resources (water, tokens ...) up to date with the clock.
    /// </summary>
    public void RegenerateResources()
    {
        int now = BanditsSingleton<GameManager>.Instance.CurrentTime;

        foreach (ResourceDataManager.ResourceData data in BanditsSingleton<ResourceDataManager>.Instance.GameResources)
        {
            if (!data.IsSelfGenerator || data.Generation <= 0)
            {
                continue;
            }

            ResourceProfile profile = FindOrAddResourceProfile(data.ID);
            if (profile.Quantity >= data.Capacity)
            {
                profile.Time = now;
                continue;
            }

            int ticks = (now - profile.Time) / data.Generation;
            if (ticks > 0)
            {
                profile.Quantity = Mathf.Min(data.Capacity, profile.Quantity + ticks);
                profile.Time = (profile.Quantity >= data.Capacity) ? now : profile.Time + ticks * data.Generation;
                InvokeResourceChange(data.ID);
            }
        }
    }
    #endregion

    #region Items
    public int FindItemQuantity(int itemID)
    {
        ItemProfile profile = ProfileData.Items.FirstOrDefault(x => x.ItemID == itemID);

        return (profile != null) ? profile.Quantity : 0;
    }

    public int AddItem(int itemID, int amount, TransactionRecord transactionRecord, string sourceOfTransaction, OverflowType overflow = OverflowType.None, bool notify = false)
    {
        ItemDataManager.ItemData data = BanditsSingleton<ItemDataManager>.Instance.FindItem(itemID);
        ItemProfile profile = ProfileData.Items.FirstOrDefault(x => x.ItemID == itemID);
        if (profile == null)
        {
            profile = new ItemProfile(itemID, 0);
            ProfileData.AddItem(profile);
        }

        int current = profile.Quantity;
        int target = current + amount;
        if (amount > 0 && data != null && data.HasCapacity && target > data.Capacity)
        {
            int excess = target - Mathf.Max(current, data.Capacity);
            target = Mathf.Max(current, data.Capacity);

            if (overflow == OverflowType.Inbox && excess > 0)
            {
                RewardDataManager.RewardData reward = BanditsSingleton<RewardDataManager>.Instance.ParsedRewards.Find(x => x.RewardType == RewardDataManager.RewardType.Item && x.ItemData == data);
                if (reward != null)
                {
                    AddInbox(reward, excess, sourceOfTransaction);
                }
            }
        }

        target = Mathf.Max(0, target);
        profile.Quantity = target;
        Record(itemID, target - current, transactionRecord);

        if (ItemChange != null)
        {
            ItemChange(itemID, target);
        }

        return target - current;
    }
    #endregion

    #region Inbox
    public InboxProfile AddInbox(RewardDataManager.RewardData rewardData, string sourceOfTransaction)
    {
        return AddInbox(rewardData, rewardData.RawQuantity, sourceOfTransaction);
    }

    public InboxProfile AddInbox(RewardDataManager.RewardData rewardData, int quantity, string sourceOfTransaction)
    {
        InboxProfile inbox = new InboxProfile(rewardData.ID, rewardData.SubType, quantity, BanditsSingleton<GameManager>.Instance.CurrentTime);
        ProfileData.AddInbox(inbox);

        if (OnInboxUpdate != null)
        {
            OnInboxUpdate();
        }

        return inbox;
    }

    public bool HasNewItemInbox()
    {
        return ProfileData.Inboxes.Any(x => !x.Viewed);
    }

    private void AddInboxResource(ResourceDataManager.ResourceData data, int amount, string sourceOfTransaction)
    {
        RewardDataManager.RewardData reward = BanditsSingleton<RewardDataManager>.Instance.ParsedRewards.Find(x => x.RewardType == RewardDataManager.RewardType.Resource && x.ResourceData == data);
        if (reward != null)
        {
            AddInbox(reward, amount, sourceOfTransaction);
        }
        else
        {
            DisableLogging.Logger.LogWarning("PlayerManager::AddInboxResource: No reward sends " + data.Name + " to the inbox.");
        }
    }
    #endregion

    #region Heroes
    public HeroProfile AddHero(string heroClass, CharacterDataManager.Tier heroTier, TransactionRecord transactionRecord, string sourceOfTransaction)
    {
        HeroProfile hero = AddHeroRaw(heroClass, heroTier);
        BanditsSingleton<SocialDataManager>.Instance.CheckLevelHero(hero.HeroLevel);

        return hero;
    }

    public HeroProfile AddHero(string heroClass, CharacterDataManager.Tier heroTier, int quantity, TransactionRecord transactionRecord, string sourceOfTransaction)
    {
        HeroProfile hero = null;
        for (int i = 0; i < Mathf.Max(1, quantity); i++)
        {
            hero = AddHero(heroClass, heroTier, transactionRecord, sourceOfTransaction);
        }

        return hero;
    }

    public HeroProfile AddHeroRaw(string heroClass, CharacterDataManager.Tier heroTier)
    {
        HeroProfile hero = new HeroProfile();
        hero.UID = NextUID();
        hero.HeroClass = heroClass;
        hero.HeroTier = heroTier;
        hero.HeroLevel = 1;

        CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(heroClass);
        if (classData != null)
        {
            hero.HeroRarity = classData.Rarity;
        }

        ProfileData.AddHero(hero);

        return hero;
    }

    public bool RemoveHero(HeroProfile profile, TransactionRecord transactionRecord, string sourceOfTransaction)
    {
        RemoveAttacker(profile);
        RemoveFromSaloon(profile);
        bool removed = ProfileData.RemoveHero(profile);

        if (removed && OnHeroRemove != null)
        {
            OnHeroRemove(profile);
        }

        return removed;
    }

    public HeroProfile FindHero(ulong heroID)
    {
        return ProfileData.Roster.FirstOrDefault(x => x.UID == heroID) ?? ProfileData.Attackers.FirstOrDefault(x => x != null && x.UID == heroID);
    }
    #endregion

    #region Team
    /// <summary>
    /// Puts a hero in a team slot. The roster holds the heroes outside the team: the hero leaves it, and the
    /// hero that held the slot goes back to it.
    /// </summary>
    public void AssignAttacker(HeroProfile profile, int index)
    {
        EnsureTeamSlots();

        if (IsAttacker(profile))
        {
            int from = ProfileData.Attackers.IndexOf(profile);
            HeroProfile swapped = ProfileData.Attackers[index];
            ProfileData.SetAttacker(index, profile);
            ProfileData.SetAttacker(from, swapped);
        }
        else
        {
            HeroProfile previous = ProfileData.Attackers[index];
            if (BanditsUtils.ValidHeroProfile(previous))
            {
                ProfileData.AddHero(previous);
            }

            ProfileData.RemoveHero(profile);
            ProfileData.SetAttacker(index, profile);
        }

        InvokeTeamChange();
    }

    public void RemoveAttacker(HeroProfile profile)
    {
        int index = ProfileData.Attackers.IndexOf(profile);
        if (index < 0 || !BanditsUtils.ValidHeroProfile(profile))
        {
            return;
        }

        ProfileData.SetAttacker(index, new HeroProfile());
        ProfileData.AddHero(profile);
        InvokeTeamChange();
    }

    public bool IsAttacker(HeroProfile profile)
    {
        return profile != null && ProfileData.Attackers.Contains(profile);
    }

    /// <summary>
    /// The team's hero at the given count (the first is 1), skipping empty slots.
    /// </summary>
    public HeroProfile AttackerAtCount(int count)
    {
        List<HeroProfile> team = AttackTeam;

        return (count >= 1 && count <= team.Count) ? team[count - 1] : null;
    }

    public HeroProfile FindTeamLeaderProfile()
    {
        return AttackTeam.FirstOrDefault();
    }

    public void Equip(HeroProfile heroProfile, EquipmentProfile equipmentProfile)
    {
        EquipmentDataManager.EquipmentItemData item = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(equipmentProfile.EquID);

        switch (item.Template.Type)
        {
            case EquipmentDataManager.Type.Ring:
                heroProfile.Ring = equipmentProfile;
                break;
            case EquipmentDataManager.Type.Belt:
                heroProfile.Belt = equipmentProfile;
                break;
            default:
                heroProfile.Charm = equipmentProfile;
                break;
        }

        ProfileData.RemoveEquipment(equipmentProfile);
        InvokeTeamChange();
    }

    public void InvokeTeamChange()
    {
        if (OnTeamChange != null)
        {
            OnTeamChange();
        }
    }

    private void EnsureTeamSlots()
    {
        for (int i = 0; i < TeamSize; i++)
        {
            if (i >= ProfileData.Attackers.Count)
            {
                throw new InvalidOperationException("PlayerManager: the profile's attack team has " + ProfileData.Attackers.Count + " slots.");
            }
        }
    }
    #endregion

    #region Saloon
    public void AddToSaloon(HeroProfile profile)
    {
        if (!IsInSaloon(profile))
        {
            ProfileData.TownProfile.Saloon.Add(profile.UID);
        }
    }

    public void RemoveFromSaloon(HeroProfile profile)
    {
        if (profile != null && IsInSaloon(profile))
        {
            ProfileData.TownProfile.Saloon.Remove(profile.UID);
        }
    }

    public bool IsInSaloon(HeroProfile profile)
    {
        return profile != null && ProfileData.TownProfile.Saloon.SaloonHeroes.Contains(profile.UID);
    }
    #endregion

    #region Equipment and Mounts
    public EquipmentProfile AddEquipment(int equipmentID, TransactionRecord transactionRecord, string sourceOfTransaction)
    {
        EquipmentProfile equipment = new EquipmentProfile(equipmentID, NextUID());
        ProfileData.AddEquipment(equipment);

        return equipment;
    }

    public EquipmentProfile AddEquipment(int equipmentID, int quantity, TransactionRecord transactionRecord, string sourceOfTransaction)
    {
        EquipmentProfile equipment = null;
        for (int i = 0; i < Mathf.Max(1, quantity); i++)
        {
            equipment = AddEquipment(equipmentID, transactionRecord, sourceOfTransaction);
        }

        return equipment;
    }

    public void AddEquipment(EquipmentProfile equipmentProfile)
    {
        ProfileData.AddEquipment(equipmentProfile);
    }

    public bool RemoveEquipment(EquipmentProfile equipmentProfile)
    {
        return ProfileData.RemoveEquipment(equipmentProfile);
    }

    public MountProfile AddMount(int mountID, TransactionRecord transactionRecord, string sourceOfTransaction)
    {
        MountProfile mount = ProfileData.Mounts.FirstOrDefault(x => x.MountID == mountID);
        if (mount == null)
        {
            mount = new MountProfile(mountID);
            ProfileData.AddMount(mount);
        }

        return mount;
    }
    #endregion

    #region Town
    public void AddTownExperience(int experience)
    {
        int level = TownLevel;
        PerformHashCheck(delegate() {
            ProfileData.TownProfile.ChangeXP(experience);
        }, true);
        InvokeXPChange();

        if (TownLevel != level)
        {
            InvokeLevelChange();
        }
    }

    public void InvokeXPChange()
    {
        if (XPChange != null)
        {
            XPChange(TownXP);
        }
    }

    public void InvokeLevelChange()
    {
        if (LevelChange != null)
        {
            LevelChange(TownLevel);
        }
    }

    public void SetObstacleUnlock(ObstacleDataManager.ObstacleData obstacleData, bool unlocked)
    {
        ObstacleProfile profile = ProfileData.TownProfile.Obstacles.Find(x => x.ObstacleID == obstacleData.ID);
        if (profile == null)
        {
            profile = new ObstacleProfile(obstacleData.ID);
            PerformHashCheck(delegate() { ProfileData.TownProfile.Obstacles.Add(profile); }, true);
        }

        profile.IsUnlocked = unlocked;
    }

    public bool IsObstacleUnlock(ObstacleDataManager.ObstacleData obstacleData)
    {
        ObstacleProfile profile = ProfileData.TownProfile.Obstacles.Find(x => x.ObstacleID == obstacleData.ID);

        return profile != null && profile.IsUnlocked;
    }

    /// <summary>
    /// The rank of a building, by its type, from the town profile.
    /// </summary>
    public int BuildingRank(string buildingType)
    {
        System.Reflection.FieldInfo field = typeof(TownProfile).GetField(buildingType == "SheriffOffice" ? "SheriffsOffice" : buildingType);
        BuildingProfile profile = (field != null) ? field.GetValue(ProfileData.TownProfile) as BuildingProfile : null;

        return (profile != null) ? profile.BuildingRank : 0;
    }
    #endregion

    #region Regions and Zones
    public bool IsRegionInProgress()
    {
        return ProfileData.RegionProgress.RegionID > 0;
    }

    public void ResetRegionProgress()
    {
        ProfileData.RegionProgress.Reset();
    }

    /// <summary>
    /// Moves the region's story on to the story set as its next one.
    /// </summary>
    public void AdvanceRegionProgress()
    {
        ProfileData.RegionProgress.RegionCurrentStory = nextStory;
    }

    private string nextStory = string.Empty;
    private string nextStoryEncounter = string.Empty;

    public void SetRegionProgressNextStory(string story)
    {
        SetRegionProgressNextStory(story, string.Empty);
    }

    public void SetRegionProgressNextStory(string story, string encounterName)
    {
        nextStory = story;
        nextStoryEncounter = encounterName;

        if (!string.IsNullOrEmpty(encounterName))
        {
            RegionProgress.EncounterState state = FindEncounterState(encounterName);
            if (state != null)
            {
                state.EncounterActive = false;
            }
        }
    }

    public RegionProgress.EncounterState FindEncounterState(string encounterName)
    {
        return ProfileData.RegionProgress.RegionEncounterStates.FirstOrDefault(x => x.EncounterName == encounterName);
    }

    public void AddEncounterState(RegionProgress.EncounterState state)
    {
        ProfileData.RegionProgress.AddEncounterState(state);
    }

    public RegionProgress.EncounterState RandomEncounterStateForType(ZoneEncounter.EncounterType type)
    {
        List<RegionProgress.EncounterState> states = ProfileData.RegionProgress.RegionEncounterStates.Where(x => x.EncounterType == type).ToList();

        return (states.Count > 0) ? states[UnityEngine.Random.Range(0, states.Count)] : null;
    }

    public RegionProgress.HealthState FindHealthState(HeroProfile heroProfile)
    {
        RegionProgress.HealthState state = ProfileData.RegionProgress.FindHealthState(heroProfile.UID);
        if (state == null)
        {
            CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);
            ProfileData.RegionProgress.SetHealthState(heroProfile.UID, (heroData != null) ? (int)heroData.Health(heroProfile) : 0);
            state = ProfileData.RegionProgress.FindHealthState(heroProfile.UID);
        }

        return state;
    }

    /// <summary>
    /// Sets the health kept through the region for the hero in the given team slot.
    /// </summary>
    public void SetHealthState(int teamIndex, int health)
    {
        HeroProfile hero = ProfileData.Attackers[teamIndex];
        if (BanditsUtils.ValidHeroProfile(hero))
        {
            ProfileData.RegionProgress.SetHealthState(hero.UID, health);
        }
    }

    public int FindCollectedTreasureAmount(ZoneDataManager.Treasure treasureType)
    {
        return ProfileData.RegionProgress.RegionCollectedTreasures.Count(x => x.Type == treasureType);
    }

    public ZoneProfile FindZoneProfile(int zoneID)
    {
        ZoneProfile zone = ProfileData.Zones.FirstOrDefault(x => x.ZoneID == zoneID);
        if (zone == null)
        {
            zone = new ZoneProfile(zoneID);
            foreach (ZoneDataManager.Mastery mastery in Masteries)
            {
                zone.AddMastery(new MasteryProfile());
            }
            ProfileData.AddZone(zone);
        }

        return zone;
    }

    public RegionProfile FindRegionProfile(int zoneID, int regionID, ZoneDataManager.Mastery mastery)
    {
        MasteryProfile masteryProfile = FindZoneProfile(zoneID).ZoneMasteries[(int)mastery];
        RegionProfile region = masteryProfile.ZoneRegions.FirstOrDefault(x => x.RegionID == regionID);
        if (region == null)
        {
            region = new RegionProfile();
            region.RegionID = regionID;
            masteryProfile.AddRegion(region);
        }

        return region;
    }

    public bool IsRegionComplete(ZoneDataManager.RegionData region, ZoneDataManager.Mastery mastery)
    {
        return region != null && FindRegionProfile(region.Zone.ID, region.ID, mastery).RegionCompleted;
    }

    public void CompleteRegion(ZoneDataManager.RegionData region, ZoneDataManager.Mastery mastery)
    {
        FindRegionProfile(region.Zone.ID, region.ID, mastery).RegionCompleted = true;
    }

    /// <summary>
    /// A region is open at a mastery the zone has reached when it is the zone's first, or the one before it is complete.
    /// </summary>
    public bool IsRegionUnlocked(ZoneDataManager.RegionData region, ZoneDataManager.Mastery mastery)
    {
        if (region == null || !IsZoneUnlocked(region.Zone, mastery) || mastery > FindZoneProfile(region.Zone.ID).ZoneMastery)
        {
            return false;
        }

        ZoneDataManager.RegionData previous = region.Zone.FindRegion(region.Region - 1);

        return region.Region <= 1 || previous == null || IsRegionComplete(previous, mastery);
    }

    /// <summary>
    /// A zone is open when every zone it requires is complete at Bronze.
    /// </summary>
    public bool IsZoneUnlocked(ZoneDataManager.ZoneData zone, ZoneDataManager.Mastery mastery)
    {
        if (zone == null)
        {
            return false;
        }

        foreach (int requiredZone in zone.RequiredZones)
        {
            if (!IsZoneComplete(BanditsSingleton<ZoneDataManager>.Instance.FindZone(requiredZone), ZoneDataManager.Mastery.Bronze))
            {
                return false;
            }
        }

        return true;
    }

    public bool IsZoneComplete(ZoneDataManager.ZoneData zone, ZoneDataManager.Mastery mastery)
    {
        return zone != null && zone.ZoneRegions.Count > 0 && zone.ZoneRegions.All(x => IsRegionComplete(x, mastery));
    }

    /// <summary>
    /// When the region finished the zone at its mastery, the next mastery opens.
    /// </summary>
    public void CheckForMasteryUnlock(int zoneID, int regionID, ZoneDataManager.Mastery mastery)
    {
        ZoneDataManager.ZoneData zone = BanditsSingleton<ZoneDataManager>.Instance.FindZone(zoneID);
        ZoneProfile zoneProfile = FindZoneProfile(zoneID);

        if (IsZoneComplete(zone, mastery) && mastery < ZoneDataManager.Mastery.Champion && zoneProfile.ZoneMastery <= mastery)
        {
            zoneProfile.ZoneMastery = mastery + 1;
            AddNotificationIcon("Campaign");
        }
    }

    public ZoneDataManager.Mastery FindZoneCachedMastery(int zoneID)
    {
        return FindZoneProfile(zoneID).CachedMastery;
    }

    public void SetZoneCachedMastery(int zoneID, ZoneDataManager.Mastery mastery)
    {
        FindZoneProfile(zoneID).CachedMastery = mastery;

        if (OnCacheMasteryChange != null)
        {
            OnCacheMasteryChange(zoneID);
        }
    }

    public ReadOnlyCollection<MasteryRewardProfile> FindMasteryRewards(int zoneID, ZoneDataManager.Mastery mastery)
    {
        return FindZoneProfile(zoneID).ZoneMasteries[(int)mastery].MasteryRewards;
    }

    public void AddMasteryReward(int zoneID, ZoneDataManager.Mastery mastery, int rewardID)
    {
        PerformHashCheck(delegate() { FindZoneProfile(zoneID).ZoneMasteries[(int)mastery].AddMasteryReward(rewardID); }, true);
    }

    public int CalculateMasteryRewardsCollected(int zoneID, ZoneDataManager.Mastery mastery)
    {
        return FindMasteryRewards(zoneID, mastery).Sum(x => x.AmountCollected);
    }

    public int CalculateMasteryRewardsLeft(int zoneID, ZoneDataManager.Mastery mastery)
    {
        ZoneDataManager.ZoneData zone = BanditsSingleton<ZoneDataManager>.Instance.FindZone(zoneID);
        if (zone == null)
        {
            return 0;
        }

        int left = 0;
        foreach (ZoneDataManager.MasteryData data in zone.FindMasteries(mastery))
        {
            MasteryRewardProfile collected = FindMasteryRewards(zoneID, mastery).FirstOrDefault(x => x.RewardID == data.ID);
            left += Mathf.Max(0, data.Amount - ((collected != null) ? collected.AmountCollected : 0));
        }

        return left;
    }

    private static readonly ZoneDataManager.Mastery[] Masteries =
    {
        ZoneDataManager.Mastery.Bronze, ZoneDataManager.Mastery.Silver, ZoneDataManager.Mastery.Gold, ZoneDataManager.Mastery.Champion
    };
    #endregion

    #region Quests
    public QuestProfile FindQuestProfile(int questID)
    {
        QuestProfile quest = ProfileData.QuestLogs.FirstOrDefault(x => x.QuestID == questID);
        if (quest == null)
        {
            quest = new QuestProfile(questID);
            ProfileData.AddQuest(quest);
        }

        return quest;
    }

    public void ActivateQuest(int questID)
    {
        QuestProfile quest = FindQuestProfile(questID);
        quest.Active = true;
        quest.IsNew = true;
        InvokeQuestLogUpdate(quest);
    }

    public void TrackQuest(int questID)
    {
        FindQuestProfile(questID).Tracked = true;
    }

    public bool IsQuestActive(int questID)
    {
        QuestProfile quest = ProfileData.QuestLogs.FirstOrDefault(x => x.QuestID == questID);

        return quest != null && quest.Active;
    }

    public bool IsQuestTracked(int questID)
    {
        QuestProfile quest = ProfileData.QuestLogs.FirstOrDefault(x => x.QuestID == questID);

        return quest != null && quest.Tracked;
    }

    public bool IsQuestClaimed(int questID)
    {
        QuestProfile quest = ProfileData.QuestLogs.FirstOrDefault(x => x.QuestID == questID);

        return quest != null && quest.Claimed;
    }

    public void ClaimQuest(int questID)
    {
        QuestProfile quest = FindQuestProfile(questID);
        quest.Claimed = true;
        quest.Active = false;
        InvokeQuestLogUpdate(quest);
    }

    public void SetQuestProgress(int questID, int progress)
    {
        QuestProfile quest = FindQuestProfile(questID);
        if (quest.Progress != progress)
        {
            quest.Progress = progress;
            InvokeQuestLogUpdate(quest);
        }
    }

    public void AddQuestProgress(int questID, int amount)
    {
        QuestDataManager.QuestData data = BanditsSingleton<QuestDataManager>.Instance.FindQuest(questID);
        QuestProfile quest = FindQuestProfile(questID);

        if (quest.Active && !quest.Claimed)
        {
            SetQuestProgress(questID, Mathf.Min(quest.Progress + amount, (data != null) ? data.Completion : int.MaxValue));
        }
    }

    public void AddQuestProgress(string questType, int amount)
    {
        AddQuestProgress(questType, new List<string>(), amount);
    }

    public void AddQuestProgress(string questType, string questParam, int amount)
    {
        AddQuestProgress(questType, new List<string>() { questParam }, amount);
    }

    /// <summary>
    /// Adds progress to each active quest of the type whose parameters are the ones given.
    /// </summary>
    public void AddQuestProgress(string questType, List<string> questParams, int amount)
    {
        AddQuestProgress(questType, questParams, amount, false);
    }

    /// <summary>
    /// As AddQuestProgress, and also to the quests of the type that take any parameter.
    /// </summary>
    public void AddQuestProgressAny(string questType, string questParam, int amount)
    {
        AddQuestProgress(questType, new List<string>() { questParam }, amount, true);
    }

    public bool HasCompletedQuest()
    {
        foreach (QuestProfile quest in ProfileData.QuestLogs)
        {
            QuestDataManager.QuestData data = BanditsSingleton<QuestDataManager>.Instance.FindQuest(quest.QuestID);
            if (quest.Active && !quest.Claimed && data != null && quest.Progress >= data.Completion)
            {
                return true;
            }
        }

        return false;
    }

    public bool HasNewQuest()
    {
        return ProfileData.QuestLogs.Any(x => x.Active && x.IsNew);
    }

    private void AddQuestProgress(string questType, List<string> questParams, int amount, bool matchAny)
    {
        if (!BanditsSingleton<QuestDataManager>.Initialized || BanditsSingleton<QuestDataManager>.Instance.GameQuests == null)
        {
            return;
        }

        foreach (QuestDataManager.QuestData data in BanditsSingleton<QuestDataManager>.Instance.GameQuests)
        {
            if (data.QuestType != questType || !IsQuestActive(data.ID) || IsQuestClaimed(data.ID))
            {
                continue;
            }

            bool matches = true;
            for (int i = 0; i < data.QuestParam.Count && matches; i++)
            {
                bool same = i < questParams.Count && data.QuestParam[i] == questParams[i];
                matches = same || (matchAny && data.QuestParam[i] == "Any");
            }

            if (matches)
            {
                AddQuestProgress(data.ID, amount);
            }
        }
    }

    private void InvokeQuestLogUpdate(QuestProfile quest)
    {
        if (OnQuestLogUpdate != null)
        {
            OnQuestLogUpdate(quest);
        }
    }
    #endregion

    #region Flags and Notification Icons
    public void SetFlag(string flagName, bool value)
    {
        FlagProfile flag = ProfileData.Flags.FirstOrDefault(x => x.FlagName == flagName);
        if (flag == null)
        {
            ProfileData.AddFlag(new FlagProfile(flagName, value));
        }
        else
        {
            flag.Value = value;
        }
    }

    public bool FindFlag(string flagName)
    {
        FlagProfile flag = ProfileData.Flags.FirstOrDefault(x => x.FlagName == flagName);

        return flag != null && flag.Value;
    }

    public void AddNotificationIcon(string iconName)
    {
        if (!HasNotificationIcon(iconName))
        {
            ProfileData.AddNotificationIcon(new NotificationIconProfile(iconName));
            InvokeNotificationIconChange();
        }
    }

    public void RemoveNotificationIcon(string iconName)
    {
        NotificationIconProfile icon = ProfileData.NotificationIcons.FirstOrDefault(x => x.IconName == iconName);
        if (icon != null)
        {
            ProfileData.RemoveNotificationIcon(icon);
            InvokeNotificationIconChange();
        }
    }

    public bool HasNotificationIcon(string iconName)
    {
        return ProfileData.NotificationIcons.Any(x => x.IconName == iconName);
    }

    private void InvokeNotificationIconChange()
    {
        if (OnNotificationIconChange != null)
        {
            OnNotificationIconChange();
        }
    }
    #endregion

    #region Bonuses and Theater
    public bool IsBonusActive(int bonusID)
    {
        BonusDataManager.BonusData data = BanditsSingleton<BonusDataManager>.Instance.FindBonus(bonusID);

        return BanditsSingleton<GameManager>.Instance.CurrentTime < FindBonusTime(bonusID) + ((data != null) ? data.Duration : 0);
    }

    /// <summary>
    /// The time the bonus started.
    /// </summary>
    public int FindBonusTime(int bonusID)
    {
        BonusProfile bonus = ProfileData.BonusProfiles.FirstOrDefault(x => x.BonusID == bonusID);

        return (bonus != null) ? bonus.Time : 0;
    }

    /// <summary>
    /// Starts the bonus at the given time; it lasts its duration.
    /// </summary>
    public void SetBonusTime(int bonusID, int startTime)
    {
        BonusProfile bonus = ProfileData.BonusProfiles.FirstOrDefault(x => x.BonusID == bonusID);
        if (bonus == null)
        {
            ProfileData.AddBonusProfile(new BonusProfile(bonusID, startTime));
        }
        else
        {
            bonus.Time = startTime;
        }

        if (OnBonusChange != null)
        {
            OnBonusChange();
        }
    }

    /// <summary>
    /// Starts a new day of theater bonuses once the reset time has passed.
    /// </summary>
    public void CheckTheaterReset()
    {
        int now = BanditsSingleton<GameManager>.Instance.CurrentTime;
        if (now >= ProfileData.TownProfile.TheaterResetTime)
        {
            ProfileData.TownProfile.TheaterBonusesRemaining = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TheaterBonusPerDay"));
            ProfileData.TownProfile.TheaterResetTime = GeneralUtils.NextMidnight(now);
            InvokeTheaterBonusChange();
        }
    }

    public void UseTheaterBonus()
    {
        ProfileData.TownProfile.TheaterBonusesRemaining = Mathf.Max(0, TheaterBonusesRemaining - 1);
        ProfileData.TownProfile.TheaterBonusesToGoal++;
        InvokeTheaterBonusChange();
    }

    public void ResetTheaterBonusesToGoal()
    {
        ProfileData.TownProfile.TheaterBonusesToGoal = 0;
        InvokeTheaterBonusChange();
    }

    private void InvokeTheaterBonusChange()
    {
        if (OnTheaterBonusChange != null)
        {
            OnTheaterBonusChange();
        }
    }
    #endregion

    #region Purchases
    public bool IsOneTimeProductPurchased(int productID)
    {
        return ProfileData.ConsumeProducts.Any(x => x.ProductID == productID);
    }

    public void PurchaseOneTimeProduct(int productID)
    {
        if (IsOneTimeProductPurchased(productID))
        {
            return;
        }

        OneTimeProductProfile product = new OneTimeProductProfile(productID);
        ProfileData.AddConsumeProduct(product);

        if (OnOneTimeProductPurchase != null)
        {
            OnOneTimeProductPurchase(product);
        }
    }
    #endregion

    #region Tutorials
    public void CompleteTutorial()
    {
        ProfileData.TutorialCompletedEx = true;
    }

    public void ActivateContextualTutorial(string tutorialName, bool active)
    {
        FindContextualTutorial(tutorialName).Active = active;
    }

    public void CompleteContextualTutorial(string tutorialName)
    {
        ContextualTutorialProfile tutorial = FindContextualTutorial(tutorialName);
        tutorial.Active = false;
        tutorial.Completed = true;
    }

    public bool IsContextualTutorialCompleted(string tutorialName)
    {
        ContextualTutorialProfile tutorial = ProfileData.CtxTutorials.FirstOrDefault(x => x.TutorialName == tutorialName);

        return tutorial != null && tutorial.Completed;
    }

    private ContextualTutorialProfile FindContextualTutorial(string tutorialName)
    {
        ContextualTutorialProfile tutorial = ProfileData.CtxTutorials.FirstOrDefault(x => x.TutorialName == tutorialName);
        if (tutorial == null)
        {
            tutorial = new ContextualTutorialProfile(tutorialName);
            ProfileData.AddCtxTutorial(tutorial);
        }

        return tutorial;
    }
    #endregion

    #region Private Methods
    private ResourceProfile FindResourceProfile(int resourceID)
    {
        return ProfileData.Resources.FirstOrDefault(x => x.ResourceID == resourceID);
    }

    private ResourceProfile FindOrAddResourceProfile(int resourceID)
    {
        ResourceProfile profile = FindResourceProfile(resourceID);
        if (profile == null)
        {
            profile = new ResourceProfile(resourceID, 0);
            profile.Time = BanditsSingleton<GameManager>.Instance.CurrentTime;
            ProfileData.AddResource(profile);
        }

        return profile;
    }

    private void Record(int id, int amount, TransactionRecord transactionRecord)
    {
        if (transactionRecord == null || amount == 0)
        {
            return;
        }

        transactionRecord.AddChange(id, amount);

        PlayerProfile.ResourceRecord record = ProfileData.RscRecords.FirstOrDefault(x => x.ResourceID == id);
        if (record == null)
        {
            record = new PlayerProfile.ResourceRecord(id);
            ProfileData.AddResourceRecord(record);
        }

        if (amount < 0)
        {
            record.ResourceSpent -= amount;
        }
        else if (transactionRecord.Acquire == TransactionRecord.AcquireType.Bought)
        {
            record.ResourceBought += amount;
        }
        else
        {
            record.ResourceEarned += amount;
        }

        if (transactionRecord.SendOnChange)
        {
            transactionRecord.Send(true);
        }
    }

    private ulong NextUID()
    {
        ProfileData.TownProfile.RunningHeroCount = Math.Max(ProfileData.TownProfile.RunningHeroCount, nextUID) + 1;
        nextUID = ProfileData.TownProfile.RunningHeroCount;

        return nextUID;
    }

    private void RefreshUIDs()
    {
        nextUID = ProfileData.TownProfile.RunningHeroCount;
    }
    #endregion
}
