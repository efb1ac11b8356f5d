/*
 * Shows restore buttons on a hero panel: a tonic button while the hero is hurt but alive, and a
 * revive button when regional health is zero. SetData loads each button's item and calls
 * RefreshData, which chooses the visible button and starts or stops a looping pulse on the tonic
 * button. A successful spend, or a gold purchase through the resources popup after a failed click,
 * raises currentHealth, writes it to healthState, animates the bar and label, plays an effect and
 * raises OnHealthChange. Button handlers subscribed in Start are removed in OnDestroy.
 */
using Holoville.HOTween;
using UnityEngine;

public class RecoverPanelHero : TeamPanelHero {

	/// <summary>
	/// Starts with an empty delegate so invoking it with no subscribers does not throw.
	/// </summary>
	public event RecoverButtonDelegate OnHealthChange = delegate {};
	public delegate void RecoverButtonDelegate();

	private ResourcesSpendButton potionButton;
	private GameObject potionButtonPulse;
	private ResourcesSpendButton reviveButton;
	private SkeletonAnimation healAnimation;
	private SkeletonAnimation reviveAnimation;

	private Sequence potionPulseSequence;

	/// <summary>
	/// Each lookup runs only while its field is null, so repeated calls keep references already
	/// found.
	/// </summary>
	protected override void AssignComponents() {
		base.AssignComponents();

		if (potionButton == null) {
			potionButton = GeneralUtils.FindComponentInChild<ResourcesSpendButton>(gameObject, "PotionButton");
		}

		if (potionButtonPulse == null) {
			potionButtonPulse = transform.FindChild("PotionButton/Up").gameObject;
		}

		if (reviveButton == null) {
			reviveButton = GeneralUtils.FindComponentInChild<ResourcesSpendButton>(gameObject, "ReviveButton");
		}

		if (healAnimation == null) {
			healAnimation = GeneralUtils.FindComponentInChild<SkeletonAnimation>(gameObject, "RegionHeal");
		}

		if (reviveAnimation == null) {
			reviveAnimation = GeneralUtils.FindComponentInChild<SkeletonAnimation>(gameObject, "RegionRevive");
		}
	}

	// Use this for initialization
	void Start() {
		potionButton.OnClickSuccess += HandlePotionSpendSuccess;
		reviveButton.OnClickSuccess += HandleReviveSpendSuccess;

		potionButton.OnClickFail += HandlePotionClickFail;
		reviveButton.OnClickFail += HandleReviveClickFail;
	}

	private void OnDestroy() {
		potionButton.OnClickSuccess -= HandlePotionSpendSuccess;
		reviveButton.OnClickSuccess -= HandleReviveSpendSuccess;

		potionButton.OnClickFail -= HandlePotionClickFail;
		reviveButton.OnClickFail -= HandleReviveClickFail;

		// The pulse sequence loops forever, so it keeps running unless it is killed here.
		if (potionPulseSequence != null) {
			potionPulseSequence.Kill();
		}
	}

	public override void SetData(HeroProfile heroProfile) {
		base.SetData(heroProfile);

		// Each button spends a quantity of 1 of its item.
		potionButton.SetData(BanditsSingleton<ItemDataManager>.Instance.FindItem(BanditsSingleton<ItemDataManager>.Instance.TonicID), 1);
		reviveButton.SetData(BanditsSingleton<ItemDataManager>.Instance.FindItem(BanditsSingleton<ItemDataManager>.Instance.ReviveID), 1);

		RefreshData();
	}

	public void RefreshData() {
		// Both buttons are hidden first, so at most one shows, and at full health neither does.
		potionButton.gameObject.SetActive(false);
		reviveButton.gameObject.SetActive(false);

		if (currentHealth == 0) {
			reviveButton.gameObject.SetActive(true);
			reviveButton.Enabled = reviveButton.RefreshData();
		} else if (currentHealth < maxHealth) {
			potionButton.gameObject.SetActive(true);
			potionButton.Enabled = potionButton.RefreshData();
		}

		// For example, 40 of 100 health gives 0.4.
		float healthPercentage = (float)currentHealth / (float)maxHealth;

		// At 0.4 with an enabled tonic button, a pulse scaling to 1.1 and back over two seconds
		// starts, and the null check stops a second one from stacking.
		if (potionButton.Enabled && healthPercentage <= 0.5f && potionPulseSequence == null) {
			potionPulseSequence = new Sequence(new SequenceParms().
				Loops(-1));

			potionPulseSequence.Append(HOTween.To(potionButtonPulse.transform, 1.0f, new TweenParms().Prop("localScale", new Vector3(1.10f, 1.10f, 1.10f))));
			potionPulseSequence.Append(HOTween.To(potionButtonPulse.transform, 1.0f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))));

