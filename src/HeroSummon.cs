/*
 * Plays a hero-summon reveal. BeginEffect stores the hero, resets the texts, backdrop and buttons
 * to hidden, and starts the "start" Spine animation on the doors, whose events show the character,
 * shake the cameras and fade the character in. When "start" completes the doors loop idle until
 * the first click, which plays a rarity sound and a "tap" plus rarity animation. That animation's
 * completion brings in the texts and then the buttons. Done fades everything out before
 * OnFadeOutComplete undoes BeginEffect's camera input increment and back-button callback and
 * raises OnSummonComplete; More does this at once and opens the hire menu.
 */
using UnityEngine;
using Holoville.HOTween;
using TMPro;

public class HeroSummon : BanditsSceneSingleton<HeroSummon>
{
	public delegate void HeroSummonDelegate();
	public event HeroSummonDelegate OnSummonComplete;

	/// <summary>
	/// Per-rarity values chosen in the characterUndim event and passed to TweenAlpha as its third
	/// argument.
	/// </summary>
	private const float CommonUndim = 0.17f;
	private const float UncommonUndim = 0.47f;
	private const float RareUndim = 0.73f;
	private const float EpicUndim = 0.73f;
	private const float MythicalUndim = 1f;

	/// <summary>
	/// Per-rarity amounts passed to every ObjectShake in CameraShakes by ShakeScreen, e.g. 5 for
	/// Common up to 25 for Mythical.
	/// </summary>
	private const float CommonShake = 5f;
	private const float UncommonShake = 10f;
	private const float RareShake = 15f;
	private const float EpicShake = 20f;
	private const float MythicalShake = 25f;

	private const float FadeOutDuration = 0.5f;
	/// <summary>
	/// Class and FactionRarity begin at three times normal size and tween elastically down to
	/// Vector3.one once revealed.
	/// </summary>
	private const float TextStartScale = 3f;

	/// <summary>
	/// Seconds spent waiting on the closed doors before the help text starts fading in.
	/// </summary>
	private const float HelpTimeFade = 2f;

	public SkeletonAnimation SaloonDoors;
	public IconAlignment FactionRarity;
	public TextMeshPro Class;
	public CharacterAnimation Animation;
	public TextMeshPro Description;
	public tk2dTiledSprite Backdrop;
	public System.Collections.Generic.List<ObjectShake> CameraShakes;
    public TextMeshPro Help;
	public BaseButton DoneButton;
	public BaseButton MoreButton;

	private CharacterDataManager.HeroData heroData;

	/// <summary>
	/// True from BeginEffect until the first door click; it stops repeat taps and gates the help
	/// timer in Update.
	/// </summary>
	private bool openClick;
	/// <summary>
	/// Set when the player can afford at least one hero product, which decides whether MoreButton
	/// is shown.
	/// </summary>
	private bool showMore;
	private bool showHelp;

	private float elapsedTime;

	/// <summary>
	/// Captured in Start so each BeginEffect can restore the backdrop after StartCloseEffect faded
	/// it to zero.
	/// </summary>
	private float backdropStartAlpha;

	void Start()
	{
		// Read before the object is deactivated below, so the authored alpha is kept.
		backdropStartAlpha = Backdrop.color.a;

		transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);

