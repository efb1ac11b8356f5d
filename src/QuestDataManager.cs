/*
 * Loads quest definitions from a CSV table and keeps the player's quest state in step with them.
 * ParseLocal (editor only) or ParseServer hands text to ParseQuests, which rebuilds GameQuests,
 * filters rows by A/B test group and clones each row's reward. RefreshQuestLog then calls
 * RefreshProfile on every quest, which tracks, activates and sets progress through the
 * PlayerManager singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class QuestDataManager : BanditsSingleton<QuestDataManager> {

	/// <summary>
	/// One quest row; the private localizationKey is prefixed with a table name to build each of
	/// the three localized terms below.
	/// </summary>
	public class QuestData
	{
		public QuestData(int id, string localizationKey, int level, List<int> requiredQuests, int requiredLevel, string questType, List<string> questParam, int completion, bool track, bool accept, RewardDataManager.RewardData rewardData)
		{
			ID = id;
			Level = level;
			RequiredQuests = requiredQuests;
			RequiredLevel = requiredLevel;
			QuestType = questType;
			QuestParam = questParam;
			Completion = completion;
			Track = track;
			Accept = accept;
			RewardData = rewardData;
			this.localizationKey = localizationKey;
		}

		private string localizationKey;

		public int ID { get; private set; }
		public int Level { get; private set; }
		public List<int> RequiredQuests {get; set;}
		public int RequiredLevel { get; private set;}
		public string QuestType {get; private set;}
		public List<string> QuestParam { get; private set;}
		public int Completion { get; private set; }
		public bool Track { get; private set; }
		public bool Accept { get; private set; }
		public RewardDataManager.RewardData RewardData { get; private set; }

		public string LocalizedName {
			get { 
				// The Completion parameter in the text is filled with the target value, so a quest
				// needing 5 mounts shows 5.
				var name = ScriptLocalization.Get("QuestNames/" + this.localizationKey);
				return name.ParseStringParam("Completion",Completion.ToString());
			}
		}

		public string LocalizedTagline {
			get {
				var tagline = ScriptLocalization.Get("QuestTaglines/" + this.localizationKey);
				return tagline.ParseStringParam("Completion",Completion.ToString());
			}
		}

		public string LocalizedDescription {
			get {
				var desc = ScriptLocalization.Get("QuestDescriptions/" + this.localizationKey);
				return desc.ParseStringParam("Completion",Completion.ToString());
			}
		}

		/// <summary>
		/// Three independent passes: tracking, activation once prerequisites hold, and progress for
		/// unclaimed quests, which jumps straight to Completion when the game state already meets
		/// the goal.
		/// </summary>
		public void RefreshProfile()
		{
			if(Track && !BanditsSingleton<PlayerManager>.Instance.IsQuestTracked(this.ID))
			{
				BanditsSingleton<PlayerManager>.Instance.TrackQuest(this.ID);
			}

			if(Accept && !BanditsSingleton<PlayerManager>.Instance.IsQuestActive(this.ID) && !BanditsSingleton<PlayerManager>.Instance.IsQuestClaimed(this.ID))
			{
				// Compares against the player's TownLevel, not the quest's own Level.
				var levelPass = (BanditsSingleton<PlayerManager>.Instance.TownLevel >= RequiredLevel);

				bool questsPass = true;
				for(int i = 0; i < RequiredQuests.Count; i++) {
					// IDs of 0 or less are ignored, so a row reading "0", or an empty column
					// giving an empty list, has no prerequisite.
					if(RequiredQuests[i] > 0 && !BanditsSingleton<PlayerManager>.Instance.IsQuestClaimed(RequiredQuests[i])){
						questsPass = false;
						break;
					}
				}

				if(levelPass && questsPass)
				{
						PlayerManager.Instance.ActivateQuest(this.ID);
				}
			}

			if(!BanditsSingleton<PlayerManager>.Instance.IsQuestClaimed(this.ID))
			{
				if(QuestType == "RepairBuilding")
				{
					if(BanditsSingleton<BuildingManager>.Initialized){
						var building = BanditsSingleton<BuildingManager>.Instance.CurrentBuildings.Find(x => {return x.BuildingType == QuestParam[0];});
						// Any rank above 0 counts as repaired.
						if(building.Profile.BuildingRank > 0){
							BanditsSingleton<PlayerManager>.Instance.SetQuestProgress(this.ID, Completion);
						}
					}
				}

				if(QuestType == "UpgradeBuildingToRank")
				{
					if(BanditsSingleton<BuildingManager>.Initialized){
						var building = BanditsSingleton<BuildingManager>.Instance.CurrentBuildings.Find(x => {return x.BuildingType == QuestParam[0];});
						// The second parameter is the target rank; with "3", a building at rank 3
						// or higher passes.
						if(building.Profile.BuildingRank >= int.Parse(QuestParam[1])){
							BanditsSingleton<PlayerManager>.Instance.SetQuestProgress(this.ID, Completion);
						}
					}
				}

				if(QuestType == "CompleteRegion")
				{
					var region = BanditsSingleton<ZoneDataManager>.Instance.FindRegion(QuestParam[0]);
					// Region quests always check Bronze mastery.
					if(BanditsSingleton<PlayerManager>.Instance.IsRegionComplete(region, ZoneDataManager.Mastery.Bronze)){
						BanditsSingleton<PlayerManager>.Instance.SetQuestProgress(this.ID, Completion);
					}
				}

				if(QuestType == "CompleteZoneWithMastery")
				{
					var zone = BanditsSingleton<ZoneDataManager>.Instance.FindZone(QuestParam[0]);
					// The second parameter must match a Mastery member name exactly.
					var mastery = (ZoneDataManager.Mastery)System.Enum.Parse(typeof(ZoneDataManager.Mastery),QuestParam[1]);
					if(BanditsSingleton<PlayerManager>.Instance.IsZoneComplete(zone, mastery)){
						BanditsSingleton<PlayerManager>.Instance.SetQuestProgress(this.ID, Completion);
					}
				}

				if(QuestType == "CollectMount"){
					// Completion doubles as the required mount count; with Completion 5, owning 5
					// or more mounts completes it.
					if(BanditsSingleton<PlayerManager>.Instance.ProfileData.Mounts.Count >= Completion){
						BanditsSingleton<PlayerManager>.Instance.SetQuestProgress(this.ID, Completion);
					}
				}
			}
		}
	}

	public TextAsset QuestCSV;

	public List<QuestData> GameQuests { get; private set; }

	
	public void ParseLocal()
	{
		// Outside the editor nothing is parsed here, and GameQuests keeps its previous value.
		if (Application.isEditor)
			ParseQuests (QuestCSV.text);
	}
	
	public void ParseServer(string csvText)
	{
		ParseQuests (csvText);
	}
	
	private void ParseQuests(string csvText) {
		// Each parse replaces the list rather than adding to it.
		GameQuests = new List<QuestData>();
		List<List<string>> parsedCSV = CSVParser.Parse( csvText );
		// Starts at 1 to skip the header row.
		for(int i = 1; i < parsedCSV.Count; i++)
		{
			int iD = 0;
			string localizationKey = null;
			int level = 0;
			List<int> requiredQuests = new List<int> ();
			int requiredLevel = 0;
			string questType = null;
			List<string> questParam = new List<string> ();

			int completion = 0;
			bool track = false;
			bool accept = false;

			RewardDataManager.RewardData reward = null;
			string overrideSubtype = null;
			string abTestName = null;
			string abTestGroup = null;

			List<string> values = parsedCSV[i];
			for(int j = 0; j < values.Count; j++) {
				// Empty cells leave the defaults: 0, null, false or an empty list.
				if(values[j].Length == 0)
				{
					continue;
				}
				// The column index picks the field; columns past 15 are ignored.
				switch(j)
				{
				case (0):
					iD = int.Parse(values[j]);
					break;

				case (1):
					localizationKey = values[j];
					break;

				case (2):
					level = int.Parse(values[j]);
					break;

				case (3):
					// Comma-separated IDs, so "4,7" gives [4, 7].
					var reqQuests = values[j].Split(',');
					for(int q = 0; q < reqQuests.Length; q++){
						requiredQuests.Add(int.Parse(reqQuests[q]));
					}
					break;

				case (4):
					requiredLevel = int.Parse(values[j]);
					break;

				case (5):
					questType = values[j];
					break;

				case (6):
				// Nonempty cells are appended in order, so an empty column 6 makes column 7 become
				// QuestParam[0].
				case (7):
				case (8):
					if(!string.IsNullOrEmpty(values[j]))
						questParam.Add(values[j]);
					break;

				case (9):
					completion = int.Parse(values[j]);
					break;

				case (10):
					// Only the exact text "Yes" sets the flag.
					if(values[j].Equals("Yes")){
						track = true;
					}
					break;

				case (11):
					if(values[j].Equals("Yes")){
						accept = true;
					}
					break;
					
				case (12):
					// Looks the reward up by the cell's text.
					reward = BanditsSingleton<RewardDataManager>.Instance.FindReward(values[j]);
					break;
					
				case (13):
					overrideSubtype = values[j];
					break;
					
				case (14):
					abTestName = values[j];
					break;
					
				case (15):
					abTestGroup = values[j];
					break;
				};
			}

			// Rows whose A/B test group does not pass are dropped; kept rows get a reward clone
			// with the optional subtype override.
			if(BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestName,"Quests",abTestGroup))
				GameQuests.Add(new QuestData(iD, localizationKey, level, requiredQuests, requiredLevel, questType, questParam, completion, track, accept, BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(reward,overrideSubtype,false)));
		}
	}

	public QuestData FindQuest(int questID) {
		// List.Find returns null when no quest has this ID.
		return GameQuests.Find (x => {return (x.ID == questID);});
	}

	public void RefreshQuestLog()
	{
		for (int i = 0; i < GameQuests.Count; i++) {
			GameQuests[i].RefreshProfile();
		}
	}
}
