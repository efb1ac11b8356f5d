/*
 * Shakes the object around the position it had when Shake was called, giving it a random offset
 * each frame.
 */
using UnityEngine;

public class ObjectShake : BanditsBehaviour
{
	#region Fields

	public float ShakeDecay;
	public float ShakeIntensity;

	float shakeDecayInternal;
	float shakeIntensityInternal;
	Vector3 originPosition;

	#endregion //Fields

	#region Methods

	void Update()
	{
		if (shakeIntensityInternal > 0)
		{
			transform.position = originPosition + Random.insideUnitSphere * shakeIntensityInternal;
			// Decay is applied per frame, not per second: intensity 1 with decay 0.1 lasts about
			// 10 frames.
			shakeIntensityInternal -= shakeDecayInternal;
		}
	}

	public void Shake(float shakeDecay, float shakeIntensity)
	{
		originPosition = transform.position;
		shakeDecayInternal = shakeDecay;
		shakeIntensityInternal = shakeIntensity;
	}

	public void Shake()
	{
		Shake(ShakeDecay, ShakeIntensity);
	}

	#endregion //Methods
}
