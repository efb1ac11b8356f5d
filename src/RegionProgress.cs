using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Container class for the region the player is playing: its mastery, story, encounters, collected treasure,
/// the team's health and the guest hero.
/// </summary>
[Serializable]
public class RegionProgress
{
    #region Nested Classes
    [Serializable]
    public class EncounterState
    {
        [Serializable]
        public class ResourceReward
        {
            [SerializeField]
            protected int ResourceID;
            [SerializeField]
            protected int ResourceAmount;

            public ResourceReward() {}

            public ResourceReward(int id, int amount)
            {
                ResourceID = id;
                ResourceAmount = amount;
            }

            public int ID
            {
                get { return ResourceID; }
            }

            public int Amount
            {
                get { return ResourceAmount; }
            }
        }

        [SerializeField]
        protected string Name = string.Empty;
        [SerializeField]
        protected bool Active;
        [SerializeField]
        protected ZoneEncounter.EncounterType Type;
        [SerializeField]
        protected List<ZoneDataManager.Treasure> Treasures = new List<ZoneDataManager.Treasure>();
        [SerializeField]
        protected List<int> Rewards = new List<int>();
        [SerializeField]
        protected List<ResourceReward> ResourceRewards = new List<ResourceReward>();

        public EncounterState() {}

        public string EncounterName
        {
            get { return Name; }
            set
            {
                BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                    delegate()
                    {
                        Name = value;
                    },
                true);
            }
        }

