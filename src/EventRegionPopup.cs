/*
 * Shows the popup for the current region of an event chapter, with the chapter's name, a "part
 * current of max" label and the faction icon the chapter recommends. SetData reads the event
 * profile's current region, raises a stored 0 to 1 and saves before looking the region up, so a
 * first visit opens region 1. HandleTeamReset replaces the base handler: it unsubscribes itself
 * from the reset popup and restores the team and enter labels.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class EventRegionPopup : RegionPopup<EventRegionPopup>
{
	private TextMeshPro partLabel;

	private IconAlignment recommendedFaction;

	protected override void AssignComponents()
	{
		base.AssignComponents();
		if (this.partLabel == null)
		{
			this.partLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "Header/Part");
		}
		if (this.recommendedFaction == null)
		{
			this.recommendedFaction = GeneralUtils.FindComponentInChild<IconAlignment>(base.gameObject, "Background/Content/RecommendedFaction/Background/Content/IconAlignment");
		}
	}

	public void SetData(EventDataManager.ChapterData chapterData)
	{
		int currentRegion = BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentRegion;
		// A stored region of 0 is treated as not started. It is raised to 1 and saved, so
		// FindRegion and the part label both use region 1.
		if (currentRegion == 0)
		{
			BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentRegion++;
			BanditsSingleton<PlayerManager>.Instance.Save();
			currentRegion++;
		}
		base.SetData(chapterData.ZoneData.FindRegion(BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentRegion));
		this.regionName.text = chapterData.LocalizedName;
		// Fills the {current} and {max} parameters of the localized template, where max is the
		// number of regions in the chapter's zone, e.g. 2 of 5.
		this.partLabel.text = BanditsUtils.ParseStringParam(BanditsUtils.ParseStringParam(ScriptLocalization.Get("Map/EventRegionPart", false), "current", currentRegion.ToString()), "max", chapterData.ZoneData.ZoneRegions.Count.ToString());
		// Keeps the label text already on the icon and only swaps the icon for the chapter
		// faction's.
		this.recommendedFaction.SetData(BanditsSingleton<CharacterDataManager>.Instance.FactionIcon(chapterData.Faction), this.recommendedFaction.Label.text, true);
	}

	protected override void HandleTeamReset(bool didReset)
	{
		// Because it unsubscribes itself here, the handler runs once per subscription, whether
		// didReset is true or false.
		BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset -= new ResetProgressPopup.ResetProgressPopupDelegate(this.HandleTeamReset);
		this.teamStateLabel.text = ScriptLocalization.Map.ChangeTeam;
		this.enterStateLabel.text = ScriptLocalization.Other.Enter;
	}
}
