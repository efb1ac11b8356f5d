/*
 * Extends the shared region popup with a recommended level range for a campaign region, and
 * colours that range against the player's team. SetData writes the range text from the region's
 * offsets plus the boost for the game's current mastery. RefreshData recomputes the same range and
 * compares it with the average level of valid attackers. Both methods write to the label that
 * AssignComponents locates, so it has to be found before either runs.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CampaignRegionPopup : RegionPopup<CampaignRegionPopup>
{
	private TextMeshPro recommendedLevel;

	protected override void AssignComponents()
	{
		base.AssignComponents();
		if (this.recommendedLevel == null)
		{
			this.recommendedLevel = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "Background/Content/RecommendedLevel/Background/Content/Level");
		}
	}

	public override void SetData(ZoneDataManager.RegionData regionData)
	{
		base.SetData(regionData);
		// The boost is indexed by the current mastery's enum value, so LevelBoostPerMastery needs
		// an entry for every mastery that can be current. Example: MinOffset 10, MaxOffset 14 and
		// boost 5 give the text "15-19".
		int levelBoost = regionData.LevelBoostPerMastery[(int)BanditsSingleton<GameManager>.Instance.CurrentMastery];
		this.recommendedLevel.text = (regionData.MinOffset + levelBoost).ToString() + "-" + (regionData.MaxOffset + levelBoost).ToString();
	}

	protected override void RefreshData()
	{
		base.RefreshData();
		List<HeroProfile> validHeroes = new List<HeroProfile>();
		foreach (HeroProfile hero in BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers)
		{
			if (!BanditsUtils.ValidHeroProfile(hero))
			{
				continue;
			}
			validHeroes.Add(hero);
		}
		// This is the integer average level of heroes that pass ValidHeroProfile, so division
		// truncates: levels 10 and 13 average to 11. With no valid heroes it stays 0, which falls
		// below any minLevel above 0.
		int averageLevel = 0;
		foreach (HeroProfile validHero in validHeroes)
		{
			averageLevel += validHero.HeroLevel;
		}
		if (validHeroes.Count > 0)
		{
			averageLevel /= validHeroes.Count;
		}
		int levelBoost = this.regionData.LevelBoostPerMastery[(int)BanditsSingleton<GameManager>.Instance.CurrentMastery];
		int minLevel = this.regionData.MinOffset + levelBoost;
		int maxLevel = this.regionData.MaxOffset + levelBoost;
		// Example with a range of 15-19: an average of 17 is yellow, 20 is green and 14 is red.
		if (averageLevel >= minLevel && averageLevel <= maxLevel)
		{
			this.recommendedLevel.color = Color.yellow;
		}
		else if (averageLevel > maxLevel)
		{
			this.recommendedLevel.color = Color.green;
		}
		else if (averageLevel < minLevel)
		{
			this.recommendedLevel.color = Color.red;
		}
	}
}
