/*
 * Shows one craftable recipe as a button. SetData(int) draws a locked placeholder that shows an
 * unlock rank. SetData(building, data) stores the crafting building and recipe, then calls
 * Refresh. Refresh compares the player's stock of the cost item or resource with the price and
 * shows the cost in red or in normal text. It enables the button only when the recipe is
 * affordable and the building's crafting queue has a free slot. After each click, the listeners
 * run and then the item refreshes.
 */
using System;
using I2.Loc;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(BaseButton))]
public class CraftableItem : BanditsBehaviour
{
    public tk2dSprite Icon;

    public tk2dSprite Lock;

    public TextMeshPro LockRank;

    public IconAlignment Cost;

    public IconAlignment Time;

    private BaseButton baseButton;

    public delegate void CraftableItemDelegate(CraftableItem craftableItem);

    public event CraftableItemDelegate OnClick;

    public CraftingDataManager.CraftingData CraftingData { get; private set; }

    /// <summary>
    /// Set with an "as" cast, so it is null when the given building is not a CraftingBuilding;
    /// Refresh reads it when the recipe is affordable.
    /// </summary>
    public CraftingBuilding Building { get; private set; }

    private void Awake()
    {
        this.baseButton = this.GetComponent<BaseButton>();
    }

    /// <summary>
    /// Always locked: the icon, cost and time are hidden, the button is disabled, and the rank is
    /// put into the localized UnlockRank text.
    /// </summary>
    public void SetData(int unlockRank)
    {
        bool locked = true;
        this.Icon.gameObject.SetActive(!locked);
        this.Lock.gameObject.SetActive(locked);
        this.Cost.gameObject.SetActive(!locked);
        this.Time.gameObject.SetActive(!locked);
        this.baseButton.Enabled = false;
        this.LockRank.SetText(ScriptLocalization.Town.UnlockRank, unlockRank);
    }

    public void SetData(Building building, CraftingDataManager.CraftingData craftingData)
    {
        this.Building = building as CraftingBuilding;
        this.CraftingData = craftingData;

        this.Refresh();
    }

    public void Refresh()
    {
        // A null recipe counts as locked and the method stops after disabling the button.
        bool locked = this.CraftingData == null;
        this.Icon.gameObject.SetActive(!locked);
        this.Lock.gameObject.SetActive(locked);
        this.Cost.gameObject.SetActive(!locked);
        this.Time.gameObject.SetActive(!locked);

        if (locked)
        {
            this.baseButton.Enabled = false;
            return;
        }

        // Stays 0 when the recipe's Type is neither Item nor Resource.
        int ownedCost = 0;

        if (this.CraftingData.Type == RewardDataManager.RewardType.Item)
        {
            ownedCost = PlayerManager.Instance.FindItemQuantity(this.CraftingData.ItemCost.ID);
        }
        else if (this.CraftingData.Type == RewardDataManager.RewardType.Resource)
        {
            ownedCost = PlayerManager.Instance.FindResourceQuantity(this.CraftingData.ResourceCost.ID);
        }

        this.CraftingData.Reward.SetIcon(this.Icon.gameObject, BanditsUtils.IconType.Medium);
        this.Time.SetData("iconTime", BanditsUtils.ConvertToBanditsTime(this.CraftingData.Time), true);

        // Unaffordable when the price is above what is owned. For example, owning 3 of an item
        // that costs 5 shows a red "3/5" and disables the button.
        if (this.CraftingData.Price > ownedCost)
        {
            if (this.CraftingData.Type == RewardDataManager.RewardType.Item)
            {
                this.Cost.SetData(this.CraftingData.ItemCost, "<color=red>" + ownedCost + "<size=12>/" + this.CraftingData.Price + "</size></color>", BanditsUtils.IconType.Small, true);
            }
            else if (this.CraftingData.Type == RewardDataManager.RewardType.Resource)
            {
                this.Cost.SetData(this.CraftingData.ResourceCost, "<color=red>" + this.CraftingData.Price + "</size></color>", BanditsUtils.IconType.Small, true);
            }

            this.baseButton.Enabled = false;
            // Only the unaffordable branch sets "_Sat" on the cost label.
            GeneralUtils.SetMaterialFloat(this.Cost.Label.gameObject, "_Sat", 1f);
        }
        else
        {
            if (this.CraftingData.Type == RewardDataManager.RewardType.Item)
            {
                this.Cost.SetData(this.CraftingData.ItemCost, ownedCost + "<#FFC304><size=12>/" + this.CraftingData.Price + "</size></color>", BanditsUtils.IconType.Small, true);
            }
            else if (this.CraftingData.Type == RewardDataManager.RewardType.Resource)
            {
                this.Cost.SetData(this.CraftingData.ResourceCost, this.CraftingData.Price, BanditsUtils.IconType.Small, true);
            }

            // The queue size comes from the "queue" entry of the building's upgrade parameters, so
            // that key must be present and hold an integer for int.Parse to succeed.
            int capacity = int.Parse(this.Building.UpgradeData.Params["queue"]);
            for (int i = 0; i < capacity; i++)
            {
                // A crafting ID of 0 marks a free queue slot. For example, with "queue" = 3 and
                // IDs [12, 0, 7], the button is enabled at index 1. With [12, 4, 7], the loop ends
                // and the button is disabled.
                if (this.Building.CraftingProfile.BuildingCraftingID[i] == 0)
                {
                    this.baseButton.Enabled = true;
                    return;
                }
            }

            this.baseButton.Enabled = false;
        }
    }

    private void HandleClick()
    {
        if (this.OnClick != null)
        {
            this.OnClick(this);
        }

        // Refresh runs after the listeners, so an item queued by a listener is already counted in
        // the cost and free-slot check.
        this.Refresh();
    }
}
