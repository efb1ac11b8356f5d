/*
 * Records a player's mastery progress: a list of RegionProfile entries and a list of reward
 * counters keyed by reward id. Regions are appended through PerformHashCheck. AddMasteryReward
 * finds or creates the counter for an id and raises it through the counter's own setter.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

[Serializable]
public class MasteryProfile
{
    [SerializeField]
    protected List<RegionProfile> Regions = new List<RegionProfile>();
    
    [SerializeField]
    protected List<MasteryRewardProfile> masteryRewards = new List<MasteryRewardProfile>();

    public MasteryProfile() {}

    public ReadOnlyCollection<RegionProfile> ZoneRegions {
        get { return Regions.AsReadOnly(); }
    }

    public void AddRegion(RegionProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                Regions.Add(profile);
            }, 
        true);
    }

    public ReadOnlyCollection<MasteryRewardProfile> MasteryRewards {
        get { return masteryRewards.AsReadOnly(); }
    }

    /// <summary>
    /// For an id not seen before, a new entry is created at zero, so the first call leaves
    /// AmountCollected at 1.
    /// </summary>
    public void AddMasteryReward(int rewardID) {
        MasteryRewardProfile profile = FindMasteryRewardProfile(rewardID);
        profile.AmountCollected++;
    }

    /// <summary>
    /// Matches on RewardID and returns the first entry found; when none matches, it appends a new
    /// one, so each id gets at most one entry through this path.
    /// </summary>
    private MasteryRewardProfile FindMasteryRewardProfile(int rewardID) {
        MasteryRewardProfile reward = masteryRewards.Find(x => x.RewardID == rewardID);

        if(reward == null) {
            reward = new MasteryRewardProfile(rewardID);
            masteryRewards.Add(reward);
        }

        return reward;
    }
}
