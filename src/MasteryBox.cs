/*
 * Pairs a mastery button with its reward pool for one mastery of a zone, and forwards clicks as an
 * OnMasteryClick event carrying that mastery. SetData stores the mastery and passes the zone and
 * mastery to both children.
 */
using UnityEngine;

public class MasteryBox : BanditsBehaviour
{
	public delegate void MasteryBoxDelegate(ZoneDataManager.Mastery masteryType);

	[SerializeField]
	private MasteryButton masteryButton;

	[SerializeField]
	private MasteryRewardPool masteryRewardPool;

	private ZoneDataManager.Mastery masteryType;

	/// <summary>
	/// Starts with an empty handler, so raising the event never hits null even when nothing has
	/// subscribed.
	/// </summary>
	public event MasteryBox.MasteryBoxDelegate OnMasteryClick = new MasteryBox.MasteryBoxDelegate(delegate(ZoneDataManager.Mastery masteryType)
	{
	});

	public void SetData(ZoneDataManager.ZoneData zoneData, ZoneDataManager.Mastery masteryType)
	{
		this.masteryType = masteryType;
		this.masteryButton.SetData(zoneData, masteryType);
		this.masteryRewardPool.SetData(zoneData, masteryType);
	}

	private void HandleMasteryClick()
	{
		this.OnMasteryClick(this.masteryType);
	}
}
