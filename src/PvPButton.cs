/*
 * Mirrors the player's token count on a button: a fill sprite is clipped to the ratio of amount to
 * capacity, and an alert sprite shows when tokens are full, updated from the player manager's
 * resource-change event.
 */
using UnityEngine;

public class PvPButton : BanditsBehaviour {
	#region Variables
	[SerializeField] private tk2dClippedSprite buttonFill;
	[SerializeField] private tk2dSprite buttonAlert;
	#endregion

	#region Initialization
	private void Start() {
		BanditsSingleton<PlayerManager>.Instance.ResourceChange += HandleResourceChange;
		int tokenResourceID = BanditsSingleton<ResourceDataManager>.Instance.TokenID;
		HandleResourceChange(tokenResourceID, BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(tokenResourceID));
	}
	#endregion

	#region Destruction
	private void OnDestroy() {
		if (BanditsSingleton<PlayerManager>.Initialized) {
			BanditsSingleton<PlayerManager>.Instance.ResourceChange -= HandleResourceChange;
		}
	}
	#endregion

	#region PlayerManager
	private void HandleResourceChange(int resourceID, int newAmount) {
		if (resourceID == BanditsSingleton<ResourceDataManager>.Instance.TokenID) {
			int tokenCapacity = BanditsSingleton<ResourceDataManager>.Instance.FindResource(resourceID).Capacity;
			// Example: 3 tokens with capacity 5 gives 0.6, so 60% of the width shows; 5 or more
			// turns the alert on.
			float fill = (float)newAmount / (float)tokenCapacity;
			buttonFill.clipTopRight = new Vector2(fill, 1);
			if (fill >= 1) {
				buttonAlert.gameObject.SetActive(true);
			}
			else {
				buttonAlert.gameObject.SetActive(false);
			}
		}
	}
	#endregion
}
