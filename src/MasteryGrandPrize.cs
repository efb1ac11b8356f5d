/*
 * Shows a zone's grand prize with a progress bar and a percent label for the mastery rewards
 * collected so far. SetData counts collected rewards over Silver, Gold and Champion, sums Amount
 * over all zone masteries for the total, and draws the bar at once. AdvanceProgress adds one
 * collected reward and tweens CurrentProgress toward the new ratio, and HandleProgressUpdate
 * redraws on each tween step. SetData must run first, because AdvanceProgress divides by the total
 * it sets.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using TMPro;
using UnityEngine;

public class MasteryGrandPrize : BanditsBehaviour
{
	private IconBox grandPrize;

	private tk2dClippedSprite grandPrizeProgress;

	private TextMeshPro grandPrizeProgressLabel;

	private int rewardsCollected;

	private int totalRewards;

	/// <summary>
	/// This is the ratio of collected to total rewards. It is a public property with a setter
	/// because HOTween animates it by the name "CurrentProgress".
	/// </summary>
	public float CurrentProgress { get; set; }

	private void Awake()
	{
		this.AssignComponents();
	}

	private void AssignComponents()
	{
		if (this.grandPrize == null)
		{
			this.grandPrize = GeneralUtils.FindComponentInChild<IconBox>(base.gameObject, "Background/Content/Anchor/Reward");
		}
		if (this.grandPrizeProgress == null)
		{
			this.grandPrizeProgress = GeneralUtils.FindComponentInChild<tk2dClippedSprite>(base.gameObject, "Background/Content/Anchor/Bar/Fill");
		}
		if (this.grandPrizeProgressLabel == null)
		{
			this.grandPrizeProgressLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "Background/Content/Anchor/Bar/Label");
		}
	}

	public void SetData(ZoneDataManager.ZoneData zoneData)
	{
		this.AssignComponents();
		this.grandPrize.SetData(zoneData.Reward, false, 0, BanditsUtils.IconType.Large);
		// The collected count covers only Silver, Gold and Champion.
		this.rewardsCollected = BanditsSingleton<PlayerManager>.Instance.CalculateMasteryRewardsCollected(zoneData.ID, ZoneDataManager.Mastery.Silver) + BanditsSingleton<PlayerManager>.Instance.CalculateMasteryRewardsCollected(zoneData.ID, ZoneDataManager.Mastery.Gold) + BanditsSingleton<PlayerManager>.Instance.CalculateMasteryRewardsCollected(zoneData.ID, ZoneDataManager.Mastery.Champion);
		this.totalRewards = 0;
		for (int i = 0; i < zoneData.ZoneMasteries.Count; i++)
		{
			this.totalRewards += zoneData.ZoneMasteries[i].Amount;
		}
		// This is float division, so 6 of 20 gives 0.3. A total of 0 yields NaN or infinity
		// instead of an exception.
		this.CurrentProgress = (float)this.rewardsCollected / (float)this.totalRewards;
		// Clipping the fill's top-right x to the ratio shows that fraction of the bar.
		this.grandPrizeProgress.clipTopRight = new Vector2((float)this.rewardsCollected / (float)this.totalRewards, 1f);
		// Truncates to a whole percent before formatting, so 0.347 shows "34%".
		this.grandPrizeProgressLabel.SetText("{0}%", (float)((int)(this.CurrentProgress * 100f)));
	}

	public void AdvanceProgress()
	{
		this.rewardsCollected++;
		// The tween lasts 0.5 seconds and is auto-killed when it finishes. The bar and label
		// follow it through HandleProgressUpdate, not in this method.
		HOTween.To(this, 0.5f, new TweenParms().AutoKill(true).Prop("CurrentProgress", (float)this.rewardsCollected / (float)this.totalRewards).OnUpdate(new TweenDelegate.TweenCallbackWParms(this.HandleProgressUpdate), new object[0]));
	}

	private void HandleProgressUpdate(TweenEvent p_callbackData)
	{
		this.grandPrizeProgress.clipTopRight = new Vector2(this.CurrentProgress, 1f);
		this.grandPrizeProgressLabel.SetText("{0}%", (float)((int)(this.CurrentProgress * 100f)));
	}
}
