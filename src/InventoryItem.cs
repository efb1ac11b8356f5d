using UnityEngine;
using System.Linq;

/// <summary>
/// A slot of the traveling merchant's stock: the item offered (its reward, drawn for the day when it is a
/// random one), highlighted when chosen and marked once bought. A tap tells OnItemClick.
/// </summary>
public class InventoryItem : BanditsBehaviour
{
    #region Public Delegates
    public delegate void InventoryItemDelegate(InventoryItem item);
    #endregion

    #region Public Events
    public event InventoryItemDelegate OnItemClick;
    #endregion

    #region Public Members
    public IconBox Icon;
    public GameObject HighlightObject;
    public GameObject PurchasedObject;
    public TMPro.TextMeshPro Label;
    #endregion

    #region Public Properties
    public bool Enabled { get; set; }

    public TravelingMerchantDataManager.TravelingMerchantData StoreData { get; private set; }

    /// <summary>
    /// The reward the slot sells: the day's drawn reward for a random one, else the stock's reward.
    /// </summary>
    public RewardDataManager.RewardData RewardData
    {
        get
        {
            if (StoreData == null)
            {
                return null;
            }

            TravelingMerchantProfile profile = BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TravelingMerchant;
            TravelingMerchantProfile.Inventory inventory = profile.StoreInventoryEx.FirstOrDefault(x => x.InventoryID == StoreData.ID);
            if (inventory != null && !string.IsNullOrEmpty(inventory.RewardName))
            {
                RewardDataManager.RewardData drawn = profile.StoreRewardData.FirstOrDefault(x => x.Name == inventory.RewardName);
                if (drawn != null)
                {
                    return drawn;
                }
            }

            return StoreData.RewardData;
        }
    }

    public string ItemName
    {
        get { return (RewardData != null) ? RewardData.LocalizedName : string.Empty; }
    }

    public string ItemDescription
    {
        get { return (RewardData != null) ? RewardData.LocalizedDescription : string.Empty; }
    }

    public bool IsPurchased { get; private set; }
    #endregion

    #region Public Methods
    public void SetData(TravelingMerchantDataManager.TravelingMerchantData storeData)
    {
        StoreData = storeData;
        Highlight(false);

        if (storeData == null)
        {
            TogglePurchased(false);
            if (Icon != null)
            {
                Icon.gameObject.SetActive(false);
            }
            return;
        }

        TogglePurchased(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TravelingMerchant.StorePurchasedItems.Contains(storeData.ID));

        if (Icon != null)
        {
            Icon.gameObject.SetActive(true);
            Icon.SetData(RewardData, false, 0, BanditsUtils.IconType.Medium);
        }
        if (Label != null)
        {
            Label.text = ItemName;
        }
    }

    public void Highlight(bool highlight)
    {
        if (HighlightObject != null)
        {
            HighlightObject.SetActive(highlight);
        }
    }

    public void TogglePurchased(bool purchased)
    {
        IsPurchased = purchased;
        Enabled = !purchased;
        if (PurchasedObject != null)
        {
            PurchasedObject.SetActive(purchased);
        }
    }

    /// <summary>
    /// Does what a tap on the slot does.
    /// </summary>
    public void HandleClick()
    {
        if (Enabled && StoreData != null && OnItemClick != null)
        {
            OnItemClick(this);
        }
    }
    #endregion
}
