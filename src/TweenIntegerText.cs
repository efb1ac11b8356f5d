/*
 * Counts a TextMeshPro number up or down by tweening the Cache property and writing it to the text
 * on each update; Finish jumps straight to the target. OnTweenComplete is raised both on normal
 * completion and on Finish.
 */
using Holoville.HOTween;
using UnityEngine;

[RequireComponent(typeof(TMPro.TextMeshPro))]
public class TweenIntegerText : BanditsBehaviour
{
	public delegate void TweenIntegerTextDelegate();
	public event TweenIntegerTextDelegate OnTweenComplete;

	private TMPro.TextMeshPro textMesh;
	private int TargetAmount;
	private float Interval;

	#region Complex Getters & Setters
	public int Cache
	{
		get;
		set;
	}
	#endregion

	#region Unity Event Functions
	void Awake()
	{
		textMesh = GetComponent<TMPro.TextMeshPro>();
	}
	#endregion

	#region Public Methods
	public void SetTween(int targetAmount, float interval)
	{
		TargetAmount = targetAmount;
		Interval = interval;
	}

	public void Play()
	{
		// Cache is found by name and the tween starts from its current value, so consecutive plays
		// continue from where the last one stopped.
		HOTween.To(this, Interval, new TweenParms().AutoKill(true).Prop("Cache", TargetAmount).OnUpdate(HandleUpdate).OnComplete(HandleComplete));
	}

	public void TweenToTarget(int targetAmount, float interval)
	{
		SetTween(targetAmount, interval);
		Play();
	}

	public void Finish()
	{
		HOTween.Kill(this);

		textMesh.text = TargetAmount.ToString();

		if(OnTweenComplete != null)
			OnTweenComplete();
	}
	#endregion

	#region Private Methods
	private void HandleUpdate()
	{
		if(textMesh == null)
			return;

		textMesh.text = Cache.ToString();
	}

	private void HandleComplete()
	{
		if(OnTweenComplete != null)
			OnTweenComplete();
	}
	#endregion
}
