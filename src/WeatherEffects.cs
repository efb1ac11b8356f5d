/*
 * Looks up weather effects by GameObject name in the public Effects list and starts or stops them,
 * doing nothing when no name matches.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Holoville.HOTween;

public class WeatherEffects : BanditsSceneSingleton<WeatherEffects> {
	public List<WeatherEffect> Effects;

	protected override void Init() {
		base.Init();
	}

	public void StartEffect(string effectName) {
		WeatherEffect effect = FindEffect(effectName);

		if (effect == null) {
			return;
		}

		effect.StartEffect();
	}

	public void StopEffect(string effectName) {
		WeatherEffect effect = FindEffect(effectName);

		if (effect == null) {
			return;
		}

		effect.StopEffect();
	}

	public WeatherEffect FindEffect(string effectName) {
		// Returns the first exact, case-sensitive name match, or null.
		return Effects.Find(x => x.name.Equals(effectName));
	}
}
