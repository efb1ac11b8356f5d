/*
 * Slides a three-hero recovery panel in and out along local Y and keeps its hero slots current.
 * Init finds the team panel, hero slots and PlayMaker FSM, and subscribes to health and duel-end
 * events. Start and each additive duel end snap the panel off-screen and refresh the team.
 * ToggleShow tweens between 0 and -150, refreshing heroes before showing, and a health change
 * refreshes heroes and fires the FSM's Start event.
 */
using Holoville.HOTween;
using UnityEngine;

public class RecoverPanel : BanditsSceneSingleton<RecoverPanel> {

	private TeamPanel teamPanel;
	private RecoverPanelHero heroOne, heroTwo, heroThree;

	private PlayMakerFSM fsm;

	private const float VisiblePosition = 0f;
	private const float InvisiblePosition = -150f;

	public bool IsShown {
		get;
		private set;
	}

	/// <summary>
	/// Subscribing here means every additive duel end reruns SetData, which hides the panel again.
	/// </summary>
	protected override void Init() {
		base.Init();
		BanditsSingleton<GameManager>.Instance.OnAdditiveDuelEnd += HandleAdditiveDuelEnd;
		AssignComponents();
	}

	// Use this for initialization
	void Start() {
		SetData();
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		// Unsubscribes the hero handlers; the GameManager handler is removed only while that
		// singleton is still initialized.
		heroOne.OnHealthChange -= HandleHealthChange;
		heroTwo.OnHealthChange -= HandleHealthChange;
		heroThree.OnHealthChange -= HandleHealthChange;

		if (BanditsSingleton<GameManager>.Initialized) {
			BanditsSingleton<GameManager>.Instance.OnAdditiveDuelEnd -= HandleAdditiveDuelEnd;
		}
	}

	private void AssignComponents() {
		// The null checks let this run more than once without re-finding components or adding
		// duplicate handlers.
		if (teamPanel == null) {
			teamPanel = GeneralUtils.FindComponentInChild<TeamPanel>(gameObject, "Center/TeamPanel");
		}

		if (heroOne == null) {
			heroOne = GeneralUtils.FindComponentInChild<RecoverPanelHero>(gameObject, "Center/TeamPanel/SlicedBox/Background/Content/Anchor/HeroOne");
			heroOne.OnHealthChange += HandleHealthChange;
		}

		if (heroTwo == null) {
			heroTwo = GeneralUtils.FindComponentInChild<RecoverPanelHero>(gameObject, "Center/TeamPanel/SlicedBox/Background/Content/Anchor/HeroTwo");
			heroTwo.OnHealthChange += HandleHealthChange;
		}

		if (heroThree == null) {
			heroThree = GeneralUtils.FindComponentInChild<RecoverPanelHero>(gameObject, "Center/TeamPanel/SlicedBox/Background/Content/Anchor/HeroThree");
			heroThree.OnHealthChange += HandleHealthChange;
		}

		if (fsm == null) {
			fsm = GetComponent<PlayMakerFSM>();
		}
	}

	private void SetData() {
		// The position is set directly rather than tweened, so the panel jumps off-screen at once.
		transform.SetLocalY(InvisiblePosition);
		teamPanel.HandleTeamChange();
	}

	public void RefreshData() {
		if (heroOne.gameObject.activeInHierarchy) {
			heroOne.RefreshData();
		}

		if (heroTwo.gameObject.activeInHierarchy) {
			heroTwo.RefreshData();
		}

		if (heroThree.gameObject.activeInHierarchy) {
			heroThree.RefreshData();
		}
	}

	public void ToggleShow(bool toggle) {
		IsShown = toggle;

		if (toggle) {
			RefreshData();
			// Only y changes and x and z are kept; AutoKill discards the tween once its 0.5
			// seconds finish.
			HOTween.To(transform, 0.5f, new TweenParms()
				.AutoKill(true)
				.Prop("localPosition", new Vector3(transform.localPosition.x, VisiblePosition, transform.localPosition.z)));
		} else {
			HOTween.To(transform, 0.5f, new TweenParms()
				.AutoKill(true)
				.Prop("localPosition", new Vector3(transform.localPosition.x, InvisiblePosition, transform.localPosition.z)));
		}
	}

	private void HandleHealthChange() {
		RefreshData();
		fsm.Fsm.Event("Start");
	}

	private void HandleTownClick() {
		BanditsSingleton<ZoneManager>.Instance.ExitRegion();
		BanditsSingleton<SceneManager>.Instance.TransitionToScene("TownScene", false);
	}

	private void HandleAdditiveDuelEnd() {
		SetData();
	}
}
