/*
 * Holds the traveling merchant's stock: a next-sale time, inventory entries, purchased item ids
 * and generated reward data. AddInventory turns merchant data into an Inventory entry. For random
 * reward subtypes, it also stores a generated RewardData under a random four-character name, and
 * the entry's RewardName points back to that reward. ClearMerchantInventory empties all three
 * lists together so no entry is left pointing to a removed reward. All changes pass through
 * PlayerManager's PerformHashCheck.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
using System.Collections.ObjectModel;

[Serializable]
public class TravelingMerchantProfile : BuildingProfile
{
    /// <summary>
    /// Stored as a long; only the StoreNextSaleTime property reads or writes it.
    /// </summary>
    [SerializeField]
    protected long StoreTime = 0;
    [SerializeField]
    protected List<Inventory> StoreInventory = new List<Inventory>();
    [SerializeField]
    protected List<int> PurchasedItems = new List<int>();
    [SerializeField]
    protected List<RewardDataManager.RewardData> RewardData = new List<RewardDataManager.RewardData>();

    public TravelingMerchantProfile() {}

    public long StoreNextSaleTime 
    { 
        get { return StoreTime; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    StoreTime = value;
                },
            true);
        }
    }

    public ReadOnlyCollection<Inventory> StoreInventoryEx {
        get { return StoreInventory.AsReadOnly(); }
    }

    public ReadOnlyCollection<int> StorePurchasedItems {
        get { return PurchasedItems.AsReadOnly(); }
    }

    public ReadOnlyCollection<RewardDataManager.RewardData> StoreRewardData {
        get { return RewardData.AsReadOnly(); }
    }

    public void AddInventory(TravelingMerchantDataManager.TravelingMerchantData item)
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                string rewardName = String.Empty;

                // Only random subtypes get a concrete reward, built by CreateDeterministicReward
                // from the item's reward data and rarity. Other items keep an empty name, which
                // marks them as carrying no custom reward.
                if(item.RewardData.IsRandomSubType()) {
                    RewardDataManager.RewardData rewardData = BanditsSingleton<RewardDataManager>.Instance.CreateDeterministicReward(item.RewardData, item.Rarity);
                    // The random name is the only link between the Inventory entry and this
                    // RewardData entry. Uniqueness against existing names is not checked.
                    rewardData.Name = GeneralUtils.RandomString(4);
                    RewardData.Add(rewardData);
                    rewardName = rewardData.Name;
                }

                Inventory inventory = new Inventory(item.ID, rewardName);             
                StoreInventory.Add(inventory);
            },
        true);
    }

    /// <summary>
    /// Ids are appended without checking, so repeat purchases are recorded once per call.
    /// </summary>
    public void AddPurchaseItem(int id)
    {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                PurchasedItems.Add(id);
            },
        true);
    }

    public void ClearMerchantInventory() {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                RewardData.Clear();
                StoreInventory.Clear();
                PurchasedItems.Clear();
            },
        true);
    }

    /// <summary>
    /// One stock entry: the merchant item id and an optional custom reward name. Both are set only
    /// in constructors and exposed read-only. The parameterless constructor gives id 0 and an empty
    /// name.
    /// </summary>
    [Serializable]
    public class Inventory
    {
        [SerializeField]
        protected int ID = 0;

        [SerializeField]
        protected string CustomReward = String.Empty;

        public Inventory() {
            ID = 0;
            CustomReward = String.Empty;
        }
        
        public Inventory(int id) {
            ID = id;
            CustomReward = String.Empty;
        }
        
        public Inventory(int id, string rewardName) {
            ID = id;
            CustomReward = rewardName;
        }

        public int InventoryID {
            get { return ID; }
        }

        public string RewardName {
            get { return CustomReward; }
        }
    }
}
