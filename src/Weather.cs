/*
 * Runs two weather effects on top of WeatherEffect. Lightning sets a sprite to a random opacity
 * and fades it out with a HOTween tween, repeating after random delays: StartEffect,
 * PrepareFlashEffect, a delayed CreateFlashEffect, then the tween's completion calls
 * PrepareFlashEffect again. Rain plays and stops two particle systems alongside the base effect.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class LightningEffect : WeatherEffect {

	[Space(10f)]
	public tk2dTiledSprite Sprite;
	public float MinimumStrength;
	public float MaximumStrength;

	[Space(10f)]
	public float MinimumDelta;
	public float MaximumDelta;

	[Space(10f)]
	public int NumberOfFlashes;
	private int flashTotal;

	public override bool Loop {
		get {
			// Once a flash has fired, Loop reports false whatever the base value is.
			if (flashTotal > 0) return false;
			return base.Loop;
		}
	}

	// ===========================================================
	// Methods for/from SuperClass/Interfaces
	// ===========================================================

	public override void StartEffect() {

		base.StartEffect();

		// Reset so a restarted effect counts its flashes from zero.
		flashTotal = 0;

		PrepareFlashEffect();
	}

	public override void StopEffect() {
		base.StopEffect();
	}

	// ===========================================================
	// Methods
	// ===========================================================

	private void PrepareFlashEffect() {
		if (isEffectActive) {
			// With NumberOfFlashes 3, the check after the third flash sees flashTotal 3 and stops
			// the effect; negative counts stop it at once.
			if ((NumberOfFlashes > 0 && flashTotal < NumberOfFlashes) || (NumberOfFlashes == 0)) {
				Invoke("CreateFlashEffect", Random.Range(MinimumDelta, MaximumDelta));
			}
			else StopEffect();
		}
		else StopEffect();
	}

	private void CreateFlashEffect() {

        if (isEffectActive) {
            ++flashTotal;

            var strength = Random.Range(MinimumStrength, MaximumStrength);

            Sprite.color = new Color(1f, 1f, 1f, strength);

            // A half-second fade to transparent, and its completion schedules the next flash.
            HOTween.To(
				Sprite,
				0.5f,
				new TweenParms()
					.Prop("color", new Color(1f, 1f, 1f, 0f))
					.OnComplete(HandleFlashComplete)
            );
        }
	}

	private void HandleFlashComplete(TweenEvent p_callbackData) {
		PrepareFlashEffect();
	}
}

public class RainEffect : WeatherEffect {

    [Space(10f)]
    public ParticleSystem Rain;
    public ParticleSystem Splatters;

	// ===========================================================
	// Methods for/from SuperClass/Interfaces
	// ===========================================================

	public override void StartEffect() {
		base.StartEffect();
        Rain.Play();
        Splatters.Play();
	}

	public override void StopEffect() {
		base.StopEffect();
        Rain.Stop();
        Splatters.Stop();
	}
}
