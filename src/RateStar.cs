/*
 * A star icon that swaps between filled and empty sprites on request and raises OnClick with
 * itself when its click handler runs.
 */
using UnityEngine;

public class RateStar : BanditsBehaviour {
	#region Vairables
	/// <summary>
	/// Initialized with an empty delegate so raising it never needs a null check.
	/// </summary>
	public event RateStarDelegate OnClick = delegate { };
	private tk2dSprite sprite;
	#endregion

	#region Delegates
	public delegate void RateStarDelegate(RateStar rateStar);
	#endregion

	#region Initialization
	private void Awake() {
		AssignComponents();
	}
	#endregion

	#region Components
	private void AssignComponents() {
		if (sprite == null) { sprite = GetComponent<tk2dSprite>(); }
	}
	#endregion

	#region Star
	public void ToggleStar(bool toggle) {
		if (toggle) {
			sprite.SetSprite("starRateFill");
		}
		else {
			sprite.SetSprite("starRateEmpty");
		}
	}
	#endregion

	#region Button
	private void HandleClick() {
		OnClick(this);
	}
	#endregion
}
