/*
 * After the base setup, puts the building's localized name in the header and the name line, where
 * a small colored rank label follows it and its {0} takes upgradeData.Rank; the description is
 * filled too.
 */
using UnityEngine;

public class InfoPopup : BuildingPopup
{
	#region Behaviours
	
	public override void SetData( BuildingDataManager.UpgradeData upgradeData )
	{
		// Call base method
		base.SetData( upgradeData );
		
		string buildingName = upgradeData.Building.LocalizedName;
		HeaderText.text = buildingName;
		string rankTerm = I2.Loc.ScriptLocalization.Other.Rank;
		Name.SetText( buildingName + " <size=12><#FFC304>" + rankTerm + " {0}</color></size>", upgradeData.Rank );
		
		Description.text = upgradeData.Building.LocalizedDescription;
	}
	
	#endregion
}