			potionPulseSequence.Play();
		} else if (healthPercentage >= 0.5f && potionPulseSequence != null) {
			potionPulseSequence.Kill();
			potionPulseSequence = null;
			potionButtonPulse.transform.localScale = Vector3.one;
		}
	}

	private void HandlePotionSpendSuccess(PlayerManager.TransactionRecord transactionRecord) {
		transactionRecord.SetData("Use Item", "In-Region HUD", PlayerManager.TransactionRecord.AcquireType.Earned);
		transactionRecord.Send(true);

		// For example, maxHealth 200 and a TonicRate of "0.25" add 50, clamped to 200. The
		// invariant culture parses the decimal point the same in every locale.
		currentHealth = Mathf.Clamp(currentHealth + (int) (((float)maxHealth) * float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TonicRate"), System.Globalization.CultureInfo.InvariantCulture)), 0, maxHealth);
		healthState.RegionHealth = currentHealth;

		TweenHealth();
		healAnimation.skeleton.SetToSetupPose();
		// Clearing the name first makes the next assignment restart the animation even when the
		// same name is already set.
		healAnimation.AnimationName = null; healAnimation.AnimationName = "regionHeal";
		S13Audio.AudioManager.Instance.PlayAudio("sfx_tonic_used");

		OnHealthChange();
	}

	private void HandleReviveSpendSuccess(PlayerManager.TransactionRecord transactionRecord) {
		transactionRecord.SetData("Use Item", "In-Region HUD", PlayerManager.TransactionRecord.AcquireType.Earned);
		transactionRecord.Send(true);

		currentHealth = maxHealth;
		healthState.RegionHealth = currentHealth;

		TweenHealth();
		reviveAnimation.skeleton.SetToSetupPose();
		reviveAnimation.AnimationName = null; reviveAnimation.AnimationName = "animation";
		S13Audio.AudioManager.Instance.PlayAudio("sfx_revive_hero");

		OnHealthChange();
	}

	public float TweenValue { get; set; }

	private void TweenHealth() {
		TweenValue = currentHealth;
		// Clips the bar's top-right corner to the health fraction over half a second.
		HOTween.To(healthBar, 0.5f, new TweenParms()
			.AutoKill(true)
			.Prop("clipTopRight", new Vector2((float)currentHealth / (float)maxHealth, 1f)));

		HOTween.To(this, 0.5f, new TweenParms()
			.AutoKill(true)
			.Prop("TweenValue", currentHealth)
			.OnUpdate(OnHealthUpdate));
	}

	private void OnHealthUpdate(TweenEvent p_callbackData) {
		// Truncates the tweened value to a whole number for the label and the health sprite.
		healthLabel.text = ((int)TweenValue).ToString() + "/" + maxHealth.ToString();
		UpdateHealthSprite((int)TweenValue);
	}

	/// <summary>
	/// Removing before adding leaves exactly one handler after repeated failed clicks.
	/// </summary>
	private void HandlePotionClickFail() {
		BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess -= HandleGoldSpendForPotion;
		BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess += HandleGoldSpendForPotion;
	}

	private void HandleGoldSpendForPotion() {
		// Detaches itself so a later popup purchase does not trigger this again.
		BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess -= HandleGoldSpendForPotion;

		PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord(false);
		// Calls AddItem with a count of -1 for the tonic, saves, then reuses the normal success
		// path with this record.
		BanditsSingleton<PlayerManager>.Instance.AddItem(BanditsSingleton<ItemDataManager>.Instance.TonicID, -1, transactionRecord, "Potion Button", OverflowType.Inbox, true);

		BanditsSingleton<PlayerManager>.Instance.Save();

		HandlePotionSpendSuccess(transactionRecord);
	}

	private void HandleReviveClickFail() {
		// Same single-subscription pattern as the tonic, for the revive purchase.
		BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess -= HandleGoldSpendForRevive;
		BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess += HandleGoldSpendForRevive;
	}

	private void HandleGoldSpendForRevive() {
		BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess -= HandleGoldSpendForRevive;

		PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord(false);
		BanditsSingleton<PlayerManager>.Instance.AddItem(BanditsSingleton<ItemDataManager>.Instance.ReviveID, -1, transactionRecord, "Revive Button", OverflowType.Inbox, true);

		BanditsSingleton<PlayerManager>.Instance.Save();

		HandleReviveSpendSuccess(transactionRecord);
	}
}
