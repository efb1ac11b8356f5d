using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The inbox menu: the rewards that didn't fit the player's storage, waiting to be collected.
/// </summary>
public class Inbox : BanditsSceneSingleton<Inbox>
{
    #region Public Members
    public InboxItem ItemTemplate;
    public float ItemSpacing = 60f;
    public List<InboxItem> inboxItems = new List<InboxItem>();
    #endregion

    #region Public Properties
    public bool IsOpen { get; private set; }
    #endregion

    #region Public Methods
    public void OpenMenu()
    {
        IsOpen = true;
        gameObject.SetActive(true);
        BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, BanditsSingleton<TownUIManager>.Instance.CloseCurrentMenu);

        foreach (InboxProfile profile in BanditsSingleton<PlayerManager>.Instance.ProfileData.Inboxes)
        {
            profile.Viewed = true;
        }

        Refresh();
    }

    public void CloseMenu()
    {
        IsOpen = false;
        gameObject.SetActive(false);
        BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
    }

    /// <summary>
    /// Collects a reward from the inbox into the profile: what fits the storage is added, the rest waits.
    /// </summary>
    public void Collect(InboxProfile profile)
    {
        RewardDataManager.RewardData reward = BanditsSingleton<RewardDataManager>.Instance.FindReward(profile.RewardID);
        PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord("Collect Inbox", "Inbox", PlayerManager.TransactionRecord.AcquireType.Earned, true);
        int left = 0;

        if (reward.RewardType == RewardDataManager.RewardType.Resource || reward.RewardType == RewardDataManager.RewardType.ResourcePercentage)
        {
            int added = BanditsSingleton<PlayerManager>.Instance.AddResource(reward.ResourceData.ID, profile.Quantity, record, "Inbox", OverflowType.None);
            left = profile.Quantity - added;
        }
        else if (reward.RewardType == RewardDataManager.RewardType.Item)
        {
            int added = BanditsSingleton<PlayerManager>.Instance.AddItem(reward.ItemData.ID, profile.Quantity, record, "Inbox", OverflowType.None);
            left = profile.Quantity - added;
        }
        else
        {
            RewardDataManager.RewardData delivered = new RewardDataManager.RewardData(reward, string.IsNullOrEmpty(profile.SubType) ? reward.SubType : profile.SubType);
            delivered.Quantity = profile.Quantity;
            delivered.DeliverReward(record, "Inbox");
        }

        if (left > 0)
        {
            profile.Quantity = left;
        }
        else
        {
            BanditsSingleton<PlayerManager>.Instance.ProfileData.RemoveInbox(profile);
        }

        BanditsSingleton<PlayerManager>.Instance.Save();
        Refresh();
    }
    #endregion

    #region Private Methods
    private void Refresh()
    {
        List<InboxProfile> profiles = BanditsSingleton<PlayerManager>.Instance.ProfileData.Inboxes.ToList();

        transform.ShowCopies(inboxItems, ItemTemplate, profiles.Count, new Vector3(0f, -ItemSpacing, 0f));
        for (int i = 0; i < profiles.Count && i < inboxItems.Count; i++)
        {
            inboxItems[i].SetData(profiles[i]);
        }

        if (ItemTemplate != null)
        {
            ItemTemplate.gameObject.SetActive(false);
        }
    }
    #endregion
}
