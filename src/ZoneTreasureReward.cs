using UnityEngine;

/// <summary>
/// A treasure that came out of a mound (or was stolen in a duel): a chest, a reward or a pile of resources.
/// A tap (HandleClick) tells OnClick; collecting plays its burst, and CollectComplete tells OnCollectComplete
/// once its particles have arrived.
/// </summary>
public class ZoneTreasureReward : BanditsBehaviour
{
    #region Public Delegates
    public delegate void ZoneTreasureRewardDelegate(ZoneTreasureReward zoneTreasureReward);
    #endregion

    #region Public Events
    public event ZoneTreasureRewardDelegate OnClick;
    public event ZoneTreasureRewardDelegate OnCollectComplete;
    #endregion

    #region Public Members
    public SkeletonAnimation Animation;
    public SkeletonAnimation Collect;
    #endregion

    #region Public Properties
    public bool Active { get; private set; }

    public ZoneDataManager.Treasure TreasureType { get; private set; }

    public RewardDataManager.RewardData RewardData { get; private set; }
    #endregion

    #region Public Methods
    public void SetTreasureData(ZoneDataManager.Treasure treasureType)
    {
        TreasureType = treasureType;
        RewardData = null;
        Active = true;
        SetSkin(treasureType == ZoneDataManager.Treasure.Rare ? "rare" : treasureType == ZoneDataManager.Treasure.Key ? "key" : "common");
    }

    public void SetRewardData(int rewardID)
    {
        TreasureType = ZoneDataManager.Treasure.None;
        RewardData = BanditsSingleton<RewardDataManager>.Instance.FindReward(rewardID);
        Active = true;
        SetSkin("reward");
    }

    /// <summary>
    /// A pile of a resource: the resource's reward, for the amount given.
    /// </summary>
    public void SetResourceData(int rewardID, int amount)
    {
        TreasureType = ZoneDataManager.Treasure.None;
        RewardData = new RewardDataManager.RewardData(BanditsSingleton<RewardDataManager>.Instance.FindReward(rewardID));
        RewardData.Quantity = amount;
        Active = true;
        SetSkin(RewardData.ResourceData.Name.ToLower());
    }

    public void StartCollect()
    {
        Active = false;

        if (Collect != null)
        {
            Collect.gameObject.SetActive(true);
            Collect.loop = false;
            Collect.AnimationName = "collect";
        }

        if (Animation != null)
        {
            Animation.gameObject.SetActive(false);
        }
    }

    public void CollectComplete()
    {
        if (OnCollectComplete != null)
        {
            OnCollectComplete(this);
        }
    }

    /// <summary>
    /// Does what a tap on the treasure does.
    /// </summary>
    public void HandleClick()
    {
        if (Active && OnClick != null)
        {
            OnClick(this);
        }
    }
    #endregion

    #region Private Methods
    private void SetSkin(string skin)
    {
        if (Animation != null && Animation.skeleton != null)
        {
            Animation.skeleton.SetSkin(skin);
            Animation.skeleton.SetSlotsToSetupPose();
        }
    }
    #endregion
}
