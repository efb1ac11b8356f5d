/*
 * One reveal slot used by the reward overlay. SetData shows a reward either directly or hidden
 * behind a Normal or Rare chest. TweenIn and TweenOut slide the slot between x = 400, 0 and -400.
 * Clicking a chest plays its opening animation, fades the reward in, and raises
 * OnTreasureEffectComplete when the open animation ends.
 */
using Holoville.HOTween;
using Spine;
using UnityEngine;

public class TreasureReceiveReward : BanditsBehaviour
{
	public delegate void TreasureReceiveRewardDelegate();
	public event TreasureReceiveRewardDelegate OnTreasureEffectComplete;

	private const float RewardHidePosition = 400;
	private const float TweenTime = 0.5f;

	public SkeletonAnimation RewardAnimation;
	public TMPro.TextMeshPro RewardLabel;
	public TMPro.TextMeshPro RewardName;
	public IconBox RewardIconBox;

	#region Public Methods
	public void SetData(TreasureReceiveEffect.RewardQueue rewardQueue)
	{
		bool isTreasure = true;

		switch(rewardQueue.TreasureType)
		{
			case ZoneDataManager.Treasure.Normal:
				RewardAnimation.skeleton.SetSkin("common");
				break;

			case ZoneDataManager.Treasure.Rare:
				RewardAnimation.skeleton.SetSkin("rare");
				break;

			default:
				isTreasure = false;
				break;
		}

		// Gold passes its raw quantity to the icon box explicitly; other rewards use the icon
		// box's default.
		if(rewardQueue.RewardData.Name.Equals("Gold"))
			RewardIconBox.SetData(rewardQueue.RewardData, quantity:rewardQueue.RewardData.RawQuantity);
		else
			RewardIconBox.SetData(rewardQueue.RewardData);
		RewardName.text = rewardQueue.RewardData.LocalizedName;

		// The chest collider starts off; the overlay enables it only after the slot has slid in.
		RewardAnimation.GetComponent<Collider>().enabled = false;

		// For a chest, the label, name and icon are hidden, and the icon is not clickable until
		// the chest is opened.
		if(isTreasure)
		{
			RewardAnimation.AnimationName = "chestIdle";

			GeneralUtils.SetAlpha(RewardLabel.gameObject, 0f);
			GeneralUtils.SetAlpha(RewardName.gameObject, 0f);
			GeneralUtils.SetAlpha(RewardIconBox.gameObject, 0f);

			GeneralUtils.ToggleCollider(RewardIconBox.gameObject, false);
		}
		else
		{
			RewardAnimation.AnimationName = "rewardIdle";

			GeneralUtils.SetAlpha(RewardLabel.gameObject, 1f);
			GeneralUtils.SetAlpha(RewardName.gameObject, 1f);
			GeneralUtils.SetAlpha(RewardIconBox.gameObject, 1f);

			GeneralUtils.ToggleCollider(RewardIconBox.gameObject, true);
		}
	}

	public void ResetPosition()
	{
		transform.SetLocalX(RewardHidePosition);
	}

	public void TweenIn(TreasureReceiveRewardDelegate onTweenComplete)
	{
		ResetPosition();

		// Stops any slide still running on this transform, so the new slide starts cleanly from x
		// = 400.
		HOTween.Kill(transform);

		HOTween.To(transform, TweenTime, new TweenParms().AutoKill(true).Ease(EaseType.EaseOutExpo).Prop("localPosition",
																										  new Vector3(0, transform.localPosition.y, transform.localPosition.z)).OnComplete(delegate()
		{
			onTweenComplete();
		}));
	}

	public void TweenOut()
	{
		HOTween.Kill(transform);

		HOTween.To(transform, TweenTime, new TweenParms().AutoKill(true).Ease(EaseType.EaseOutExpo).Prop("localPosition",
																										 new Vector3(-RewardHidePosition, transform.localPosition.y, transform.localPosition.z)));
	}
	#endregion

	#region Callback Methods
	private void HandleTreasureClick()
	{
		// Disabled first so a second click cannot restart the opening.
		RewardAnimation.GetComponent<Collider>().enabled = false;

		RewardAnimation.state.Complete += HandleTreasureOpenComplete;

		RewardAnimation.AnimationName = "chestOpen";

		S13Audio.AudioManager.Instance.PlayAudio("ui_chest_open");

		// The reward starts fading in 0.75 s after the click and takes another 0.75 s, while the
		// open animation may still be playing.
		Invoke("FadeInReward", 0.75f);
	}

	private void FadeInReward()
	{
		GeneralUtils.TweenAlpha(RewardLabel.gameObject, 1f, 0.75f);
		GeneralUtils.TweenAlpha(RewardName.gameObject, 1f, 0.75f);
		GeneralUtils.TweenAlpha(RewardIconBox.gameObject, 1f, 0.75f);
	}

	private void HandleTreasureOpenComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		RewardAnimation.state.Complete -= HandleTreasureOpenComplete;

		// The icon becomes clickable only when the open animation completes, which is also when
		// the overlay is told to show its button.
		GeneralUtils.ToggleCollider(RewardIconBox.gameObject, true);

		RewardAnimation.AnimationName = "rewardIdle";

		if(OnTreasureEffectComplete != null)
			OnTreasureEffectComplete();
	}
	#endregion
}
