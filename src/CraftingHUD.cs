using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The recipes of an open crafting building (the Windmill), one CraftableItem each; a tap on one tells
/// OnCraftableClick.
/// </summary>
public class CraftingHUD : BanditsSceneSingleton<CraftingHUD>
{
    public delegate void CraftingHUDDelegate(CraftableItem craftableItem);

    public event CraftingHUDDelegate OnCraftableClick;

    public List<CraftableItem> Craftables = new List<CraftableItem>();

    public CraftingBuilding Building { get; private set; }

    public bool IsShown { get; private set; }

    public void ShowHUD(CraftingBuilding building)
    {
        Building = building;
        IsShown = true;
        gameObject.SetActive(true);

        string[] suffixes = { "A", "B", "C" };
        for (int i = 0; i < Craftables.Count && i < suffixes.Length; i++)
        {
            string itemName;
            CraftableItem craftable = Craftables[i];
            craftable.OnClick -= HandleCraftableClick;
            craftable.OnClick += HandleCraftableClick;

            if (building.BuildingData.Params.TryGetValue("item" + suffixes[i], out itemName))
            {
                craftable.gameObject.SetActive(true);
                BuildingDataManager.UpgradeData unlock = building.BuildingData.Upgrades.Find(x => { string unlockValue; return x.Params.TryGetValue("unlock" + suffixes[i], out unlockValue) && unlockValue == "1"; });
                if (unlock != null && unlock.Rank > building.Profile.BuildingRank)
                {
                    craftable.SetData(unlock.Rank);
                }
                else
                {
                    craftable.SetData(building, BanditsSingleton<CraftingDataManager>.Instance.FindCraftable(itemName));
                }
            }
            else
            {
                craftable.gameObject.SetActive(false);
            }
        }
    }

    public void HideHUD()
    {
        IsShown = false;
        gameObject.SetActive(false);
    }

    private void HandleCraftableClick(CraftableItem craftableItem)
    {
        if (OnCraftableClick != null)
        {
            OnCraftableClick(craftableItem);
        }
    }
}