        public bool EncounterActive
        {
            get { return Active; }
            set
            {
                BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                    delegate()
                    {
                        Active = value;
                    },
                true);
            }
        }

        public ZoneEncounter.EncounterType EncounterType
        {
            get { return Type; }
            set
            {
                BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                    delegate()
                    {
                        Type = value;
                    },
                true);
            }
        }

        public ReadOnlyCollection<ZoneDataManager.Treasure> EncounterTreasures
        {
            get { return Treasures.AsReadOnly(); }
        }

        public ReadOnlyCollection<int> EncounterRewards
        {
            get { return Rewards.AsReadOnly(); }
        }

        public ReadOnlyCollection<ResourceReward> EncounterResourceRewards
        {
            get { return ResourceRewards.AsReadOnly(); }
        }

        public void AddEncounterTreasure(ZoneDataManager.Treasure treasure)
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Treasures.Add(treasure);
                },
            true);
        }

        public void AddEncounterReward(int rewardID)
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Rewards.Add(rewardID);
                },
            true);
        }

        public void AddEncounterResourceReward(ResourceReward reward)
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    ResourceRewards.Add(reward);
                },
            true);
        }

        public void ClearEncounterTreasure()
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Treasures.Clear();
                },
            true);
        }

        public void ClearEncounterReward()
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Rewards.Clear();
                },
            true);
        }

        public void ClearEncounterResourceReward()
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    ResourceRewards.Clear();
                },
            true);
        }

        /// <summary>
        /// Takes one of the encounter's treasures, rewards or resources away, at random.
        /// </summary>
        public void RemoveRandom()
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    int total = Treasures.Count + Rewards.Count + ResourceRewards.Count;
                    if (total == 0)
                    {
                        return;
                    }

                    int index = UnityEngine.Random.Range(0, total);
                    if (index < Treasures.Count)
                    {
                        Treasures.RemoveAt(index);
                    }
                    else if (index - Treasures.Count < Rewards.Count)
                    {
                        Rewards.RemoveAt(index - Treasures.Count);
                    }
                    else
                    {
                        ResourceRewards.RemoveAt(index - Treasures.Count - Rewards.Count);
                    }
                },
            true);
        }
    }

    [Serializable]
    public class CollectedTreasure
    {
        [SerializeField]
        protected ZoneDataManager.Treasure TreasureType;
        [SerializeField]
        protected int RewardID;

        public CollectedTreasure() {}

        public CollectedTreasure(ZoneDataManager.Treasure type)
        {
            TreasureType = type;
        }

        public CollectedTreasure(ZoneDataManager.Treasure type, int id)
        {
            TreasureType = type;
            RewardID = id;
        }

        public ZoneDataManager.Treasure Type
        {
            get { return TreasureType; }
        }

        public int ID
        {
            get { return RewardID; }
        }
    }

    [Serializable]
    public class HealthState
    {
        [SerializeField]
        protected ulong HeroUID;
        [SerializeField]
        protected int Health;

        public HealthState() {}

        public HealthState(ulong heroUID, int health)
        {
            HeroUID = heroUID;
            Health = health;
        }

        public ulong UID
        {
            get { return HeroUID; }
        }

        public int RegionHealth
        {
            get { return Health; }
            set { Health = value; }
        }
    }
    #endregion

    #region Serialized Members
    [SerializeField]
    protected int ID;
    [SerializeField]
    protected ZoneDataManager.Mastery Mastery;
    [SerializeField]
    protected int DuelCount;
    [SerializeField]
    protected string CurrentStory = string.Empty;
    [SerializeField]
    protected List<EncounterState> EncounterStates = new List<EncounterState>();
    [SerializeField]
    protected List<CollectedTreasure> CollectedTreasures = new List<CollectedTreasure>();
    [SerializeField]
    protected List<HealthState> HealthStates = new List<HealthState>();
    [SerializeField]
    protected HeroProfile Guest = new HeroProfile();
    #endregion

    public RegionProgress() {}

    #region Public Properties
    public int RegionID
    {
        get { return ID; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    ID = value;
                },
            true);
        }
    }

    public ZoneDataManager.Mastery RegionMastery
    {
        get { return Mastery; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Mastery = value;
                },
            true);
        }
    }

    public int RegionDuelCount
    {
        get { return DuelCount; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    DuelCount = value;
                },
            true);
        }
    }

    public string RegionCurrentStory
    {
        get { return CurrentStory; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    CurrentStory = value;
                },
            true);
        }
    }

    public ReadOnlyCollection<EncounterState> RegionEncounterStates
    {
        get { return EncounterStates.AsReadOnly(); }
    }

    public ReadOnlyCollection<CollectedTreasure> RegionCollectedTreasures
    {
        get { return CollectedTreasures.AsReadOnly(); }
    }

    public ReadOnlyCollection<HealthState> RegionHealthStates
    {
        get { return HealthStates.AsReadOnly(); }
    }

    public HeroProfile GuestProfile
    {
        get { return Guest; }
    }
    #endregion

    #region Public Methods
    public void AddEncounterState(EncounterState state)
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()
            {
                EncounterStates.Add(state);
            },
        true);
    }

    public void AddCollectedTreasure(CollectedTreasure treasure)
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()
            {
                CollectedTreasures.Add(treasure);
            },
        true);
    }

    public void ClearCollectedTreasure()
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()
            {
                CollectedTreasures.Clear();
            },
        true);
    }

    public HealthState FindHealthState(ulong heroUID)
    {
        return HealthStates.Find(x => x.UID == heroUID);
    }

    public void SetHealthState(ulong heroUID, int health)
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()
            {
                HealthState state = FindHealthState(heroUID);
                if (state == null)
                {
                    HealthStates.Add(new HealthState(heroUID, health));
                }
                else
                {
                    state.RegionHealth = health;
                }
            },
        true);
    }

    public void SetGuestProfile(string heroClass, CharacterDataManager.Tier heroTier, int heroLevel)
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()
            {
                Guest = new HeroProfile();
                Guest.HeroClass = heroClass;
                Guest.HeroTier = heroTier;
                Guest.HeroLevel = heroLevel;
            },
        true);
    }

    /// <summary>
    /// Starts the progress over: no region, no encounters, no treasure, no guest.
    /// </summary>
    public void Reset()
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()
            {
                ID = 0;
                Mastery = ZoneDataManager.Mastery.Bronze;
                DuelCount = 0;
                CurrentStory = string.Empty;
                EncounterStates.Clear();
                CollectedTreasures.Clear();
                HealthStates.Clear();
                Guest = new HeroProfile();
            },
        true);
    }
    #endregion
}
