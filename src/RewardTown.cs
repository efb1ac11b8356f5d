/*
 * Runs the town-XP step of the reward sequence as a small state machine. SetData prepares the XP
 * gain and the level-up flag, and each PlayData call then moves one stage on: slide-in, then XP
 * bar, then the optional level-up effect. The tween and XP-bar callbacks also move the state
 * forward, and IsActive stays true until the state returns to None.
 */
using I2.Loc;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class RewardTown : RewardPage
{
	public RewardTownXP TownBar;
	public int townXPGain;
	public bool townLevelUp;

	public enum State
	{
		None,
		ToSlideIn,
		SlidingIn,
		ToXPGain,
		GainingXP,
		ToLevelUp,
	}
	public State state = State.None;

	public bool IsActive
	{
		get
		{
			return state != State.None;
		}
	}

	public void SetData()
	{
		gameObject.SetActive(true);

		// The gain is looked up by the current mastery's integer value in the region's per-mastery
		// table.
		townXPGain = BanditsSingleton<GameManager>.Instance.Region.TownXPPerMastery[
			(int)BanditsSingleton<GameManager>.Instance.CurrentMastery
		];

		state = State.ToSlideIn;

		// This is read before TownBar.SetData, so the comparison after that call shows whether the
		// call raised the town level.
		int oldTownLevel = BanditsSingleton<PlayerManager>.Instance.TownLevel;

		TownBar.SetData(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile, townXPGain);

		townLevelUp = oldTownLevel < BanditsSingleton<PlayerManager>.Instance.TownLevel;
	}

	public override void PlayData()
	{
		base.PlayData();

		switch (state)
		{
			case State.ToSlideIn:
				state = State.SlidingIn;

				// The panel starts 500 units to the right and eases back to the origin over half a
				// second.
				transform.localPosition = new Vector3(500f, 0f, 0f);
				HOTween.To(transform, 0.5f, new TweenParms()
					.AutoKill(true)
					.Ease(EaseType.EaseOutExpo)
					.Prop("localPosition", new Vector3(0f,0f,0f))
					.OnComplete(OnSlideComplete)
				);

				break;
			case State.ToXPGain:
				state = State.GainingXP;
				TownBar.OnExpComplete += OnPlayXPComplete;
				TownBar.PlayData();

				break;

			// A PlayData call while the bar is still animating skips the bar to its end.
			case State.GainingXP:
				TownBar.JumpToFinish();

				break;
			case State.ToLevelUp:
				state = State.None;

				if (townLevelUp)
				{
					BanditsSingleton<RegionOverLayer>.Instance.gameObject.SetActive(false);
					BanditsSingleton<TownLevel>.Instance.gameObject.SetActive(true);
					BanditsSingleton<TownLevel>.Instance.StartEffect(BanditsSingleton<PlayerManager>.Instance.TownLevel);
					this.gameObject.SetActive(false);
				}

				break;
			default:
				break;
		}
	}


	void OnSlideComplete()
	{
		state = State.ToXPGain;
		PlayData();
	}

	void OnPlayXPComplete()
	{
		// Removing the handler here stops later runs from adding it a second time.
		TownBar.OnExpComplete -= OnPlayXPComplete;
		state = townLevelUp ? State.ToLevelUp : State.None; // If townLevelUp == false, it get back to normal behaviour.
	}
}
