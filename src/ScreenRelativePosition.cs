/*
 * Places its object at a fraction of the camera's visible extents, and runs in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenRelativePosition : BanditsBehaviour {
	public tk2dCamera Camera;
	public float RelativeX;			// 0 is center, right is positive, left is negative
	public float RelativeY;			// 0 is center, up is positive, down is negative
	

	/// <summary>
	/// A positive factor scales the max extent, a negative one scales the min extent by the
	/// factor's magnitude, and zero leaves that axis unchanged. Example: xMin -480 and RelativeX
	/// -0.5 give x -240.
	/// </summary>
	void Refresh() {
		if (Camera == null) {
			return;
		}
		
		float x = transform.localPosition.x;
		float y = transform.localPosition.y;

		if (RelativeX > 0) {
			x = (Camera.ScreenExtents.xMax * RelativeX);
		} else if (RelativeX < 0) {
			x = (Camera.ScreenExtents.xMin * -RelativeX);
		}

		if (RelativeY > 0) {
			y = (Camera.ScreenExtents.yMax * RelativeY);
		} else if (RelativeY < 0) {
			y = (Camera.ScreenExtents.yMin * -RelativeY);
		}

		transform.SetLocalX(x);
		transform.SetLocalY(y);
	}

	#region Properties

	/// <summary>
	/// Recomputes the position on every read before returning it.
	/// </summary>
	public Vector3 Position {
		get {
			Refresh();
			return transform.localPosition;
		}
	}
	#endregion
}