		gameObject.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (GameManager.Initialized)
			GameManager.Instance.RemoveBackButtonCallback(this);
	}

	public void BeginEffect (string heroClass, CharacterDataManager.Tier heroTier)
	{
		// Looks up the hero for this class and tier and forwards to the overload below.
		BeginEffect(CharacterDataManager.Instance.FindHero(heroClass, heroTier));
	}

	public void BeginEffect (CharacterDataManager.HeroData heroData)
	{
		this.heroData = heroData;
		gameObject.SetActive(true);
		SaloonDoors.gameObject.SetActive(true);
		S13Audio.AudioManager.Instance.InvokeEvent("evt_summon_begin");
		openClick = true;

		Class.text = heroData.ClassData.Character.LocalizedName;
		Description.text = heroData.ClassData.LocalizedDescription;
		FactionRarity.SetData(heroData.ClassData.FactionIcon, heroData.ClassData.LocalizedRarity, true);
		FactionRarity.Label.fontMaterial = FontMaterialManager.Instance.FindMaterial(heroData.ClassData.Rarity);

		Animation.StartDisabled();
		Animation.SpawnHeroAnimation(heroData.ClassData.Character.Character, heroData.Tier, BanditsUtils.PortraitForRank(heroData.Tier));
		Animation.ToggleShadow(false);

		// A previous run may have faded these out, so every visible element is reset here before
		// the animation starts.
		SaloonDoors.skeleton.A = 1f;

		GeneralUtils.SetColor4(Backdrop.gameObject, new Color (0f, 0f, 0f, backdropStartAlpha));
		GeneralUtils.SetAlpha(Class.gameObject, 0f);
		Class.transform.localScale = new Vector3(TextStartScale, TextStartScale, 1f);
		GeneralUtils.SetAlpha(FactionRarity.gameObject, 0f);
		FactionRarity.transform.localScale = new Vector3(TextStartScale, TextStartScale, 1f);
		GeneralUtils.SetAlpha(Description.gameObject, 0f);

		// Both handlers unsubscribe themselves, so each run of BeginEffect adds exactly one pair
		// again.
		SaloonDoors.state.Event += HandleAnimationEvent;
		SaloonDoors.state.Complete += HandleStartComplete;
		SaloonDoors.AnimationName = "start";
		SaloonDoors.skeleton.SetToSetupPose();

		//Mark quest
		PlayerManager.Instance.AddQuestProgress("HireHero", 1);

		//Check how to turn buttons on
		showMore = false;
		// Stops at the first affordable product. Example: a resource-priced product with Price 3,
		// its resource Gold 10 and SwapGold set, and a player holding none of the resource but 30
		// gold, passes because 30 >= 10 * 3.
		for (int i = 0; i < MarketDataManager.Instance.HeroProducts.Count; i++)
		{
			MarketDataManager.HeroProduct product = MarketDataManager.Instance.HeroProducts[i];
			if (product.ResourceData != null)
			{
				if (PlayerManager.Instance.FindResourceQuantity(product.ResourceData.ID) >= product.Price)
				{
					showMore = true;
				}
				else
				{
					if (product.SwapGold && PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.GoldID) >= (product.ResourceData.Gold * product.Price))
					{
						showMore = true;
					}
				}
			}
			else if (product.ItemData != null)
			{
				if (PlayerManager.Instance.FindItemQuantity(product.ItemData.ID) >= product.Price)
				{
					showMore = true;
				}
				else
				{
					if (product.SwapGold && PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.GoldID) >= (product.ItemData.Gold * product.Price))
					{
						showMore = true;
					}
				}
			}

			if (showMore)
				break;
		}

		DoneButton.gameObject.SetActive(true);
		MoreButton.gameObject.SetActive(true);
		// The buttons are active but invisible and unclickable until HandleTextFadeComplete fades
		// them in and turns their colliders on.
		GeneralUtils.SetAlpha(DoneButton.gameObject, 0f);
		GeneralUtils.SetAlpha(MoreButton.gameObject, 0f);
		GeneralUtils.ToggleCollider(DoneButton.gameObject, false);
		GeneralUtils.ToggleCollider(MoreButton.gameObject, false);
		
		// With both buttons they sit at -50 and 50; otherwise Done is centred and More is hidden.
		if (showMore)
		{
			DoneButton.transform.SetLocalX(-50f);
			MoreButton.transform.SetLocalX(50f);
		}
		else
		{
			DoneButton.transform.SetLocalX(0f);
			MoreButton.gameObject.SetActive(false);
		}

		elapsedTime = 0f;
		showHelp = false;
		Help.gameObject.SetActive(true);
		GeneralUtils.SetAlpha(Help.gameObject, 0f);

		// Counter increment paired with the decrement in OnFadeOutComplete.
		CameraDrag.Instance.EnableInput++;

		GameManager.Instance.AddBackButtonCallback(this);
	}

	void Update()
	{
		// Counts only while the doors wait for a tap; after 2 seconds the help text fades in over
		// 0.5 seconds, and only once because showHelp is then set.
		if (openClick && !showHelp)
		{
			elapsedTime += Time.deltaTime;

			if (elapsedTime >= HelpTimeFade)
			{
				showHelp = true;
				GeneralUtils.TweenAlpha(Help.gameObject, 1f, FadeOutDuration);
			}
		}
	}

	private void HandleAnimationEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (e.Data.Name.Equals("characterAppear"))
		{
			Animation.StartEnabled();
			Animation.gameObject.SetActive(true);
		}
		else if (e.Data.Name.Equals("effectScreenShake"))
		{
			ShakeScreen();
		}
		else if (e.Data.Name.Equals("characterUndim"))
		{
			float alpha = 0f;
			// Any rarity not listed falls through to the Common value.
			switch (heroData.ClassData.Rarity)
			{
			case CharacterDataManager.Rarity.Mythical:
				alpha = MythicalUndim;
				break;
			case CharacterDataManager.Rarity.Epic:
				alpha = EpicUndim;
				break;
			case CharacterDataManager.Rarity.Rare:
				alpha = RareUndim;
				break;
			case CharacterDataManager.Rarity.Uncommon:
				alpha = UncommonUndim;
				break;
			case CharacterDataManager.Rarity.Common:
			default:
				alpha = CommonUndim;
				break;
			}

			GeneralUtils.TweenAlpha(Animation.gameObject, 1f, alpha);

			// Unsubscribed once the character is undimmed, so later events from the looping door
			// animations are ignored.
			SaloonDoors.state.Event -= HandleAnimationEvent;
		}
	}

	private void HandleStartComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Removed first, otherwise every loop of the idle animation set next would run this
		// handler again.
		SaloonDoors.state.Complete -= HandleStartComplete;

		SaloonDoors.loop = true;
		SaloonDoors.AnimationName = "idleDoor";
	}

	void HandleSaloonDoorsClick ()
	{
		// Only the first click after BeginEffect continues; later clicks do nothing.
		if (openClick)
		{
			openClick = false;
            Help.gameObject.SetActive(false);

			ContinueFromClick();
		}
	}

	void ContinueFromClick()
	{
		CharacterDataManager.Rarity rarity = heroData.ClassData.Rarity;
		switch (rarity)
		{
		case CharacterDataManager.Rarity.Common:
			S13Audio.AudioManager.Instance.InvokeEvent("evt_summon_reveal_0common");
			break;
		case CharacterDataManager.Rarity.Uncommon:
			S13Audio.AudioManager.Instance.InvokeEvent("evt_summon_reveal_1uncommon");
			break;
		case CharacterDataManager.Rarity.Rare:
			S13Audio.AudioManager.Instance.InvokeEvent("evt_summon_reveal_2rare");
			break;
		case CharacterDataManager.Rarity.Epic:
			S13Audio.AudioManager.Instance.InvokeEvent("evt_summon_reveal_3epic");
			break;
		case CharacterDataManager.Rarity.Mythical:
			S13Audio.AudioManager.Instance.InvokeEvent("evt_summon_reveal_4mythical");
			break;
		}

		SaloonDoors.state.Complete += HandleTapComplete;
		SaloonDoors.loop = false;
		// The animation name is built from the enum name, e.g. "tapEpic", so the doors skeleton
		// needs one "tap" and one "idle" animation per rarity.
		SaloonDoors.AnimationName = "tap" + rarity;
	}

	private void HandleTapComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		CharacterDataManager.Rarity rarity = heroData.ClassData.Rarity;

		SaloonDoors.state.Complete -= HandleTapComplete;

		SaloonDoors.loop = true;
		SaloonDoors.AnimationName = "idle" + rarity;

		// Staggered reveal: Class starts at once, FactionRarity after 0.3 seconds, Description
		// after 0.6 seconds, and Description's completion brings in the buttons.
		GeneralUtils.TweenAlpha(Class.gameObject, 1f, FadeOutDuration);
		GeneralUtils.TweenAlpha(FactionRarity.gameObject, 1f, FadeOutDuration, true, new TweenParms().Delay(FadeOutDuration * 0.6f));
		GeneralUtils.TweenAlpha(Description.gameObject, 1f, FadeOutDuration, false, new TweenParms().Delay(FadeOutDuration * 1.2f).OnComplete(HandleTextFadeComplete));
		
		// Kills any running tweens on these transforms before starting the new scale tweens.
		HOTween.Kill(Class.transform);
		HOTween.Kill(FactionRarity.transform);
		HOTween.To(Class.transform, FadeOutDuration, new TweenParms().
			AutoKill(true).
			Prop("localScale", Vector3.one).
			Ease(EaseType.EaseOutElastic));
		HOTween.To(FactionRarity.transform, FadeOutDuration, new TweenParms().
		           AutoKill(true).
		           Delay(FadeOutDuration * 0.6f).
		           Prop("localScale", Vector3.one).
		           Ease(EaseType.EaseOutElastic));
	}

	void HandleTextFadeComplete(TweenEvent p_callbackData)
	{
		GeneralUtils.TweenAlpha(DoneButton.gameObject, 1f, FadeOutDuration);
		GeneralUtils.TweenAlpha(MoreButton.gameObject, 1f, FadeOutDuration);
		// Colliders come on only now, so neither button can be pressed while invisible.
		GeneralUtils.ToggleCollider(DoneButton.gameObject, true);
		GeneralUtils.ToggleCollider(MoreButton.gameObject, true);
	}

	void ShakeScreen()
	{
		float amount = 0f;
		switch (heroData.ClassData.Rarity)
		{
		case CharacterDataManager.Rarity.Mythical:
			amount = MythicalShake;
			break;
		case CharacterDataManager.Rarity.Epic:
			amount = EpicShake;
			break;
		case CharacterDataManager.Rarity.Rare:
			amount = RareShake;
			break;
		case CharacterDataManager.Rarity.Uncommon:
			amount = UncommonShake;
			break;
		case CharacterDataManager.Rarity.Common:
		default:
			amount = CommonShake;
			break;
		}

		for (int i = 0; i < CameraShakes.Count; i++)
		{
			CameraShakes[i].Shake(1f, amount);
		}
	}

	void StartCloseEffect()
	{
		// The doors vanish at once while the rest fades over 0.5 seconds.
		SaloonDoors.gameObject.SetActive(false);
		
		GeneralUtils.TweenAlpha(Animation.gameObject, 0f, FadeOutDuration);
		GeneralUtils.TweenAlpha(Backdrop.gameObject, 0f, FadeOutDuration);
		GeneralUtils.TweenAlpha(Class.gameObject, 0f, FadeOutDuration);
		GeneralUtils.TweenAlpha(FactionRarity.gameObject, 0f, FadeOutDuration);
		GeneralUtils.TweenAlpha(DoneButton.gameObject, 0f, FadeOutDuration);
		GeneralUtils.TweenAlpha(MoreButton.gameObject, 0f, FadeOutDuration);
		// Only the Description fade carries the callback; all fades share one duration, so
		// teardown runs once, when they end.
		GeneralUtils.TweenAlpha(Description.gameObject, 0f, FadeOutDuration, false, new TweenParms().OnComplete(OnFadeOutComplete));
	}

	private void HandleDoneClick()
	{
		StartCloseEffect();

		S13Audio.AudioManager.Instance.InvokeEvent("evt_summon_done");
	}

	private void HandleMoreClick()
	{
		// Skips the fade-out and tears down immediately before opening the hire menu.
		OnFadeOutComplete();
		TownUIManager.Instance.OpenHireMenu();
		S13Audio.AudioManager.Instance.InvokeEvent("evt_summon_done");
	}

	void OnFadeOutComplete()
	{
		gameObject.SetActive(false);

		// Undoes the increment made in BeginEffect.
		CameraDrag.Instance.EnableInput--;

		if (OnSummonComplete != null) OnSummonComplete();

		// Also removed in OnDestroy when GameManager is initialized.
		GameManager.Instance.RemoveBackButtonCallback(this);
	}
}
