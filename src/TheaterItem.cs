/*
 * One row of the theater popup, offering a reward for watching a rewarded video. SetData fills the
 * name, icon, description and timer from theater data, and enables the watch button only when the
 * bonus is not already running and theater bonuses remain. Clicking shows a waiting menu and
 * subscribes to the ad manager's close and complete events before asking for the video. Completion
 * spends a theater bonus, grants the reward plus the bar reward once the goal count is reached,
 * saves, and closes the popup.
 */
using I2.Loc;
using NORBERIO.Advertising;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TheaterItem : BanditsBehaviour {
	#region Variables
	[SerializeField] private TextMeshPro itemName;
	[SerializeField] private tk2dSprite itemIcon;
	[SerializeField] private TextMeshPro itemDescription;
	[SerializeField] private TextMeshPro itemTimer;
	[SerializeField] private BaseButton watchButton;
	private TheaterDataManager.TheaterData theaterData;
	#endregion

	#region Data
	public void SetData(TheaterDataManager.TheaterData theaterData) {
		this.theaterData = theaterData;
		itemName.text = theaterData.LocalizedName;
		theaterData.Reward.SetIcon(itemIcon.gameObject, BanditsUtils.IconType.Large);
		string description = theaterData.LocalizedDescription;
		// Bonus rewards substitute their effect value into the localized description, and other
		// rewards substitute their raw quantity.
		if (theaterData.Reward.RewardType == RewardDataManager.RewardType.Bonus) {
			description = BanditsUtils.ParseStringParam(description, "effect", ((int)theaterData.Reward.BonusData.Effect).ToString());
		}
		else {
			description = BanditsUtils.ParseStringParam(description, "quantity", theaterData.Reward.RawQuantity.ToString());
		}
		itemDescription.text = description;

		if (theaterData.Reward.RewardType == RewardDataManager.RewardType.Bonus) {
			itemTimer.gameObject.SetActive(true);
			if (BanditsSingleton<PlayerManager>.Instance.IsBonusActive(theaterData.Reward.BonusData.ID)) {
				// Remaining time is the duration minus the time elapsed since the bonus started;
				// for example, a duration of 7200 begun 1000 units ago leaves 6200.
				int timeRemaining = theaterData.Reward.BonusData.Duration - (BanditsSingleton<GameManager>.Instance.CurrentTime - BanditsSingleton<PlayerManager>.Instance.FindBonusTime(theaterData.Reward.BonusData.ID));
				watchButton.Enabled = false;
				if (timeRemaining > 3600) {
					itemTimer.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Other/TimeRemaining"), "value", BanditsUtils.ConvertToBanditsTime(timeRemaining));
				}
				else {
					itemTimer.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Other/TimeRemaining"), "value", BanditsUtils.ConvertToBanditsTime(timeRemaining));
				}
			}
			else {
				// An inactive bonus shows its full duration instead of the remaining time.
				watchButton.Enabled = true;
				itemTimer.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Other/TimeLasts"), "value", BanditsUtils.ConvertToBanditsTime(theaterData.Reward.BonusData.Duration, false, true));
			}
		}
		else {
			itemTimer.gameObject.SetActive(false);
			watchButton.Enabled = true;
		}
		// With no theater bonuses left, the button is disabled regardless of the branches above.
		if (BanditsSingleton<PlayerManager>.Instance.TheaterBonusesRemaining == 0) {
			watchButton.Enabled = false;
		}
	}
	#endregion

	#region Button
	private void HandleClick() {
		if (LGSupersonicManager.Instance.CanShowRewardedVideo) {
			BanditsSingleton<PurchaseWaiting>.Instance.ShowMenu();
			LGSupersonicManager.Instance.OnRewardedVideoAdClosed += HandleRewardedVideoClosed;
			LGSupersonicManager.Instance.OnRewardedVideoComplete += HandleRewardedVideoComplete;
			BanditsSingleton<AdvertisingManager>.Instance.ShowRewardedVideo(theaterData);
		}
		else {
			BanditsSingleton<TheaterPopup>.Instance.ToggleSelection(false);
		}
	}

	private void HandleRewardedVideoClosed() {
		// Both handlers are removed when the ad closes, so handlers from one click do not fire for
		// the next video.
		LGSupersonicManager.Instance.OnRewardedVideoAdClosed -= HandleRewardedVideoClosed;
		LGSupersonicManager.Instance.OnRewardedVideoComplete -= HandleRewardedVideoComplete;
		BanditsSingleton<PurchaseWaiting>.Instance.HideMenu();
	}

	private void HandleRewardedVideoComplete(SupersonicPlacement supersonicPlacement) {
		BanditsSingleton<PlayerManager>.Instance.UseTheaterBonus();
		// Start theater progress bar reward effect
		int theaterRequirement = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TheaterRequirement"));
		// Example: with a requirement of 5, reaching a goal count of 5 resets the count and grants
		// this reward together with the bar reward.
		if (BanditsSingleton<PlayerManager>.Instance.TheaterBonusesToGoal >= theaterRequirement) {
			BanditsSingleton<PlayerManager>.Instance.ResetTheaterBonusesToGoal();
			BanditsSingleton<TreasureReceiveEffect>.Instance.BeginEffect(new List<RewardDataManager.RewardData>() { theaterData.Reward, BanditsSingleton<TheaterDataManager>.Instance.BarReward }, "Theater Popup", "Theater", ZoneDataManager.Treasure.None, ScriptLocalization.Get("Town/RewardEarned"));
			// The first-time flag is set only once.
			if (!BanditsSingleton<PlayerManager>.Instance.FindFlag("FirstTimeTheaterBar")) {
				BanditsSingleton<PlayerManager>.Instance.SetFlag("FirstTimeTheaterBar", true);
			}
		}
		else {
			BanditsSingleton<TreasureReceiveEffect>.Instance.BeginEffect(theaterData.Reward, "Theater Popup", "Theater", ZoneDataManager.Treasure.None, ScriptLocalization.Get("Town/RewardEarned"));
		}
		// Saving follows the bonus use and goal reset so they persist before the popup closes.
		BanditsSingleton<PlayerManager>.Instance.Save();
		BanditsSingleton<TheaterPopup>.Instance.ClosePopup();
	}
	#endregion
}
