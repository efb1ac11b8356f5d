/*
 * Loads PvP seasons and their rewards from two CSV texts and keeps only the rows that pass the A/B
 * test group check. It also finds the season that is active at the game's current time.
 * ParseSeasons must run before ParseRewards, because each reward row is attached by ID to a season
 * that is already built. A reward whose season is absent is dropped. Each season parse builds new
 * SeasonData objects, so rewards from an earlier load are not carried into the new list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvPDataManager : BanditsSingleton<PvPDataManager> {

	public enum RewardType
	{
		Basic,
		Event
	}

	public class SeasonData
	{
		public SeasonData(int id, int startTime, int length)
		{
			this.ID = id;
			this.StartTime = startTime;
			this.Length = length;
			this.Rewards = new List<PvPRewardData>();
		}

		public int ID {get; private set;}
		public int StartTime {get; private set;}
		public int Length {get; private set;}
		public List<PvPRewardData> Rewards {get; private set;}
	}

	public class PvPRewardData
	{
		public PvPRewardData(int id, RewardDataManager.RewardData rewardData, string overrideSubtype, int requirement, bool topPlayers, RewardType rewardType)
		{
			ID = id;
			Requirement = requirement;
			TopPlayers = topPlayers;
			RewardType = rewardType;
			RewardData = BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(rewardData,overrideSubtype, false);
		}

		public int ID {get; private set;}
		public RewardDataManager.RewardData RewardData {get; private set;}
		public int Requirement {get; private set;}
		public bool TopPlayers {get; private set;}
		public RewardType RewardType {get; private set;}
	}

	public TextAsset SeasonCSV;
	public TextAsset RewardCSV;

	public List<SeasonData> Seasons { get; private set;}

	/// <summary>
	/// Returns the first season whose half-open window [StartTime, StartTime + Length) holds the
	/// current time, or null. With StartTime 1000 and Length 500, times 1000 to 1499 match and 1500
	/// does not.
	/// </summary>
	public SeasonData CurrentSeason{
		get { 
			foreach(var s in Seasons){
				var time = BanditsSingleton<GameManager>.Instance.CurrentTime;
				if(time >= s.StartTime && time < s.StartTime + s.Length){
					return s;
				}
			}

			return null;
		}
	}

	public void ParseLocal()
	{
		// Outside the editor this does nothing, so Seasons stays as it was, which is null if
		// nothing was ever parsed.
		if (Application.isEditor) {
			ParseSeasons (SeasonCSV.text);
			ParseRewards(RewardCSV.text);
		}
	}

	public void ParseServer(string seasonText,string rewardText)
	{
		ParseSeasons (seasonText);
		ParseRewards (rewardText);
	}

	private void ParseSeasons(string csvText) {
		Seasons = new List<SeasonData>();
		List<List<string>> parsedCSV = CSVParser.Parse( csvText );
		// Row 0 is the header. Columns 3 and 4 are not read, and empty cells keep the defaults.
		for(int i = 1; i < parsedCSV.Count; i++)
		{
			int iD = 0;
			int startTime = 0;
			int length = 0;
			string abTestName = null;
			string abTestGroup = null;

			List<string> values = parsedCSV[i];
			for(int j = 0; j < values.Count; j++) {
				if(values[j].Length == 0)
				{
					continue;
				}
				switch(j)
				{
				case (0):
					iD = int.Parse(values[j]);
					break;
					
				case (1):
					startTime = int.Parse(values[j]);
					break;
				
				case (2):
					length = int.Parse(values[j]);
					break;
					
				case (5):
					abTestName = values[j];
					break;
					
				case (6):
					abTestGroup = values[j];
					break;
				};
			}

			// A row is kept only when the A/B test check passes for its test name and group under
			// "PvPSeasons".
			if(BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestName,"PvPSeasons",abTestGroup))
				Seasons.Add(new SeasonData(iD, startTime, length));
		}
	}

	private void ParseRewards(string csvText) {
		List<List<string>> parsedCSV = CSVParser.Parse( csvText );
		for(int i = 1; i < parsedCSV.Count; i++)
		{
			int iD = 0;
			int seasonID = 0;
			RewardDataManager.RewardData rewardData = null;
			string overrideSubtype = null;
			int requirement = 0;
			bool topPlayers = false;
			RewardType rewardType = RewardType.Basic;

			string abTestName = null;
			string abTestGroup = null;

			List<string> values = parsedCSV[i];
			for(int j = 0; j < values.Count; j++) {
				if(values[j].Length == 0)
				{
					continue;
				}
				switch(j)
				{
				case (0):
					iD = int.Parse(values[j]);
					break;
					
				case (1):
					seasonID = int.Parse(values[j]);
					break;
					
				case (2):
					// The reward is resolved at parse time, so reward data must be loaded before
					// this runs.
					rewardData = BanditsSingleton<RewardDataManager>.Instance.FindReward(values[j]);
					break;

				case (3):
					overrideSubtype = values[j];
					break;
					
				case (4):
					requirement = int.Parse(values[j]);
					break;
					
				case (5):
					// Only the exact, case-sensitive text "Yes" sets the flag; any other non-empty
					// value clears it.
					if(values[j].Equals("Yes")){
						topPlayers = true;
					}else{
						topPlayers = false;
					}
					break;

				case (6):
					// Enum.Parse here is case-sensitive and throws on any name other than Basic or
					// Event. An empty cell keeps Basic.
					rewardType = (RewardType)System.Enum.Parse(typeof(RewardType),values[j]);
					break;
					
				case (7):
					abTestName = values[j];
					break;
					
				case (8):
					abTestGroup = values[j];
					break;
				};
			}

			if(BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestName,"PvPRewards",abTestGroup)){
				// Rewards whose season is not loaded are dropped without notice, for example when
				// that season failed its own A/B test.
				var season = FindSeason(seasonID);
				if(season != null)
					season.Rewards.Add(new PvPRewardData(iD, rewardData, overrideSubtype, requirement, topPlayers, rewardType));
			}
		}
	}
	
	public SeasonData FindSeason(int seasonId) {
		return Seasons.Find (x => {return (x.ID == seasonId);});
	}
}
