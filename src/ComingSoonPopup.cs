/*
 * Titles the popup with the selected building's localized name, and closes it on button click.
 */
using UnityEngine;

public class ComingSoonPopup : WoodPopupSingleton<ComingSoonPopup> {
	public void SetData(Building selectedBuilding) {
		woodPopup.HeaderText.text = selectedBuilding.BuildingData.LocalizedName;
	}

	private void HandleButtonClick() {
		woodPopup.ClosePopup();
	}
}
