using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Container class for event-related members of a player: the chapter played, its region and mastery, the
/// milestone rewards paid and the gacha draws taken.
/// </summary>
[Serializable]
public class EventProfile
{
    [SerializeField]
    protected int Chapter;
    [SerializeField]
    protected int Region;
    [SerializeField]
    protected ZoneDataManager.Mastery Mastery = ZoneDataManager.Mastery.Bronze;
    [SerializeField]
    protected List<int> Rewards = new List<int>();
    [SerializeField]
    protected List<EventGachaProfile> Gachas = new List<EventGachaProfile>();

    public EventProfile() {}

    public int ChapterID
    {
        get { return Chapter; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Chapter = value;
                },
            true);
        }
    }

    public int CurrentRegion
    {
        get { return Region; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Region = value;
                },
            true);
        }
    }

    public ZoneDataManager.Mastery CurrentMastery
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

    public ReadOnlyCollection<int> EventRewards
    {
        get { return Rewards.AsReadOnly(); }
    }

    public ReadOnlyCollection<EventGachaProfile> EventGachas
    {
        get { return Gachas.AsReadOnly(); }
    }

    public void AddEventReward(int rewardID)
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()
            {
                if (!Rewards.Contains(rewardID))
                {
                    Rewards.Add(rewardID);
                }
            },
        true);
    }

    public void AddEventGacha(int gachaID)
    {
        EventGachaProfile gacha = Gachas.Find(x => x.GachaID == gachaID);

        if (gacha == null)
        {
            gacha = new EventGachaProfile(gachaID);
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Gachas.Add(gacha);
                },
            true);
        }

        gacha.AmountCollected++;
    }

    public void ClearEventGachas()
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()
            {
                Gachas.Clear();
            },
        true);
    }

    /// <summary>
    /// Starts the profile over for a new chapter.
    /// </summary>
    public void Reset()
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()
            {
                Chapter = 0;
                Region = 0;
                Mastery = ZoneDataManager.Mastery.Bronze;
                Rewards.Clear();
                Gachas.Clear();
            },
        true);
    }
}
