/*
 * Grants and shows the reward for the zone's current mastery level. It picks the localized mastery
 * label, and only when that mastery has a reward does it deliver it as an earned transaction, save
 * the profile, and fill in the icon, title and description. When it returns false, the display is
 * left unchanged.
 */
using I2.Loc;
using UnityEngine;

public class RewardZone : RewardPage
{
	public IconBox IconBox;
	public TMPro.TextMeshPro ModeText;
	public TMPro.TextMeshPro Description;

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="zoneData">Zone data.</param>
	/// <returns>True if player can receive zone reward.</returns>
	public bool SetData(ZoneDataManager.ZoneData zoneData)
	{
		string masteryText;

		ZoneDataManager.MasteryData masteryData = zoneData.FindMastery(BanditsSingleton<GameManager>.Instance.CurrentMastery);

		switch(BanditsSingleton<GameManager>.Instance.CurrentMastery)
		{
			case(ZoneDataManager.Mastery.Bronze):
			// Any mastery value other than Silver or Gold shows the Bronze label.
			default:
			masteryText = ScriptLocalization.Map.Mastery1; // Bronze
			break;
			case(ZoneDataManager.Mastery.Silver):
			masteryText = ScriptLocalization.Map.Mastery2; // Silver
			break;
			case(ZoneDataManager.Mastery.Gold):
			masteryText = ScriptLocalization.Map.Mastery3; // Gold
			break;
		}

		if(masteryData.Reward != null){

			PlayerManager.TransactionRecord transaction = new PlayerManager.TransactionRecord("Receive Mastery Reward", "Area Complete", PlayerManager.TransactionRecord.AcquireType.Earned, true);
			masteryData.Reward.DeliverReward(transaction, zoneData.LocalizedName);

			// Saving right after delivery stores the grant before anything is shown.
			BanditsSingleton<PlayerManager>.Instance.Save();

			IconBox.SetData(masteryData.Reward, false, masteryData.Reward.Quantity, BanditsUtils.IconType.Large);
			// Puts the mastery label into the "string" parameter of the ZoneComplete text.
			ModeText.text = BanditsUtils.ParseStringParam(ScriptLocalization.Map.ZoneComplete, "string", masteryText);
			Description.text = masteryData.Reward.LocalizedDescription;
			return true;
		}

		return false;
	}
}
