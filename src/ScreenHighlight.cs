/*
 * Shows a tutorial overlay that frames one rectangle of the screen with four corner pieces and
 * points at it with either an arrow or a looping drag-gesture finger. The GameObject overloads of
 * Highlight and DragHighlight copy the target's layer onto the overlay, take missing sizes from
 * the target's BoxCollider, and forward world positions to the Vector2 overloads. Both Vector2
 * overloads call SetupSpotlight to activate and place the frame, then enable one pointer and
 * disable the other. While shown, the overlay is registered with GameManager's back-button
 * callbacks; RemoveHighlight hides it and unregisters it.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Holoville.HOTween;

public class ScreenHighlight : BanditsSceneSingleton<ScreenHighlight> {
	/// <summary>
	/// Seconds the finger takes to slide from start to end when no dragTime is given.
	/// </summary>
	private const float DefaultDragTime = 1;
	/// <summary>
	/// Pause in seconds between the stages of the finger animation.
	/// </summary>
	private const float WaitTime = 0.5f;
	
	public GameObject Container;
	public GameObject Spotlight;
	public SkeletonAnimation Arrow;
	public tk2dSprite Finger;
	public GameObject TopLeft;
	public GameObject TopRight;
	public GameObject BottomLeft;
	public GameObject BottomRight;
	
	private int startingLayer;
	private Vector3 FingerStartPosition;
	private Vector3 FingerEndPosition;
	/// <summary>
	/// Slide duration that FingerAnimation reads on every loop.
	/// </summary>
	private float CurrentDragTime;
	
	#region Monobehaviors
	/// <summary>
	/// Centres the overlay on its parent in x and y, keeping depth, and hides it until a highlight
	/// is requested.
	/// </summary>
	void Start() {
		transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
		
		gameObject.SetActive(false);
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		// The callback is removed only while GameManager still exists during teardown.
		if (BanditsSingleton<GameManager>.Initialized) {
			BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
		}
	}
	#endregion
	
	#region Highlight Functionality

	public void Highlight(GameObject highlightObject,
	               bool blockInput = true,
	               Vector2 arrowOffset = default(Vector2),
	               bool arrowFlipX = false,
	               bool arrowFlipY = false,
	               Vector2 arrowScale = default(Vector2),
	               Vector2 spotlightOffset = default(Vector2),
	               Vector2 spotlightSize = default(Vector2),
	               bool matchLayer = false) {
		
		// Puts the whole overlay on the highlighted object's layer.
		GameObjectExtensions.SetLayerRecursively(gameObject, highlightObject.layer);

		BoxCollider boxCollider = highlightObject.GetComponent<Collider>() as BoxCollider;

		// An explicit spotlightSize wins; otherwise the BoxCollider size is used. With neither,
		// the size stays zero and the frame collapses to a point.
		if (spotlightSize != Vector2.zero || boxCollider == null) {
			Highlight(highlightObject.transform.position, blockInput,
			    arrowOffset, arrowFlipX, arrowFlipY, arrowScale,
			    spotlightOffset, spotlightSize);
		} else {
			Highlight(highlightObject.transform.position, blockInput,
			    arrowOffset, arrowFlipX, arrowFlipY, arrowScale,
			    spotlightOffset, boxCollider.size);
		}
	}
	
	public void Highlight(Vector2 position,
	               bool blockInput = true,
	               Vector2 arrowOffset = default(Vector2),
	               bool arrowFlipX = false,
	               bool arrowFlipY = false,
	               Vector2 arrowScale = default(Vector2),
	               Vector2 spotlightOffset = default(Vector2),
	               Vector2 spotlightSize = default(Vector2)) {
		
		// advance init spotlight
		SetupSpotlight(position, blockInput, spotlightOffset, spotlightSize);
		
		// turn off finger
		Finger.gameObject.SetActive(false);
		Arrow.gameObject.SetActive(true);
		// The arrow sits at the spotlight's half-size point plus arrowOffset, keeping its own
		// depth. Example: size (100, 40) and offset (10, 0) give local (60, 20).
		Arrow.transform.localPosition = new Vector3(spotlightSize.x * 0.5f, spotlightSize.y * 0.5f, 0) + new Vector3(arrowOffset.x, arrowOffset.y, Arrow.transform.localPosition.z);
		
		// A zero arrowScale means unscaled.
		if (arrowScale == default(Vector2)) {
			Arrow.transform.localScale = new Vector3(1, 1, 1);
		} else {
			Arrow.transform.localScale = new Vector3(arrowScale.x, arrowScale.y, 1);
		}
		
		float x = Arrow.transform.localScale.x;
		float y = Arrow.transform.localScale.y;
		// Flipping negates the chosen scale, so a scale of (2, 1) with arrowFlipX becomes (-2, 1).
		if (arrowFlipX) {
			x *= -1;
		}
		if (arrowFlipY) {
			y *= -1;
		}
		Arrow.transform.localScale = new Vector3(x, y, 1);
		
		// Registered with no action; RemoveHighlight and OnDestroy remove it.
		BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, null);
	}
	
	public void DragHighlight(GameObject highlightObject,
	                   GameObject targetObject,
	                   bool blockInput = true,
	                   float dragTime = DefaultDragTime,
	                   Vector2 fingerOffsetStart = default(Vector2),
	                   Vector2 fingerOffsetEnd = default(Vector2),
	                   Vector2 spotlightOffset = default(Vector2),
	                   Vector2 spotlightSize = default(Vector2),
	                   Vector2 targetSize = default(Vector2),
	                   bool matchLayer = false) {
		
		GameObjectExtensions.SetLayerRecursively(gameObject, highlightObject.layer);

		BoxCollider boxCollider = highlightObject.GetComponent<Collider>() as BoxCollider;

		// Zero sizes are filled from BoxColliders when present, so explicit sizes take priority.
		if (spotlightSize == Vector2.zero && boxCollider != null) {
			spotlightSize = boxCollider.size;
		}

		BoxCollider targetCollider = targetObject.GetComponent<Collider>() as BoxCollider;

		if (targetSize == Vector2.zero && targetCollider != null) {
			targetSize = targetCollider.size;
		}

		DragHighlight(highlightObject.transform.position, targetObject.transform.position, blockInput, dragTime, fingerOffsetStart, fingerOffsetEnd, spotlightOffset, spotlightSize, targetSize);
	}
	
	public void DragHighlight(Vector2 positionStart,
	                   Vector2 positionEnd,
	                   bool blockInput = true,
	                   float dragTime = DefaultDragTime,
	                   Vector2 fingerOffsetStart = default(Vector2),
	                   Vector2 fingerOffsetEnd = default(Vector2),
	                   Vector2 spotlightOffset = default(Vector2),
	                   Vector2 spotlightSize = default(Vector2),
	                   Vector2 targetSize = default(Vector2)) {
		
		// advance init spotlight
		SetupSpotlight(positionStart, blockInput, spotlightOffset, spotlightSize);
		
		// setup scripts for animating finger
		CurrentDragTime = dragTime;
		Arrow.gameObject.SetActive(false);
		Finger.gameObject.SetActive(true);
		// The finger starts at the spotlight's lower-right corner plus fingerOffsetStart. Example:
		// a spotlight at (0, 0) with size (100, 40) gives (50, -20). The spotlight's final
		// position is used, so spotlightOffset also shifts the finger.
		FingerStartPosition = new Vector3(Spotlight.transform.position.x, Spotlight.transform.position.y, 0)
			+ new Vector3(spotlightSize.x * 0.5f, -spotlightSize.y * 0.5f, 0)
				+ new Vector3(fingerOffsetStart.x, fingerOffsetStart.y, Finger.transform.position.z);
		
		// The end point is the target's lower-right corner plus fingerOffsetEnd, with z taken from
		// the finger's current depth.
		FingerEndPosition = new Vector3(positionEnd.x, positionEnd.y, 0)
			+ new Vector3(targetSize.x * 0.5f, -targetSize.y * 0.5f, 0)
				+ new Vector3(fingerOffsetEnd.x, fingerOffsetEnd.y, Finger.transform.position.z);
		
		StartCoroutine(FingerAnimation());
		
		BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, null);
	}
	
	/// <summary>
	/// Repeats forever: rest at the start, press, slide for CurrentDragTime, hold, release. With
	/// defaults one cycle lasts 0.5 + 0.5 + 1 + 0.5 + 0.5 = 3 s. It ends only when stopped or when
	/// the overlay is deactivated, which halts its coroutines.
	/// </summary>
	private IEnumerator FingerAnimation() {
		while (true) {
			// reset position
			Finger.transform.position = FingerStartPosition;
			Finger.SetSprite("hand");
			yield return new WaitForSeconds(WaitTime);
			
			// press finger
			Finger.SetSprite("handDown");
			yield return new WaitForSeconds(WaitTime);
			
			// slide finger
			HOTween.To(Finger.transform,
			           CurrentDragTime,
			           new TweenParms()
			    		.AutoKill(true)
			    		.Prop("position", FingerEndPosition));
			
			yield return new WaitForSeconds(CurrentDragTime);
			
			// finger up
			HOTween.Kill (Finger.transform);
			yield return new WaitForSeconds(WaitTime);
			
			// show finger not pressed
			Finger.SetSprite("hand");
			yield return new WaitForSeconds(WaitTime);
		}
	}
	
	/// <summary>
	/// The spotlight goes to position plus offset, then the four pieces are placed on the corners
	/// of a spotlightSize rectangle around it. Example: spotlight (10, 20) and size (100, 40) give
	/// corners at x -40 and 60, y 0 and 40.
	/// </summary>
	private void SetupSpotlight(Vector2 position,
	                            bool blockInput = true,
	                            Vector2 spotlightOffset = default(Vector2),
	                            Vector2 spotlightSize = default(Vector2)) {
		gameObject.SetActive(true);
		
		Spotlight.transform.position = new Vector3(position.x, position.y, Spotlight.transform.position.z) + new Vector3(spotlightOffset.x, spotlightOffset.y, 0);
		
		Vector3 spotlightPos = Spotlight.transform.position;
		
		Vector2 TopLeftPos = new Vector2(spotlightPos.x - (spotlightSize.x * 0.5f), spotlightPos.y + (spotlightSize.y * 0.5f));
		Vector2 TopRightPos = new Vector2(spotlightPos.x + (spotlightSize.x * 0.5f), spotlightPos.y + (spotlightSize.y * 0.5f));
		Vector2 BottomLeftPos = new Vector2(spotlightPos.x - (spotlightSize.x * 0.5f), spotlightPos.y - (spotlightSize.y * 0.5f));
		Vector2 BottomRightPos = new Vector2(spotlightPos.x + (spotlightSize.x * 0.5f), spotlightPos.y - (spotlightSize.y * 0.5f));
		
		// Each piece takes the corner assigned here: TopLeft the bottom-left point, BottomLeft the
		// bottom-right, BottomRight the top-right, TopRight the top-left.
		TopLeft.transform.position = new Vector3(BottomLeftPos.x, BottomLeftPos.y, TopLeft.transform.position.z);
		BottomLeft.transform.position = new Vector3(BottomRightPos.x, BottomRightPos.y, BottomLeft.transform.position.z);
		BottomRight.transform.position = new Vector3(TopRightPos.x, TopRightPos.y, BottomRight.transform.position.z);
		TopRight.transform.position = new Vector3(TopLeftPos.x, TopLeftPos.y, TopRight.transform.position.z);
		
		// blockInput is passed as the on/off state to ToggleCollider for the overlay object.
		if (blockInput) {
			GeneralUtils.ToggleCollider(gameObject, true);
		} else {
			GeneralUtils.ToggleCollider(gameObject, false);
		}
	}
	
	/// <summary>
	/// Kills any finger slide, hides the overlay (which also halts its coroutines) and unregisters
	/// the back-button callback.
	/// </summary>
	public void RemoveHighlight() {
		HOTween.Kill(Finger.transform);
		StopCoroutine("FingerAnimation");
		gameObject.SetActive(false);
		
		BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
	}
	
	#endregion
}
