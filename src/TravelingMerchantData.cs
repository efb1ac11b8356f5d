/*
 * Turns traveling-merchant CSV text into a list of stock items, each linked by name to a resource
 * and a reward held by other singletons. ParseLocal (editor only) and ParseServer both hand text
 * to ParseStores, which replaces StoreItems with a new list and adds only rows that pass the A/B
 * test group check. Each item works out its price when Cost is read, either as a fixed amount or
 * as a share of its resource's capacity.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

/// <summary>
/// Manages a singleton for traveling merchant stock data.
/// Use to query information on items for sale.
/// </summary>

public class TravelingMerchantDataManager : BanditsSingleton<TravelingMerchantDataManager>
{
    public TextAsset StoreCSV;

    /// <summary>
    /// Store the data for a single merchant item.
    /// </summary>
    public class TravelingMerchantData
    {
        /// <summary>
        /// Parsing sets at most one of these from column 3; if both are zero, Cost returns 0.
        /// </summary>
        private int InternalCost;
        private float InternalCostPercent;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:TravelingMerchantData"/> class.
        /// </summary>
        /// <param name="id">Traveling merchant item ID.</param>
        /// <param name="rarity">Traveling merchant item rarity.</param>
        public TravelingMerchantData(int id, string reward, CharacterDataManager.Rarity rarity, int cost, float costPercent, string resource, float purchaseScale, float inventoryScale)
        {
            ID = id;
            RewardName = reward;
            Rarity = rarity;
            InternalCost = cost;
            InternalCostPercent = costPercent;
            // The resource is looked up when the item is built, so resource data must already be
            // parsed before the stock CSV is.
            Resource = BanditsSingleton<ResourceDataManager>.Instance.FindResource(resource);
            PurchaseScale = purchaseScale;
            InventoryScale = inventoryScale;

            // Matches on reward name in the parsed rewards; List.Find returns null when no reward
            // has that name.
            RewardData = BanditsSingleton<RewardDataManager>.Instance.ParsedRewards.Find(x => x.Name == RewardName);
        }

        public int ID { get; private set; }
        public string RewardName { get; private set; }
        public CharacterDataManager.Rarity Rarity { get; private set; }
        public ResourceDataManager.ResourceData Resource { get; private set; }
        public float PurchaseScale { get; private set; }
        public float InventoryScale { get; private set; }
        public RewardDataManager.RewardData RewardData { get; private set; }

        public int Cost
        {
            get
            {
                // A positive fixed cost takes precedence over a percentage.
                if (InternalCost > 0)
                {
                    return InternalCost;
                }
                else if (InternalCostPercent > 0)
                {
                    // For example, 0.25 of a capacity of 400 gives 100; the int cast truncates, so
                    // 0.1 of 333 gives 33.
                    return (int)(InternalCostPercent * Resource.Capacity);
                }
                else
                {
                    return 0;
                }
            }
        }
    }

    /// <summary>
    /// The stored list of store items.
    /// </summary>
    public List<TravelingMerchantData> StoreItems { get; private set; }

    /// <summary>
    /// Parse the local store data.
    /// </summary>
    public void ParseLocal()
    {
        // Outside the editor this does nothing, so StoreItems stays unset until ParseServer
        // supplies data.
        if (Application.isEditor)
        {
            ParseStores(StoreCSV.text);
        }
    }

    /// <summary>
    /// Parse the server store data.
    /// </summary>
    /// <param name="csvText">CSV text.</param>
    public void ParseServer(string csvText)
    {
        ParseStores(csvText);
    }

    /// <summary>
    /// Parses the specified CSV data.
    /// </summary>
    /// <param name="csvText">CSV data.</param>
    private void ParseStores(string csvText)
    {
        // Clear old results
        StoreItems = new List<TravelingMerchantData>();

        // Parse 
        var dataGrid = CSVParser.Parse(csvText);
        // Starts at 1 because row 0 is the header row.
        for (int i = 1; i < dataGrid.Count; ++i)
        {
            // These defaults stand for any column whose cell is blank, because blank cells are
            // skipped below.
            int id = 0;
            string reward = null;
            var rarity = CharacterDataManager.Rarity.None;
            int cost = 0;
            float costPercent = 0.0f;
            string resource = null;
            float scale = 0;
            float inventoryScale = 0;
            string abTestGroup = null;
            string abTestSubGroup = null;

            // Skip the header row 
            var row = dataGrid[i];
            for (int j = 0; j < row.Count; ++j)
            {
                var value = row[j];
                // Skipping empty cells leaves the column's default in place; for example, a blank
                // rarity stays None.
                if (value.Length <= 0)
                {
                    continue;
                }

                switch (j)
                {
                    case 0:
                        id = int.Parse(value);
                        break;
                    case 1:
                        reward = value;
                        break;
                    case 2:
                        // Enum.Parse matches names case-sensitively here and throws on a name the
                        // enum lacks.
                        rarity = (CharacterDataManager.Rarity)Enum.Parse(typeof(CharacterDataManager.Rarity), value);
                        break;
                    case 3:
                        // A "%" marks a percentage: "25%" becomes 25 / 100 = 0.25 in costPercent,
                        // while "150" becomes a fixed cost of 150.
                        var percentIndex = value.IndexOf("%");
                        if (percentIndex >= 0)
                        {
                            // The invariant culture reads "2.5" with a dot as the decimal point
                            // whatever the device locale.
                            costPercent = float.Parse(value.Remove(percentIndex, 1), CultureInfo.InvariantCulture) / 100;
                        }
                        else
                        {
                            cost = int.Parse(value);
                        }
                        break;
                    case 4:
                        resource = value;
                        break;
                    case 5:
                        scale = float.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case 6:
                        inventoryScale = float.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case 7:
                        abTestGroup = value;
                        break;
                    case 8:
                        abTestSubGroup = value;
                        break;
                }
            }

            // When the group columns are blank, both values reach the check as null.
            if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestGroup, "TravelingMerchant", abTestSubGroup))
            {
                StoreItems.Add(new TravelingMerchantData(id, reward, rarity, cost, costPercent, resource, scale, inventoryScale));
            }
        }
    }
}
