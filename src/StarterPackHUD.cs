/*
 * Town HUD badge for the starter pack offer that shows the expiry level and a callout. It stays
 * visible only while the product can be purchased and the player has not bought it. Start looks up
 * the product, subscribes to one-time purchase events and runs the handler once, and each later
 * purchase re-evaluates visibility.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class StarterPackHUD : EventItem {
	#region Variables
	private TextMeshPro expireLabel;
	private TextMeshPro calloutLabel;

	private MarketDataManager.BanditsProduct starterPackProduct;
	#endregion

	#region Initialization
	private void Awake() {
		AssignComponents();
	}

	private void Start() {
		BanditsSingleton<PlayerManager>.Instance.OnOneTimeProductPurchase += HandleOneTimeProductPurchase;
		starterPackProduct = BanditsSingleton<MarketDataManager>.Instance.FindInAppProduct("StarterPack");
		HandleOneTimeProductPurchase(null);
	}
	#endregion

	#region Destruction
	private void OnDestroy() {
		if (BanditsSingleton<PlayerManager>.Initialized) {
			BanditsSingleton<PlayerManager>.Instance.OnOneTimeProductPurchase -= HandleOneTimeProductPurchase;
		}
	}
	#endregion

	#region Components
	private void AssignComponents() {
		if (expireLabel == null) {
			expireLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Label");
		}
		if (calloutLabel == null) {
			calloutLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Callout/Label");
		}
	}
	#endregion

	#region PlayerManager
	private void HandleOneTimeProductPurchase(OneTimeProductProfile oneTimeProduct) {
		// Hidden first, so a missing product or an unmet condition leaves the badge off.
		gameObject.SetActive(false);
		if (starterPackProduct == null) { return; }

		if (starterPackProduct.CanPurchase() && !BanditsSingleton<PlayerManager>.Instance.IsOneTimeProductPurchased(starterPackProduct.ID)) {
			gameObject.SetActive(true);
			int endLevel = starterPackProduct.End;
			string expireLang = ScriptLocalization.Get("Town/StarterHUDExpire");
			expireLabel.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Town/StarterHUDExpire"), "level", endLevel.ToString());
			// Example: with end level 10, town level 9 or above shows the last-chance callout,
			// while level 8 shows the limited callout.
			if (endLevel - BanditsSingleton<PlayerManager>.Instance.TownLevel <= 1) {
				calloutLabel.text = ScriptLocalization.Get("MarketCallouts/LastChance");
			}
			else {
				calloutLabel.text = ScriptLocalization.Get("MarketCallouts/Limited");
			}
		}
	}
	#endregion
}
