/*
 * Adds crafting to a building: up to three queued craftables in CraftingProfile slots, a timed run
 * for slot 0, and collection of finished items. A click in the crafting HUD fills the first empty
 * slot and charges the item's cost. The interface's progress event, ResumeUpgrade and FinishWork
 * all lead to HandleCraftingComplete, which passes the finish time to MoveToFinish. Finished items
 * show above the building in a sprite layout chosen by their count, and Collect delivers them all.
 * A slot ID of 0 means empty, and a slot 0 time above 0 means crafting is running.
 */
using UnityEngine;
using Holoville.HOTween;

public abstract class CraftingBuilding : Building
{
    /// <summary>
    /// Icon layouts for one, two and three or more finished items. ShowItems and GetCraftItem pick
    /// the array by the finished count, and each sprite's parent object is what gets shown or
    /// hidden.
    /// </summary>
    public tk2dSprite[] CraftItem1;
    public tk2dSprite[] CraftItem2;
    public tk2dSprite[] CraftItem3;
    
    /// <summary>
    /// Guards the open and close handlers so the HUD click handler is added and removed once per
    /// open.
    /// </summary>
    bool craftableHUDOpen;

    public CraftingBuildingProfile CraftingProfile
    {
        get { return Profile as CraftingBuildingProfile; }
    }

    public override bool IsWorking
    {
        get
        {
            bool working = base.IsWorking;
            // Working also covers a running crafting slot, not only base work.
            return working || CraftingProfile.BuildingCraftingTime[0] > 0;
        }
    }

    public override int WorkRemaining
    {
        get
        {
            // Time left is crafting time minus time since slot 0 started. For example, start 1000,
            // now 1030 and crafting time 60 give 30. Base work remaining is used only when nothing
            // is crafting.
            if (CraftingProfile.BuildingCraftingTime[0] > 0)
            {
                int elapsedTime = GameManager.Instance.CurrentTime - CraftingProfile.BuildingCraftingTime[0];
                int craftingTime = CraftingDataManager.Instance.FindCraftable(CraftingProfile.BuildingCraftingID[0]).Time;

                return craftingTime - elapsedTime;
            }
            return base.WorkRemaining;
        }
    }

    protected override void Start()
    {
        // Subscribed to every progress completion on the interface, including non-crafting work.
        // The check inside HandleCraftingComplete ignores those.
        BuildingInterface.OnProgressComplete += HandleCraftingComplete;
        CraftingProfile.Init();
        base.Start();
    }

    public override void ResumeUpgrade()
    {
        if (CraftingProfile.BuildingCraftingTime[0] > 0)
        {
            int elapsedTime = GameManager.Instance.CurrentTime - CraftingProfile.BuildingCraftingTime[0];
            int craftingTime = CraftingDataManager.Instance.FindCraftable(CraftingProfile.BuildingCraftingID[0]).Time;
            
            // A craft that finished while the bar was not running completes at once. Otherwise the
            // bar is restarted only when the HUD is visible.
            if (elapsedTime >= craftingTime)
                HandleCraftingComplete();
            else if (IsHUDVisible)
            {
                CraftingDataManager.CraftingData craftable = CraftingDataManager.Instance.FindCraftable(CraftingProfile.BuildingCraftingID[0]);
                BuildingInterface.SetCraftingProgress(elapsedTime, craftingTime, craftable.Reward);
            }
        }
        else
            base.ResumeUpgrade();
    }

    protected override void HandleBuildingOpened()
    {
        if (!craftableHUDOpen)
        {
            craftableHUDOpen = true;

            base.HandleBuildingOpened();

            CraftingHUD.Instance.OnCraftableClick += HandleCraftableClick;
            CraftingHUD.Instance.ShowHUD(this);
            // The crafting bar stays hidden while the crafting HUD is open and is restored on
            // close.
            BuildingInterface.CraftingProgress.SetActive(false);
        }
    }

    protected override void HandleBuildingClosed()
    {
        if (craftableHUDOpen)
        {
            craftableHUDOpen = false;

            base.HandleBuildingClosed();
            
            CraftingHUD.Instance.OnCraftableClick -= HandleCraftableClick;
            CraftingHUD.Instance.HideHUD();

            // Re-shows the bar and restarts its tween from the current time, so the countdown
            // includes time that passed while the HUD was open.
            if (IsWorking)
            {
                BuildingInterface.CraftingProgress.SetActive(true);
                ResumeUpgrade();
            }
        }
    }

