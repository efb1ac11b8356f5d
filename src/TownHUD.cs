/*
 * Recenters the HUD on x and y when created, keeping its depth.
 */
using UnityEngine;

public class TownHUD : BanditsBehaviour {
	#region Initialization
	private void Awake() {
		transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
	}
	#endregion
}
