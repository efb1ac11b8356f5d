/*
 * Makes the object bob forever: one looping sequence moves it 5 units down and back, and another
 * shrinks it to 0.9 scale and back. Each half takes 0.5 seconds, and both sequences are killed on
 * destroy.
 */
using UnityEngine;
using Holoville.HOTween;

public class HeroMarker : BanditsBehaviour
{
	private const float Offset = 5f;
    private const float ScaleDown = 0.9f;
    private const float Duration = 0.5f;

	private Sequence sequenceOne;
	private Sequence sequenceTwo;
	
	void Start()
	{
		// The starting height is read once, so every loop returns to it. The scale loop returns to
		// Vector3.one rather than to the object's starting scale.
		float yVal = transform.localPosition.y;
		sequenceOne = new Sequence();
        sequenceOne.Append(HOTween.To(transform, Duration, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(transform.localPosition.x, yVal - Offset, transform.localPosition.z))));
		sequenceOne.Append(HOTween.To(transform, Duration, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(transform.localPosition.x, yVal, transform.localPosition.z))));
		sequenceOne.loops = -1;
		sequenceOne.Play();
		
		sequenceTwo = new Sequence();
        sequenceTwo.Append(HOTween.To(transform, Duration, new TweenParms().AutoKill(true).Prop("localScale", new Vector3(ScaleDown, ScaleDown, ScaleDown))));
		sequenceTwo.Append(HOTween.To(transform, Duration, new TweenParms().AutoKill(true).Prop("localScale", Vector3.one)));
		sequenceTwo.loops = -1;
		sequenceTwo.Play();
	}
	
	void OnDestroy()
	{
        if (sequenceOne != null) sequenceOne.Kill();
        if (sequenceTwo != null) sequenceTwo.Kill();
	}
}
