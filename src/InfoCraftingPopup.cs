/*
 * Fills an info popup with three craftables, each showing its item icon and a lock for the upgrade
 * level. If the selected building is working when the data is set, the popup listens for that
 * building's upgrade to finish and refreshes itself with the new data. Closing the popup drops
 * these subscriptions.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class InfoCraftingPopup : InfoPopupSingleton<InfoCraftingPopup> {
	[Serializable]
	public class Craftable {
		public tk2dSprite					Icon;
		public tk2dSprite					Lock;
	}

	public Craftable						CraftableA;
	public Craftable						CraftableB;
	public Craftable						CraftableC;

	public override void SetData(BuildingDataManager.UpgradeData upgradeData) {
		base.SetData(upgradeData);

		SetCraftable(upgradeData, CraftableA, "A");
		SetCraftable(upgradeData, CraftableB, "B");
		SetCraftable(upgradeData, CraftableC, "C");

		// The popup subscribes only while the building is busy, so the shown unlocks can be
		// updated once the upgrade lands.
		if(BanditsSingleton<BuildingMover>.Instance.CurrentSelection.IsWorking) {
			infoPopup.OnClose += HandlePopupClose;
			BanditsSingleton<BuildingMover>.Instance.CurrentSelection.OnUpgradeComplete += HandleUpgradeComplete;
		}
	}

	private void SetCraftable(BuildingDataManager.UpgradeData upgradeData, Craftable craftableInterface, string craftableSuffix) {
		// The unlock parameter for this suffix, such as "unlockB", is parsed as an int. Only the
		// value 1 hides the lock, and a missing or non-numeric value makes the lookup or parse
		// throw.
		if(int.Parse(upgradeData.Params["unlock"+craftableSuffix])==1) { craftableInterface.Lock.gameObject.SetActive(false); }
		else { craftableInterface.Lock.gameObject.SetActive(true); }

		CraftingDataManager.CraftingData craftingData = BanditsSingleton<CraftingDataManager>.Instance.FindCraftable(upgradeData.Building.Params["item"+craftableSuffix]);
		craftingData.Reward.SetIcon(craftableInterface.Icon.gameObject, BanditsUtils.IconType.Small);
	}

	private void HandlePopupClose() {
		infoPopup.OnClose -= HandlePopupClose;
		if(BanditsSingleton<BuildingMover>.Instance.CurrentSelection.IsWorking) {
			BanditsSingleton<BuildingMover>.Instance.CurrentSelection.OnUpgradeComplete -= HandleUpgradeComplete;
		}
	}

	private void HandleUpgradeComplete(Building building) {
		// The handler is removed before SetData runs because SetData subscribes again whenever the
		// building is still working, and this keeps handlers from piling up.
		BanditsSingleton<BuildingMover>.Instance.CurrentSelection.OnUpgradeComplete -= HandleUpgradeComplete;
		SetData(building.UpgradeData);
	}
}
