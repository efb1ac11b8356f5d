/*
 * Rescales a scrollable area's visible length on start so it covers the same share of the screen
 * height or width as in the authored layout. It stores that result so ResetVisibleLength can undo
 * overrides.
 */
using UnityEngine;

public class ScrollableAreaLengthModifier : MonoBehaviour
{
	public enum Dimension
	{
		ScreenWidth,
		ScreenHeight
	}

	public tk2dCamera Camera;

	public int screenSize = 320;

	public Dimension dimension = Dimension.ScreenHeight;

	private tk2dUIScrollableArea scrollableArea;

	private float origLength;

	private void Start()
	{
		if (Camera == null)
		{
			Camera = tk2dCamera.Instance;
		}
		scrollableArea = GetComponent<tk2dUIScrollableArea>();
		float visibleAreaLength = scrollableArea.VisibleAreaLength;
		// Authored length as a share of the reference size: 160 against 320 gives 0.5, so a
		// 480-tall screen yields 240.
		float screenRatio = visibleAreaLength / screenSize;
		if (dimension == Dimension.ScreenHeight)
		{
			scrollableArea.VisibleAreaLength = Camera.ScreenExtents.height * screenRatio;
		}
		else
		{
			scrollableArea.VisibleAreaLength = Camera.ScreenExtents.width * screenRatio;
		}
		origLength = scrollableArea.VisibleAreaLength;
	}

	public void SetVisibleLength(float length)
	{
		scrollableArea.VisibleAreaLength = length;
	}

	public void ResetVisibleLength()
	{
		scrollableArea.VisibleAreaLength = origLength;
	}
}
