/*
 * Tells the player about the hero capacity limit in terms of the Inn. When opened, it compares the
 * player's Inn rank with the Inn's highest upgrade rank. At the maximum it shows a warning icon
 * and a maxed message; otherwise it previews the next rank with repair or upgrade text.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class HeroCapacityPopup : PopupSingleton<HeroCapacityPopup> {
	private TextMeshPro						popupDescription;
	private SkeletonAnimation				buildingAnimation;
	private tk2dSprite						warningIcon;

	protected override void Init() {
		base.Init();
		AssignComponents();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	/// <summary>
	/// The null checks make this look up each child by path only once, so later calls reuse the
	/// cached components.
	/// </summary>
	private void AssignComponents() {
		if(popupDescription==null) { popupDescription = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Background/Content/Anchor/Label"); }
		if(buildingAnimation==null) { buildingAnimation = GeneralUtils.FindComponentInChild<SkeletonAnimation>(gameObject, "Background/Content/Anchor/SlicedBox/Background/Content/Animation"); }
		if(warningIcon==null) { warningIcon = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Background/Content/Anchor/SlicedBox/Background/Content/Icon"); }
	}

	public override void OpenPopup() {
		base.OpenPopup();

		// The highest rank defined for the Inn marks the point where no further upgrade can raise
		// capacity.
		BuildingDataManager.UpgradeData upgradeData = BanditsSingleton<BuildingDataManager>.Instance.FindMaxUpgrade("Inn");
		int innRank = BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Inn.BuildingRank;
		if(innRank==upgradeData.Rank) {
			buildingAnimation.gameObject.SetActive(false);
			warningIcon.gameObject.SetActive(true);
			popupDescription.text = ScriptLocalization.Get("Popups/HeroCapacityDescriptionMaxed", false);
		}
		else {
			buildingAnimation.gameObject.SetActive(true);
			warningIcon.gameObject.SetActive(false);
			// Rank 0 gets the repair text and any higher rank gets the upgrade text.
			if(innRank>0) {
				popupDescription.text = ScriptLocalization.Get("Popups/HeroCapacityDescriptionUpgrade", false);
			}
			else {
				popupDescription.text = ScriptLocalization.Get("Popups/HeroCapacityDescriptionRepair", false);
			}
			// The preview shows the next rank's skin: for example, rank 2 gives "rank3". Reset
			// makes the Spine animation apply the new initial skin.
			buildingAnimation.initialSkinName = "rank"+(innRank+1);
			buildingAnimation.Reset();
			buildingAnimation.AnimationName = "icon";
			BanditsUtils.FitIntoBoundingBox(ref buildingAnimation, new Vector2(75, 75));
		}
	}
}
