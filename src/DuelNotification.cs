/*
 * Shows a floating duel label, such as a damage or heal number, "Miss" or a status description, by
 * playing a Spine animation on this object. One of the SetData overloads picks the text, material,
 * colour and animation name, so it must run before PlayNotification starts that animation. A
 * "fadeStart" event in the animation tweens NotificationAlpha to zero and copies it into the main
 * text's alpha. Animation completion raises OnNotifyComplete.
 */
using Spine;
using Holoville.HOTween;
using I2.Loc;
using System;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(SkeletonAnimation))]
public class DuelNotification : BanditsBehaviour
{
	public delegate void DuelNotifyDelegate(DuelNotification notification);

	public TextMeshPro TextMesh;

	public TextMeshPro TextMesh2;

	public Material Red;

	public Material Blue;

	public Material Green;

	public Material Purple;

	public Material Yellow;

	private SkeletonAnimation skeletonAnimation;

	private string animationName;

	private float fontSize;

	public float NotificationAlpha { get; set; }

	public event DuelNotification.DuelNotifyDelegate OnNotifyComplete;

	private void Awake()
	{
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		skeletonAnimation.timeScale = 1.5f;
		// Caches the starting font size so critical-hit growth in SetData is measured from this
		// base.
		fontSize = TextMesh.fontSize;
	}

	public void SetData(StatusBar.GeneralAction action)
	{
		if (action.Type == StatusBar.ActionType.Miss)
		{
			TextMesh.fontMaterial = Red;
			TextMesh.color = Color.red;
			animationName = "numbersBuff";
			TextMesh.text = "Miss";
			TextMesh2.gameObject.SetActive(false);
		}
		else if (action.Type == StatusBar.ActionType.Modify)
		{
			TextMesh.fontMaterial = Blue;
			TextMesh.color = Color.white;
			animationName = "numbersBuff";
			TextMesh.text = action.Text;
			TextMesh2.gameObject.SetActive(false);
		}
		else if (this.OnNotifyComplete != null)
		{
			this.OnNotifyComplete(this);
		}
	}

	public void SetData(BaseEffect baseEffect, StatusBar.StatusAction action)
	{
		// A change that is neither Buff nor Debuff keeps whatever material the text already had.
		if (baseEffect.EffectData.Change == CharacterDataManager.Change.Buff)
		{
			TextMesh.fontMaterial = Blue;
		}
		else if (baseEffect.EffectData.Change == CharacterDataManager.Change.Debuff)
		{
			TextMesh.fontMaterial = Purple;
		}
		TextMesh.color = Color.white;
		animationName = "numbersBuff";
		TextMesh2.gameObject.SetActive(false);
		if (action.Type == StatusBar.ActionType.Status)
		{
			// The text comes from the effect's type and its spell parameters.
			TextMesh.text = BanditsSingleton<CharacterDataManager>.Instance.FindEffectDescription(baseEffect.EffectData.Type, baseEffect.spellData.Params);
		}
		else if (action.Type == StatusBar.ActionType.Miss)
		{
			TextMesh.text = "Miss";
		}
		else if (this.OnNotifyComplete != null)
		{
			this.OnNotifyComplete(this);
		}
	}

	public void SetData(Hero.HealthModifierData healthData)
	{
		if (healthData.Modifier == Hero.HealthModifier.Heal || healthData.Modifier == Hero.HealthModifier.HealOverTime)
		{
			TextMesh.fontMaterial = Green;
			TextMesh.color = Color.white;
		}
		else
		{
			TextMesh.fontMaterial = Red;
			TextMesh.color = Color.red;
		}
		if (healthData.Type == Hero.HealthModifierType.Miss)
		{
			animationName = "numbersBuff";
			TextMesh.text = "Miss";
			TextMesh2.gameObject.SetActive(false);
			return;
		}
		if (healthData.Type == Hero.HealthModifierType.Critical)
		{
			animationName = "numbersCritical";

            S13Audio.AudioManager.Instance.PlayAudio("sfx_critical_hit");

            // Critical numbers are raised 15 units, and the world shakes only when Delta is
            // negative, meaning damage rather than healing.
            transform.SetLocalY(transform.localPosition.y + 15f);
			if (healthData.Delta < 0)
			{
				BanditsSingleton<DuelUIManager>.Instance.WorldObjectShake.Shake();
			}
		}
		else
		{
			animationName = "numbersBuff";
		}
		// The absolute value drops the sign, so a Delta of -42 shows as "42".
		TextMesh.text = Mathf.Abs(healthData.Delta).ToString();
		float maxFontSize = fontSize * 1.85f;
		float strength = healthData.Strength;
		// Strength above 1 enlarges the text, capped at 2. With a base size of 10 the maximum is
		// 18.5; strength 1.5 adds 8.5 × 0.75 = 6.375, giving 16.375, and strength 2 gives 18.5.
		if (strength > 1f)
		{
            if (strength > 2f)
            {
                strength = 2f;
            }
			float fontGrowth = (maxFontSize - fontSize) * (strength * 0.5f);
			TextMesh.fontSize = fontSize + fontGrowth;
		}
		// The second line shows the faction bonus label only when the bonus is non-zero.
		if (healthData.FactionBonus > 0f)
		{
			TextMesh2.fontMaterial = Yellow;
			TextMesh2.text = ScriptLocalization.DuelUI.FactionBonusLarger;
		}
		else if (healthData.FactionBonus < 0f)
		{
			TextMesh2.fontMaterial = Yellow;
			TextMesh2.text = ScriptLocalization.DuelUI.FactionBonusSmaller;
		}
		else
		{
			TextMesh2.gameObject.SetActive(false);
		}
	}

    public void PlayNotification()
    {
        NotificationAlpha = 255f;
        // Handlers are attached before the animation is set, so its events and completion reach
        // this object.
        skeletonAnimation.state.Complete += HandleAnimationComplete;
        skeletonAnimation.state.Event += HandleAnimationEvent;
        skeletonAnimation.AnimationName = animationName;
        skeletonAnimation.skeleton.SetToSetupPose();
        skeletonAnimation.Update(0f);
    }

	private void HandleAnimationEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (e.Data.Name.Equals("fadeStart"))
		{
			// Unsubscribing here makes the fade start only once per play.
			skeletonAnimation.state.Event -= HandleAnimationEvent;
			// HOTween finds the property by its name string, so renaming NotificationAlpha would
			// break the fade.
			HOTween.To(this, 0.2f, new TweenParms().AutoKill(autoKillOnComplete: true).Prop("NotificationAlpha", 0f)
				.OnUpdate(UpdateTextAlpha));
		}
	}

	private void UpdateTextAlpha(TweenEvent p_callbackData)
	{
		// Only the main text fades; TextMesh2 keeps its colour.
		TextMesh.color = new Color(TextMesh.color.r, TextMesh.color.g, TextMesh.color.b, NotificationAlpha);
	}

	private void HandleAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (this.OnNotifyComplete != null)
		{
			this.OnNotifyComplete(this);
		}
	}
}
