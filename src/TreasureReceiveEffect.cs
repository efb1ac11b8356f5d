/*
 * Runs a full-screen reward reveal. BeginEffect delivers every reward at once, records the
 * transaction, then queues the rewards and shows them one at a time. Two reward views alternate,
 * so the outgoing one slides left while the next slides in from the right. With a banner label,
 * the first reward waits for the banner's "present" event; treasure rewards then wait for their
 * chest to be opened before the Next or Done button appears. The final click fades everything out,
 * undoes the input and back-button changes made at the start, hides the object and raises
 * OnEffectComplete.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Spine;
using UnityEngine;

public class TreasureReceiveEffect : BanditsSceneSingleton<TreasureReceiveEffect>
{
	public delegate void TreasureReceiveEffectDelegate();
	public event TreasureReceiveEffectDelegate OnEffectComplete;

	/// <summary>
	/// Local Y for both reward views, chosen by whether a banner label was given.
	/// </summary>
	private const float RewardYWithBanner = -45;
	private const float RewardYWithoutBanner = 0;

	public SkeletonAnimation BannerAnimation;
	public TMPro.TextMeshPro BannerLabel;
	public TreasureReceiveReward RewardOne;
	public TreasureReceiveReward RewardTwo;
	public BaseButton Button;
	public TMPro.TextMeshPro ButtonLabel;
	public tk2dTiledSprite Backdrop;

	/// <summary>
	/// First-in, first-out list of rewards still to reveal. TweenNextRewardIn takes entry 0, and
	/// the remaining count decides between Next and Done.
	/// </summary>
	private List<RewardQueue> rewardList = new List<RewardQueue>();

	/// <summary>
	/// True when a treasure type other than None was given; each revealed reward then waits for its
	/// chest to be opened.
	/// </summary>
	private bool treasureLogic;
	private const float FadeOutDuration = 0.5f;
	private TreasureReceiveReward currentReward;
	private float defaultBackdropAlpha;

	#region Public Classes
	public class RewardQueue
	{
		public RewardQueue(RewardDataManager.RewardData rewardData, ZoneDataManager.Treasure treasureType)
		{
			RewardData = rewardData;
			TreasureType = treasureType;
		}

		public RewardDataManager.RewardData RewardData
		{
			get;
			private set;
		}

		public ZoneDataManager.Treasure TreasureType
		{
			get;
			private set;
		}
	}
	#endregion

	#region Unity Event Functions
	void Start()
	{
		transform.localPosition = new Vector3(0, 0, transform.localPosition.z);

		gameObject.SetActive(false);

		// Stored so later runs can restore the backdrop after the closing fade takes its alpha to
		// zero.
		defaultBackdropAlpha = Backdrop.color.a;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if(GameManager.Initialized)
			GameManager.Instance.RemoveBackButtonCallback(this);
	}
	#endregion

	#region Public Methods
	public void BeginEffect(RewardDataManager.RewardData rewardData, string contextOfOffer,
		string sourceOfTransaction = null,
		ZoneDataManager.Treasure treasureType = ZoneDataManager.Treasure.None, string bannerLabel = null,
		PlayerManager.TransactionRecord transactionRecord = null)
	{
		BeginEffect(new List<RewardDataManager.RewardData>() { rewardData }, contextOfOffer, sourceOfTransaction, treasureType, bannerLabel, transactionRecord);
	}

	public void BeginEffect(List<RewardDataManager.RewardData> rewardData, string contextOfOffer,
		string sourceOfTransaction = null,
		ZoneDataManager.Treasure treasureType = ZoneDataManager.Treasure.None, string bannerLabel = null,
		PlayerManager.TransactionRecord transactionRecord = null)
	{
		RewardOne.ResetPosition();
		RewardTwo.ResetPosition();

		gameObject.SetActive(true);

		if(treasureType == ZoneDataManager.Treasure.None)
			treasureLogic = false;
		else
		{
			treasureLogic = true;

			// Quest progress counts rewards; for example, three rewards from one chest add 3 to
			// OpenTreasure.
			PlayerManager.Instance.AddQuestProgress("OpenTreasure", rewardData.Count);
		}

		// A record passed in by the caller is relabelled and reused rather than replaced.
		if(transactionRecord == null)
			transactionRecord = new PlayerManager.TransactionRecord("Receive Reward", contextOfOffer, PlayerManager.TransactionRecord.AcquireType.Earned, false);
		else
			transactionRecord.SetData("Receive Reward", contextOfOffer, PlayerManager.TransactionRecord.AcquireType.Earned);

		for(int i = 0; i < rewardData.Count; i++)
		{
			// Delivery happens here, before anything is shown; the reveal sequence only displays
			// rewards that have already been granted.
			rewardData[i].DeliverReward(transactionRecord, sourceOfTransaction);

			RewardQueue rewardQueue = new RewardQueue(rewardData[i], treasureType);

			rewardList.Add(rewardQueue);
		}

		transactionRecord.Send(true);

		currentReward = RewardOne;

		// The button stays invisible and unclickable until the current reward has finished
		// revealing.
		GeneralUtils.ToggleCollider(Button.gameObject, false);

		GeneralUtils.SetAlpha(RewardOne.gameObject, 1f);
		GeneralUtils.SetAlpha(RewardTwo.gameObject, 1f);
		GeneralUtils.SetAlpha(BannerAnimation.gameObject, 1f);
		GeneralUtils.SetAlpha(Button.gameObject, 0f);
		GeneralUtils.SetAlpha(Backdrop.gameObject, defaultBackdropAlpha);

		// Without a banner, the first reward slides in straight away. The list must not be empty,
		// because TweenNextRewardIn reads entry 0.
		if(string.IsNullOrEmpty(bannerLabel))
		{
			RewardOne.transform.SetLocalY(RewardYWithoutBanner);
			RewardTwo.transform.SetLocalY(RewardYWithoutBanner);
			BannerAnimation.gameObject.SetActive(false);

			TweenNextRewardIn();
		}
		else
		{
			RewardOne.transform.SetLocalY(RewardYWithBanner);
			RewardTwo.transform.SetLocalY(RewardYWithBanner);
			BannerAnimation.gameObject.SetActive(true);
			BannerLabel.text = bannerLabel;

			GeneralUtils.ToggleGameObject(BannerAnimation.gameObject, false);

			BannerAnimation.state.Event += HandleBannerEvent;
			BannerAnimation.state.Complete += HandleBannerAnimationComplete;
			// Clearing the name first makes Spine restart "banner" even if it was the last
			// animation set.
			BannerAnimation.AnimationName = string.Empty;
			BannerAnimation.AnimationName = "banner";

			Invoke("ShowBanner", 0.1f);
		}

		// Paired with the decrement in the final fade-out callback; the back-button callback is
		// likewise removed there, or on destroy.
		CameraDrag.Instance.EnableInput++;
		GameManager.Instance.AddBackButtonCallback(this, null);
	}

	private void ShowBanner()
	{
		GeneralUtils.ToggleGameObject(BannerAnimation.gameObject, true);
	}
	#endregion

	#region Private Methods
	private void HandleBannerEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// Only the "present" event starts the reveal. The handler unsubscribes so a later event
		// cannot start another reward.
		if(e.Data.Name.Equals("present"))
		{
			BannerAnimation.state.Event -= HandleBannerEvent;

			TweenNextRewardIn();
		}
	}

	private void HandleBannerAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		BannerAnimation.state.Complete -= HandleBannerAnimationComplete;

		// Once the one-shot banner animation finishes, it switches to the idle animation and this
		// handler unsubscribes.
		BannerAnimation.AnimationName = "bannerIdle";
	}

	private void TweenNextRewardIn()
	{
		currentReward.SetData(rewardList[0]);

		currentReward.TweenIn(delegate
							  {
			HandleTweenComplete();
		});

		// Removed only after the view has been handed the entry, so rewardList.Count afterwards
		// tells how many rewards remain.
		rewardList.RemoveAt(0);
	}

	private void HandleTweenComplete()
	{
		if(treasureLogic)
		{
			// For treasure, enables the chest collider and waits for the view's open-complete
			// event before offering the button.
			currentReward.OnTreasureEffectComplete += HandleTreasureEffectComplete;
			currentReward.RewardAnimation.GetComponent<Collider>().enabled = true;
		}
		else
			HandleTreasureEffectComplete();
	}

	private void HandleTreasureEffectComplete()
	{
		currentReward.OnTreasureEffectComplete -= HandleTreasureEffectComplete;

		if(rewardList.Count > 0)
			ShowButton(I2.Loc.ScriptLocalization.Get("Other/Next"));
		else
			ShowButton(I2.Loc.ScriptLocalization.Get("Other/Done"));
	}

	private void ShowButton(string buttonLabel)
	{
		ButtonLabel.text = buttonLabel;

		GeneralUtils.ToggleCollider(Button.gameObject, true);
		GeneralUtils.TweenAlpha(Button.gameObject, 1f, FadeOutDuration);
	}

	/// <summary>
	/// With rewards left, hides the button, slides the current view out and the other view in.
	/// Otherwise, fades everything out and tears down in the backdrop fade's completion callback.
	/// </summary>
	private void HandleButtonClick()
	{
		if(rewardList.Count > 0)
		{
			GeneralUtils.ToggleCollider(Button.gameObject, false);
			GeneralUtils.SetAlpha(Button.gameObject, 0f);

			currentReward.TweenOut();

			if(currentReward == RewardOne)
				currentReward = RewardTwo;
			else
				currentReward = RewardOne;

			TweenNextRewardIn();
		}
		else
		{
			GeneralUtils.TweenAlpha(RewardOne.gameObject, 0f, FadeOutDuration);
			GeneralUtils.TweenAlpha(RewardTwo.gameObject, 0f, FadeOutDuration);
			GeneralUtils.TweenAlpha(BannerAnimation.gameObject, 0f, FadeOutDuration);
			GeneralUtils.TweenAlpha(Button.gameObject, 0.01f, FadeOutDuration);
			GeneralUtils.TweenAlpha(Backdrop.gameObject, 0f, FadeOutDuration, true, new TweenParms().OnComplete(delegate()
			{
				CameraDrag.Instance.EnableInput--;
				gameObject.SetActive(false);
				if(OnEffectComplete != null)
					OnEffectComplete();
				GameManager.Instance.RemoveBackButtonCallback(this);
			}));
		}
	}
	#endregion
}
