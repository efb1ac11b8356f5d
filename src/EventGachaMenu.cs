/*
 * Drives the event gacha box screen. OpenMenu fills a fixed row of reward slots from the current
 * chapter's gacha list and marks those the player has already collected. It also sets the expiry
 * label, completion reward, completion bar and gold cost. A successful purchase draws a random
 * uncollected gacha, records it in the player profile, saves, and plays the treasure effect. The
 * effect's completion callback then updates the bar and slots from values stored in the effect*
 * fields. Filling the whole box clears the profile's gachas and also grants the chapter's
 * completion reward, while a failed purchase simply closes the menu.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class EventGachaMenu : BanditsSceneSingleton<EventGachaMenu>
{

	private const string PathToGachaRewards = "GachaBox/Background/Content/Anchor/GachaReward";

	private Popup infoPopup;
	private TextMeshPro disappearsInLabel;
	private EventGachaReward completionReward;
	private tk2dClippedSprite completionBarFill;
	private TextMeshPro completionBarLabel;
	private ResourcesSpendButton purchaseButton;

	/// <summary>
	/// Slot order matters because OpenMenu fills slots by index in the order the chapter lists its
	/// gachas. The list runs common nine down to one, uncommon eight down to one, rare two and one,
	/// then hero: 20 slots in all.
	/// </summary>
	private List<EventGachaReward> eventGachaRewards = new List<EventGachaReward>();

	/// <summary>
	/// These values are captured in HandlePurchaseSuccess for the effect-complete handlers, whose
	/// callback signature carries no arguments.
	/// </summary>
	private int effectCompletedGachas;
	private int effectTotalGachas;
	private int effectReceivedID;

	protected override void Init()
	{
		base.Init();

		AssignComponents();

		// Init subscribes to these events and OnDestroy removes the same three, so any handler
		// added here needs a matching removal there.
		infoPopup.OnPopupOpen += HandlePopupOpen;

		purchaseButton.OnClickFail += HandlePurchaseFail;
		purchaseButton.OnClickSuccess += HandlePurchaseSuccess;

		gameObject.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		infoPopup.OnPopupOpen -= HandlePopupOpen;

		purchaseButton.OnClickFail -= HandlePurchaseFail;
		purchaseButton.OnClickSuccess -= HandlePurchaseSuccess;
	}

	private void AssignComponents()
	{
		if (infoPopup == null)
		{
			infoPopup = GeneralUtils.FindComponentInChild<Popup>(gameObject, "InfoPopup");
		}

		// The list is filled only while it is empty, so repeated AssignComponents calls do not add
		// the 20 slots again.
		if (eventGachaRewards.Count == 0)
		{
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardCommonNine"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardCommonEight"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardCommonSeven"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardCommonSix"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardCommonFive"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardCommonFour"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardCommonThree"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardCommonTwo"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardCommonOne"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardUncommonEight"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardUncommonSeven"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardUncommonSix"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardUncommonFive"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardUncommonFour"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardUncommonThree"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardUncommonTwo"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardUncommonOne"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardRareTwo"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardRareOne"));
			eventGachaRewards.Add(GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "GachaBox/Background/Content/Anchor/GachaRewardHero"));
		}

		if (disappearsInLabel == null)
		{
			disappearsInLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "InfoPopup/Background/Content/Banner/Label");
		}

		if (completionReward == null)
		{
			completionReward = GeneralUtils.FindComponentInChild<EventGachaReward>(gameObject, "InfoPopup/Background/Content/Completion");
		}

		if (completionBarFill == null)
		{
			completionBarFill = GeneralUtils.FindComponentInChild<tk2dClippedSprite>(gameObject, "InfoPopup/Background/Content/CompletionBar/Fill");
		}

		if (completionBarLabel == null)
		{
			completionBarLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "InfoPopup/Background/Content/CompletionBar/Label");
		}

		if (purchaseButton == null)
		{
			purchaseButton = GeneralUtils.FindComponentInChild<ResourcesSpendButton>(gameObject, "InfoPopup/Background/Content/BuyButton");
		}
	}

	public void OpenMenu()
	{
		gameObject.SetActive(true);

		// EnableInput is incremented here and decremented in CloseMenu, and the backdrop push is
		// paired with CloseMenu's pop. Each OpenMenu therefore needs exactly one CloseMenu to keep
		// both balanced.
		BanditsSingleton<CameraDrag>.Instance.EnableInput++;
		BanditsSingleton<Backdrop>.Instance.PushState(Backdrop.StateType.Show, transform.position.z + 1, gameObject.layer, null);

		EventDataManager.ChapterData chapterData = BanditsSingleton<EventDataManager>.Instance.CurrentChapter;
		// Each profile entry is expanded into one ID per collected copy. For example, GachaID 5
		// with AmountCollected 2 yields [5, 5], so duplicate slots of the same gacha can each be
		// matched once.
		List<EventGachaProfile> collectedGachaProfiles = new List<EventGachaProfile>(BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.EventGachas);
		List<int> collectedGachaIDs = new List<int>();
		for (int i = 0; i < collectedGachaProfiles.Count; i++)
		{
			EventGachaProfile eventGachaProfile = collectedGachaProfiles[i];
			for (int j = 0; j < eventGachaProfile.AmountCollected; j++)
			{
				collectedGachaIDs.Add(eventGachaProfile.GachaID);
			}
		}

		int completedGachas = collectedGachaIDs.Count;
		int totalGachas = 0;
		// Each GachaData takes Amount consecutive slots. Entries past the last slot are skipped by
		// the continue, so totalGachas never exceeds the slot count even when the chapter defines
		// more.
		for (int i = 0; i < chapterData.Gachas.Count; i++)
		{
			EventDataManager.GachaData gachaData = chapterData.Gachas[i];
			for (int j = 0; j < gachaData.Amount; j++)
			{
				if (totalGachas >= eventGachaRewards.Count)
				{
					continue;
				}

				eventGachaRewards[totalGachas].SetData(gachaData);
				// Removing the matched ID uses up one collected copy. With two slots for ID 5 and
				// one collected copy, only the first of those slots is marked collected.
				if (collectedGachaIDs.Contains(gachaData.ID))
				{
					eventGachaRewards[totalGachas].SetCollected(true);
					collectedGachaIDs.Remove(gachaData.ID);
				}
				else
				{
					eventGachaRewards[totalGachas].SetCollected(false);
				}

				totalGachas++;
			}
		}

		// Remaining time is StartTime + Length - CurrentTime. It is rounded to hours by
		// ConvertToBanditsTime and substituted for the "time" parameter of the localized text.
		disappearsInLabel.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Get("Town/EventBoxExpire"), "time", BanditsUtils.ConvertToBanditsTime(chapterData.StartTime + chapterData.Length - BanditsSingleton<GameManager>.Instance.CurrentTime, BanditsUtils.RoundType.Hours));
		completionReward.SetData(chapterData.CompletionReward);
		UpdateCompletionBar(completedGachas, totalGachas);
		// The cost is stored as a string under "EventBoxCost" and converted with int.Parse, which
		// throws if the value is not an integer.
		purchaseButton.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.GoldID), int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EventBoxCost")));
	}

	public void CloseMenu()
	{
		gameObject.SetActive(false);

		BanditsSingleton<CameraDrag>.Instance.EnableInput--;
		BanditsSingleton<Backdrop>.Instance.PopState();
		BanditsSingleton<TownManager>.Instance.HandleEventRewards();
	}

	/// <summary>
	/// Fill width is completed/total. For example, 3 of 20 gives a clip of 0.15. The float cast
	/// prevents integer division, which would give 0 for any partial box.
	/// </summary>
	private void UpdateCompletionBar(int completedGachas, int totalGachas)
	{
		completionBarFill.clipTopRight = new Vector2((float) completedGachas / totalGachas, 1.0f);
		completionBarLabel.SetText("{0}/{1}", completedGachas, totalGachas);
	}

	/// <summary>
	/// Removes one backdrop state each time the info popup opens.
	/// </summary>
	private void HandlePopupOpen()
	{
		BanditsSingleton<Backdrop>.Instance.PopState();
	}

	/// <summary>
	/// Rebuilds the full box as one entry per Amount, then removes one entry per collected copy so
	/// that only uncollected gachas remain for the draw. Unlike OpenMenu, this total is not capped
	/// at the slot count.
	/// </summary>
	private void HandlePurchaseSuccess(PlayerManager.TransactionRecord transactionRecord)
	{
		EventDataManager.ChapterData chapterData = BanditsSingleton<EventDataManager>.Instance.CurrentChapter;
		List<EventDataManager.GachaData> gachaDatas = new List<EventDataManager.GachaData>();
		for (int i = 0; i < chapterData.Gachas.Count; i++)
		{
			EventDataManager.GachaData gachaData = chapterData.Gachas[i];
			for (int j = 0; j < gachaData.Amount; j++)
			{
				gachaDatas.Add(gachaData);
			}
		}

		int completedGachas = 0;
		int totalGachas = gachaDatas.Count;
		List<EventGachaProfile> collectedGachaProfiles = new List<EventGachaProfile>(BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.EventGachas);
		for (int i = 0; i < collectedGachaProfiles.Count; i++)
		{
			EventGachaProfile eventGachaProfile = collectedGachaProfiles[i];
			for (int j = 0; j < eventGachaProfile.AmountCollected; j++)
			{
				// Find returns the first entry with the collected ID, and Remove drops that single
				// entry. completedGachas counts every collected copy whether or not an entry was
				// found.
				gachaDatas.Remove(gachaDatas.Find(x => x.ID == eventGachaProfile.GachaID));
				completedGachas++;
			}
		}

		// Random.Range with int arguments excludes the upper bound, so with 4 entries left the
		// index is 0 to 3. With no entries left, indexing the empty list throws
		// ArgumentOutOfRangeException.
		EventDataManager.GachaData gachaDataReceieved = gachaDatas[Random.Range(0, gachaDatas.Count)];
		// Counts the gacha just drawn, so the comparison below includes this purchase.
		completedGachas++;

		BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.AddEventGacha(gachaDataReceieved.ID);
		// Example: with 19 of 20 already collected, this draw makes 20. The profile is then
		// cleared, and both the drawn reward and the chapter's completion reward go to the effect.
		if (completedGachas == totalGachas)
		{
			effectTotalGachas = totalGachas;

			BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.ClearEventGachas();

			// The handler is subscribed before BeginEffect and removes itself when it fires, so
			// each purchase attaches exactly one callback.
			BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete += HandleEffectCompleteReset;
			BanditsSingleton<TreasureReceiveEffect>.Instance.BeginEffect(new List<RewardDataManager.RewardData>() { gachaDataReceieved.Reward, chapterData.CompletionReward }, chapterData.Name + " Event Box", chapterData.LocalizedName, ZoneDataManager.Treasure.Normal, null, transactionRecord);
		}
		else
		{
			effectCompletedGachas = completedGachas;
			effectTotalGachas = totalGachas;
			effectReceivedID = gachaDataReceieved.ID;

			BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete += HandleEffectCompleteReceive;
			BanditsSingleton<TreasureReceiveEffect>.Instance.BeginEffect(gachaDataReceieved.Reward, chapterData.Name + " Event Box", chapterData.LocalizedName, ZoneDataManager.Treasure.Normal, null, transactionRecord);
		}

		// Saving happens in both branches right after the profile change. The slots and bar,
		// however, only change later, when the effect completes.
		BanditsSingleton<PlayerManager>.Instance.Save();
	}

	/// <summary>
	/// Sets the bar to zero and clears every slot's collected mark, matching the cleared profile.
	/// effectTotalGachas keeps the box size for the bar's label.
	/// </summary>
	private void HandleEffectCompleteReset()
	{
		BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete -= HandleEffectCompleteReset;

		UpdateCompletionBar(0, effectTotalGachas);
		for (int i = 0; i < eventGachaRewards.Count; i++)
		{
			eventGachaRewards[i].SetCollected(false);
		}
	}

	/// <summary>
	/// Marks only the first uncollected slot holding the received ID. A reward that appears in
	/// several slots therefore fills one slot per purchase.
	/// </summary>
	private void HandleEffectCompleteReceive()
	{
		BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete -= HandleEffectCompleteReceive;

		UpdateCompletionBar(effectCompletedGachas, effectTotalGachas);
		for (int i = 0; i < eventGachaRewards.Count; i++)
		{
			EventGachaReward eventGachaReward = eventGachaRewards[i];
			if (!eventGachaReward.Collected && eventGachaReward.GachaData.ID == effectReceivedID)
			{
				eventGachaReward.SetCollected(true);
				break;
			}
		}
	}

	/// <summary>
	/// Any failed spend closes the menu, which also undoes OpenMenu's input and backdrop changes
	/// and calls TownManager's event reward handling.
	/// </summary>
	private void HandlePurchaseFail()
	{
		CloseMenu();
	}

}
