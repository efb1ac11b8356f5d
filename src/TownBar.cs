/*
 * Displays the town level and XP progress, animating the bar when XP changes and stepping through
 * each level-up. CacheLevel and CacheValue hold what is currently shown and lag behind
 * PlayerManager while a tween runs. When the player's level is ahead, the bar fills to full, the
 * level advances, the value resets to zero and a new tween starts, repeating until the shown level
 * catches up.
 */
using Holoville.HOTween;
using UnityEngine;

public class TownBar : BanditsBehaviour
{
	public TMPro.TextMeshPro levelText;
	public TMPro.TextMeshPro xpText;
	public tk2dClippedSprite clippedSprite;

	private bool tweenComplete;

	#region Unity Event Functions
	void Start()
	{
		PlayerManager.Instance.XPChange += XPChange;

		CacheLevel = PlayerManager.Instance.TownLevel;
		CacheValue = PlayerManager.Instance.TownXP;

		XPChange(CacheValue);
	}

	void OnDestroy()
	{
		if(PlayerManager.Initialized)
			PlayerManager.Instance.XPChange -= XPChange;
	}
	#endregion

	#region Private Methods
	private void XPChange(int newAmount)
	{
		// Equal values leave nothing to animate, so the text and clip are set directly; Start
		// relies on this by passing CacheValue itself.
		if(CacheValue == newAmount)
		{
			UpdateXP();
			UpdateLevel();

			clippedSprite.clipTopRight = new Vector2((float)CacheValue / (float)BanditsUtils.TownXPForLevel(CacheLevel), 1);
		}
		else
			CreateTween();
	}

	private void CreateTween()
	{
		int targetValue = BanditsUtils.TownXPForLevel(CacheLevel);
		int newValue;

		if(PlayerManager.Instance.TownLevel > CacheLevel)
		{
			newValue = targetValue;
			tweenComplete = false;
		}
		else
		{
			newValue = PlayerManager.Instance.TownXP;
			tweenComplete = true;
		}

		HOTween.Kill(this);

		// SpeedBased makes the second argument a speed. At targetValue * 0.675 units per second, a
		// whole level fills in about 1.48 s; for example, 200 XP moves at 135 per second. This
		// matches the clip tween's 0.675 per second. The property is found by the name
		// "CacheValue", so renaming it breaks the tween.
		HOTween.To(this, targetValue * 0.675f, new TweenParms().AutoKill(true).SpeedBased().Prop("CacheValue",
			newValue).Ease(EaseType.EaseOutQuad).OnUpdate(UpdateXP));

		HOTween.Kill(clippedSprite);

		// Only this tween reports completion, and that completion drives the next level step.
		HOTween.To(clippedSprite, 0.675f, new TweenParms().AutoKill(true).SpeedBased().Prop("clipTopRight",
			new Vector2((float)newValue / (float)targetValue, 1)).Ease(EaseType.EaseOutQuad).OnComplete(HandleTweenComplete));
	}

	private void HandleTweenComplete()
	{
		if(!tweenComplete)
		{
			CacheLevel++;
			CacheValue = 0;

			XPChange(CacheValue);

			CreateTween();
		}
	}

	private void UpdateLevel()
	{
		if(levelText == null)
			return;

		levelText.SetText("{0}", CacheLevel);
	}

	private void UpdateXP()
	{
		if(xpText == null)
			return;

		float percentage = ((float)CacheValue / (float)BanditsUtils.TownXPForLevel(CacheLevel)) * 100f;

		xpText.SetText("{0}%", (int)percentage);
	}
	#endregion

	#region Complex Getters & Setters
	public int CacheValue
	{
		get;
		set;
	}

	public int CacheLevel
	{
		get;
		set;
	}
	#endregion
}