    void HandleCraftableClick(CraftableItem craftableItem)
    {
        bool success = false;
        // Fills the first empty slot. Only slot 0 gets a start time; slots 1 and 2 wait with time
        // 0. When all three are taken, nothing changes and no cost is charged.
        if (CraftingProfile.BuildingCraftingID[0] == 0)
        {
            CraftingProfile.SetCrafting(0, craftableItem.CraftingData.ID, GameManager.Instance.CurrentTime);
            success = true;
        }
        else if (CraftingProfile.BuildingCraftingID[1] == 0)
        {
            CraftingProfile.SetCrafting(1, craftableItem.CraftingData.ID, 0);
            success = true;
        }
        else if (CraftingProfile.BuildingCraftingID[2] == 0)
        {
            CraftingProfile.SetCrafting(2, craftableItem.CraftingData.ID, 0);
            success = true;
        }

        if (success)
        {
            CraftingHUD.Instance.ShowHUD(this);
            BuildingHUD.Instance.ShowHUD(this);

            PlayerManager.TransactionRecord transaction = new PlayerManager.TransactionRecord("Start Crafted Item", BuildingData.Type, PlayerManager.TransactionRecord.AcquireType.Earned, true);
            // The cost is charged as a negative add of Price. A craftable of any other reward type
            // is queued without a charge.
            if (craftableItem.CraftingData.Type == RewardDataManager.RewardType.Item)
                PlayerManager.Instance.AddItem(craftableItem.CraftingData.ItemCost.ID, -craftableItem.CraftingData.Price, transaction, BuildingData.LocalizedName, OverflowType.Inbox, true);

            else if (craftableItem.CraftingData.Type == RewardDataManager.RewardType.Resource)
                PlayerManager.Instance.AddResource(craftableItem.CraftingData.ResourceCost.ID, -craftableItem.CraftingData.Price, transaction, BuildingData.LocalizedName, OverflowType.Inbox);

            PlayerManager.Instance.Save();
        }
    }

    void HandleCraftingComplete()
    {
        // Ignores completion unless slot 0 is crafting, which covers the shared interface event
        // firing for other work.
        if (CraftingProfile.BuildingCraftingTime[0] > 0 && CraftingProfile.BuildingCraftingID[0] > 0)
        {
            int craftingTime = CraftingDataManager.Instance.FindCraftable(CraftingProfile.BuildingCraftingID[0]).Time;
            // The finish time is the scheduled end, not the current time: start 1000 plus crafting
            // time 60 gives 1060 even if handled later. When MoveToFinish returns true,
            // ResumeUpgrade runs again on the profile's new slot 0 state.
            int finishTime = CraftingProfile.BuildingCraftingTime[0] + craftingTime;

            if (CraftingProfile.MoveToFinish(finishTime))
                ResumeUpgrade();

            RefreshCallout();
            HandleWorkComplete();

            if (BuildingMover.Instance.CurrentSelection == this)
                BuildingMover.Instance.UnselectBuilding();
        }
    }
    
    /// <summary>
    /// Base callouts take priority. Finished items count as a callout only when the base shows
    /// none.
    /// </summary>
    public override bool RefreshCallout()
    {
        bool callout = base.RefreshCallout();
        if (!callout && CraftingProfile.BuildingFinishID.Count > 0)
        {
            ShowItems();
            return true;
        }
        return callout;
    }

    public override void FinishWork()
    {
        if (CraftingProfile.BuildingCraftingTime[0] > 0)
        {
            // EndProgress does not raise OnProgressComplete, so completion is called directly here
            // and runs once.
            BuildingInterface.EndProgress();
            HandleCraftingComplete();
        }
        else
            base.FinishWork();
    }

    public override bool CanClick()
    {
        // Clicks are accepted only while finished items are waiting to be collected.
        return CraftingProfile.BuildingFinishID.Count > 0;
    }

