/*
 * Builds the shared upgrade popup for a building rank and carries out the purchase. SetData fills
 * in the title, rank, requirement, description, time and cost, and enables the spend button only
 * when the requirement is met; it keeps the data in a field for the click handler. A successful
 * spend deducts the cost, starts the upgrade on the building selected in BuildingMover and closes
 * the popup. If another building is already repairing or upgrading, the finish popup opens
 * instead. Opening and closing show and hide the copper and gold currency panel.
 */
using DisableLogging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class UpgradePopup : BuildingPopup
{
    public TMPro.TextMeshPro RequiredLevel;
    public ResourcesSpendButton ResourceButton;

    public IconAlignment Time;

    public string AnimationName { get; set; }

    private BuildingDataManager.UpgradeData upgradeData;

    protected override void Awake()
    {
        base.Awake();

        // Handlers are attached here and detached in OnDestroy, so each subscription has a
        // matching removal.
        ResourceButton.OnClickSuccess += HandleClickSuccess;
        OnOpen += HandleOpen;
        OnClose += HandleClose;

        // This is the default icon animation; set AnimationName before SetData to use another.
        AnimationName = "iconUpgrade";
    }

    private void OnDestroy()
    {
        ResourceButton.OnClickSuccess -= HandleClickSuccess;
        OnOpen -= HandleOpen;
        OnClose -= HandleClose;
    }

    public override void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        base.SetData(upgradeData);

        this.upgradeData = upgradeData;

        Animation.AnimationName = AnimationName;
        BanditsUtils.FitIntoBoundingBox(ref Animation, MaximumSize);

        HeaderText.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Town.UpgradeTitle, "building", upgradeData.Building.LocalizedName);

        string rankLabel = I2.Loc.ScriptLocalization.Other.Rank;
        Name.SetText(upgradeData.Building.LocalizedName + " <size=12><#FFC304>" + rankLabel + " {0}</color></size>", upgradeData.Rank);

        bool canUpgrade = false;

        // The town hall is gated by town level and every other building by the town hall's rank.
        // The requirement label is white when the requirement is met and red when it is not.
        if (upgradeData.Building.Type.Equals("TownHall"))
        {
            if (BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownLevel >= upgradeData.RequiresLevel)
            {
                canUpgrade = true;
            }

            RequiredLevel.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Town.RequiresTownLevel, "level", upgradeData.RequiresLevel.ToString());
        } else {
            if (BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownHall.BuildingRank >= upgradeData.RequiresLevel)
            {
                canUpgrade = true;
            }

            RequiredLevel.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Town.RequiresTownHall, "rank", upgradeData.RequiresLevel.ToString());
        }

        if (canUpgrade)
        {
            RequiredLevel.color = new Color32(
                255,
                255,
                255,
                255
            );
        } else {
            RequiredLevel.color = new Color32(
                255,
                0,
                0,
                255
            );
        }

        // Placeholders are filled in order: name, rank, then each building param, then each
        // upgrade param.
        string descriptionString = upgradeData.LocalizedDescription;
        descriptionString = BanditsUtils.ParseStringParam(descriptionString, "name", upgradeData.Building.LocalizedName);
        descriptionString = BanditsUtils.ParseStringParam(descriptionString, "rank", upgradeData.Rank.ToString());
        foreach (KeyValuePair<string, string> kvp in upgradeData.Building.Params)
        {
            descriptionString = BanditsUtils.ParseStringParam(descriptionString, kvp.Key, kvp.Value);
        }
        foreach (KeyValuePair<string, string> kvp in upgradeData.Params)
        {
            descriptionString = BanditsUtils.ParseStringParam(descriptionString, kvp.Key, kvp.Value);
        }
        Description.text = descriptionString;

        Time.SetData("iconTime", BanditsUtils.ConvertToBanditsTime(upgradeData.Time, false, false), true);

        ResourceButton.SetData(upgradeData.Resource, upgradeData.Cost);
        ResourceButton.Enabled = canUpgrade;
    }

    private void HandleClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        // Only one building may repair or upgrade at a time. When one is busy, no resource is
        // deducted here and the finish popup for that building opens instead.
        Building repairingBuilding = BanditsSingleton<BuildingManager>.Instance.FindRepairingOrUpgradingBuilding();
        if (repairingBuilding == null)
        {
            transactionRecord.SetData("Purchase Building Upgrade", "Upgrade Popup", PlayerManager.TransactionRecord.AcquireType.Earned);
            // The cost is deducted as a negative amount and saved before the transaction record is
            // sent.
            BanditsSingleton<PlayerManager>.Instance.AddResource(upgradeData.Resource.ID, -upgradeData.Cost, transactionRecord, "Purchase Building Upgrade", OverflowType.Inbox);
            BanditsSingleton<PlayerManager>.Instance.Save();
            transactionRecord.Send(true);

            // StartUpgrade must run before UnselectBuilding, because the building is reached
            // through the mover's CurrentSelection.
            BanditsSingleton<BuildingMover>.Instance.CurrentSelection.StartUpgrade();
            BanditsSingleton<BuildingMover>.Instance.UnselectBuilding();

            S13Audio.AudioManager.Instance.PlayAudio("sfx_repair_building_start");

            ClosePopup();
        } else {
            BanditsSingleton<FinishPopup>.Instance.SetData(repairingBuilding, true);
            BanditsSingleton<FinishPopup>.Instance.OpenWoodPopup();
        }
    }

    private void HandleOpen()
    {
        BanditsSingleton<CurrencyPanel>.Instance.ShowPanel(BanditsSingleton<ResourceDataManager>.Instance.CopperID, BanditsSingleton<ResourceDataManager>.Instance.GoldID);
    }

    private void HandleClose()
    {
        BanditsSingleton<CurrencyPanel>.Instance.HidePanel();
    }
}
