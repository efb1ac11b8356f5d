/*
 * Shows the player's equipped mount and attack team in a sliced box panel. Refresh widens the box
 * when a mount is equipped, re-anchors it and fills the mount box, then fills or hides each hero
 * box by team slot. It runs at Start and whenever the hero menu closes, so team edits made there
 * show up here.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SlicedBox))]
public class TeamHUD : BanditsBehaviour {
	#region Variables
	[SerializeField] public HeroBoxItem[] heroBoxes;
	[SerializeField] public MountBoxItem mountBox;
	[SerializeField] public Heroes heroMenu;

	[SerializeField] private SlicedBoxAnchor slicedBoxAnchor;
	private SlicedBox slicedBox;
	#endregion

	#region Initialization
	private void Awake() {
		slicedBox = GetComponent<SlicedBox>();
	}

	private void Start() {
		heroMenu.OnClose += HandleHeroMenuClose;
		Refresh();
	}
	#endregion

	#region Destruction
	private void OnDestroy() {
		heroMenu.OnClose -= HandleHeroMenuClose;
	}
	#endregion

	#region Utilities
	public void Refresh() {
		// A mount ID above zero means a mount is equipped; the anchor is refreshed after each
		// width change so the box stays placed.
		bool isMounted = BanditsSingleton<PlayerManager>.Instance.EquipMount > 0;
		if (isMounted) {
			slicedBox.Width = 164;
			slicedBoxAnchor.RefreshAnchorPosition();

			mountBox.gameObject.SetActive(true);
			MountDataManager.MountData mount = BanditsSingleton<MountDataManager>.Instance.GameMounts.Find(x => x.ID == BanditsSingleton<PlayerManager>.Instance.EquipMount);
			mountBox.SetData(mount);
		}
		else {
			slicedBox.Width = 112;
			slicedBoxAnchor.RefreshAnchorPosition();

			mountBox.gameObject.SetActive(false);
		}

		List<HeroProfile> tempTeam = BanditsSingleton<PlayerManager>.Instance.AttackTeam;
		for (int h = 0; h < heroBoxes.Length; h++) {
			HeroBoxItem heroBox = heroBoxes[h];
			// Boxes beyond the team size or holding an invalid profile are hidden; for example, a
			// two-hero team with three boxes hides the third.
			if (h < tempTeam.Count && BanditsUtils.ValidHeroProfile(tempTeam[h])) {
				CharacterDataManager.HeroData tempHeroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(tempTeam[h].HeroClass, tempTeam[h].HeroTier);
				if (!heroBox.gameObject.activeInHierarchy) {
					heroBox.heroInterface.Animation.StartVisible();
				}
				heroBox.gameObject.SetActive(true);
				heroBox.SetData(tempTeam[h]);
			}
			else {
				heroBox.gameObject.SetActive(false);
			}
		}
	}
	#endregion

	#region Hero Menu
	private void HandleHeroMenuClose() {
		Refresh();
	}

	private void OpenHeroMenu() {
		if (BanditsSingleton<TownUIManager>.Initialized) {
			BanditsSingleton<TownUIManager>.Instance.OpenHeroesMenu();
		}
		else if (heroMenu != null) {
			heroMenu.OpenHeroMenu();
		}
	}
	#endregion
}