    public override bool Collect()
    {
        if (CraftingProfile.BuildingFinishID.Count > 0)
        {
            // Each finished ID is delivered, counted for the CraftItem quest, and given a collect
            // effect starting from its icon. The list is cleared only after the loop, so
            // GetCraftItem still sees the same count and layout as ShowItems did.
            for (int i = 0; i < CraftingProfile.BuildingFinishID.Count; i++)
            {
                BuildingDataManager.BuildingData buildingData = BuildingDataManager.Instance.FindBuilding(BuildingType);
                CraftingDataManager.CraftingData craftable = CraftingDataManager.Instance.FindCraftable(CraftingProfile.BuildingFinishID[i]);
                PlayerManager.TransactionRecord transaction = new PlayerManager.TransactionRecord("Receive Crafted Item", buildingData.Type, PlayerManager.TransactionRecord.AcquireType.Earned, true);
                craftable.Reward.DeliverReward(transaction, buildingData.LocalizedName);
                PlayerManager.Instance.AddQuestProgress("CraftItem", craftable.Reward.Name, 1);
                tk2dSprite craftItem = GetCraftItem(this, i);
                if (craftItem != null)
                    TownUIManager.Instance.AddItemCollectEffect(craftItem.transform.position, craftable.Reward.ItemData.ID);
            }
            if (CraftingProfile.BuildingFinishID.Count > 0)
            {
                CraftingProfile.ClearFinish();
                PlayerManager.Instance.Save();
            }
            HideItems();
            return true;
        }
        return false;
    }

    public override void ShowInterface()
    {
        base.ShowInterface();
        ShowItems();
    }

    public override void HideInterface()
    {
        base.HideInterface();
        HideItems();
    }

    void ShowItems()
    {
        // Hides every layout first so a change in count leaves no stale icons. Count 1 uses
        // CraftItem1, 2 uses CraftItem2, and any other count uses CraftItem3. With count 0 the
        // loop does nothing, and items past the array length get no icon.
        HideItems();
        tk2dSprite[] itemsToUse = null;
        switch (CraftingProfile.BuildingFinishID.Count)
        {
            case 1:
                itemsToUse = CraftItem1;
                break;
            case 2:
                itemsToUse = CraftItem2;
                break;
            default:
                itemsToUse = CraftItem3;
                break;
        }

        for (int i = 0; i < CraftingProfile.BuildingFinishID.Count; i++)
        {
            if (i < itemsToUse.Length)
            {
                itemsToUse[i].transform.parent.gameObject.SetActive(true);
                CraftingDataManager.CraftingData craftable = CraftingDataManager.Instance.FindCraftable(CraftingProfile.BuildingFinishID[i]);
                craftable.Reward.SetIcon(itemsToUse[i].gameObject, BanditsUtils.IconType.Medium);
            }
        }
    }

    void HideItems()
    {
        // Null arrays and null entries are skipped, so partly assigned layouts do not throw.
        if (CraftItem1 != null)
        {
            for (int i = 0; i < CraftItem1.Length; i++)
            {
                if (CraftItem1[i] != null)
                    CraftItem1[i].transform.parent.gameObject.SetActive(false);
            }
        }

        if (CraftItem2 != null)
        {
            for (int i = 0; i < CraftItem2.Length; i++)
            {
                if (CraftItem2[i] != null)
                    CraftItem2[i].transform.parent.gameObject.SetActive(false);
            }
        }

        if (CraftItem3 != null)
        {
            for (int i = 0; i < CraftItem3.Length; i++)
            {
                if (CraftItem3[i] != null)
                    CraftItem3[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Chooses the layout from the given building's finished count but takes the sprites from this
    /// instance. Returns null when the index is past the layout's length, and Collect then skips
    /// the effect.
    /// </summary>
    tk2dSprite GetCraftItem(CraftingBuilding building, int index)
    {
        tk2dSprite[] itemsToUse = null;
        switch (building.CraftingProfile.BuildingFinishID.Count)
        {
            case 1:
                itemsToUse = CraftItem1;
                break;
            case 2:
                itemsToUse = CraftItem2;
                break;
            default:
                itemsToUse = CraftItem3;
                break;
        }

        if (index < itemsToUse.Length)
            return itemsToUse[index];

        return null;
    }
}
