/*
 * Loads event, chapter, reward and gacha tables from CSV text and answers queries about which
 * event chapter is showing or running at the current game time. ParseServer must get the four
 * tables in the order events, chapters, rewards, gachas: chapters look up their event by name, and
 * rewards and gachas look up their chapter by name, so each step needs the lists built by the
 * steps before it. Rewards and gachas are not kept in lists of their own; they are attached to
 * their ChapterData. The static helpers work out an event level from the attack team's highest
 * hero level and an item boost from team spells and charms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DisableLogging;
using I2.Loc;

public class EventDataManager : DataManager<EventDataManager> {


	#region Exposed Variables

	public TextAsset Events;

	public TextAsset Chapters;

	public TextAsset Rewards;

	public TextAsset Gachas;

	#endregion


	#region Members

	/// <summary>
	/// Rebuilt from scratch by ParseEvents; ParseChapters and FindEvent read it.
	/// </summary>
	[SerializeField]

	private List<EventData> parsedEvents;

	/// <summary>
	/// Rebuilt by ParseChapters; ParseRewards and ParseGachas then add to the chapters in it.
	/// </summary>
	[SerializeField]

	private List<ChapterData> parsedChapters;

	/// <summary>
	/// RaidBoss, Event, Zone and Golf share Campaign's value, so a chapter row typed with any of
	/// them is parsed and stored as a Campaign chapter. PvP is the only distinct kind.
	/// </summary>
	public enum ChapterType {Campaign, PvP, RaidBoss = Campaign, Event = Campaign, Zone = Campaign, Golf = Campaign};

	public class EventData {

		public EventData(int id, string name) {

			ID				= id;
			Name			= name;
		}

		public int ID {

			get;

			private set;
		}

		public string Name {

			get;

			private set;
		}

		/// <summary>
		/// The Name is used as a localization key under the prefix; the same holds for the other
		/// localized properties.
		/// </summary>
		public string LocalizedName {

			get {

				return ScriptLocalization.Get("EventNames/" + Name);
			}
		}

		public string LocalizedDescription {

			get {

				return ScriptLocalization.Get("EventDescriptions/" + Name);
			}
		}

		public string LocalizedShortName {

			get {

				return ScriptLocalization.Get("EventShortNames/" + Name);
			}
		}
	}

	public class ChapterData {

		private string localizationKey;

		/// <summary>
		/// Builds a PvP chapter. The campaign constructor chains here and then changes Type to
		/// Campaign.
		/// </summary>
		public ChapterData(int id, string name, EventData eventData, int chapter, int visibleTime, int startTime, int length, ItemDataManager.ItemData itemData) {

			ID				= id;
			Name			= name;
			EventData		= eventData;
			Chapter			= chapter;
			VisibleTime		= visibleTime;
			StartTime		= startTime;
			Length			= length;
			ItemData		= itemData;
			Type			= ChapterType.PvP;
			Rewards			= new List<RewardData>();
			Gachas			= new List<GachaData>();
		}

		public ChapterData(int id, string name, EventData eventData, int chapter, int visibleTime, int startTime, int length, ItemDataManager.ItemData itemData, ZoneDataManager.ZoneData zoneData, CharacterDataManager.Faction faction, RewardDataManager.RewardData completionReward, string completionOverride) : 
			this(id, name, eventData, chapter, visibleTime, startTime, length, itemData) {

			Type				= ChapterType.Campaign;
			ZoneData			= zoneData;
			Faction				= faction;

            // Stores a clone of the completion reward made with the override, rather than the
            // looked-up reward itself.
            CompletionReward    = BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(completionReward, completionOverride, true);
		}

		public int ID {

			get;

			private set;
		}

		public string Name {

			get;

			private set;
		}

		public EventData	EventData {

			get;

			private set;
		}

		public int Chapter {

			get;

			private set;
		}

		public int VisibleTime {

			get;

			private set;
		}

		public int StartTime {

			get;

			private set;
		}

		public int Length {

			get;

			private set;
		}

		public ItemDataManager.ItemData	ItemData {

			get;

			private set;
		}

		public ChapterType Type {

			get;

			private set;
		}

		public ZoneDataManager.ZoneData	ZoneData {

			get;

			private set;
		}

		public CharacterDataManager.Faction	Faction {

			get;

			private set;
		}

		public RewardDataManager.RewardData	CompletionReward {

			get;

			private set;
		}

		public List<RewardData>	Rewards {

			get;

			private set;
		}

		public List<GachaData> Gachas {

			get;

			private set;
		}

		public string LocalizedName {

			get {

				return ScriptLocalization.Get("EventChapterNames/" + Name);
			}
		}

		public string LocalizedDescription {

			get {

				return ScriptLocalization.Get("EventChapterDescriptions/" + Name);
			}
		}

		public string LocalizedGachaCallout {

			get {

				// PvP chapters have no callout and get null here.
				return (Type == ChapterType.Campaign) ? ScriptLocalization.Get("EventChapterGachaCallouts/" + Name) : null;
			}
		}

		public string FindLocalizedStep(int stepNumber) {

			// Key example: Name "Ch1" and step 2 give "EventChapterSteps/Ch1-2".
			return ScriptLocalization.Get("EventChapterSteps/" + Name + "-" + stepNumber);
		}

		/// <summary>
		/// Keeps Rewards sorted by Requirement in ascending order. A new entry goes before the
		/// first one with a strictly larger requirement, so equal requirements stay in the order
		/// they were added. Example: adding 20 to [10, 20] gives [10, 20, 20], and adding 15 then
		/// gives [10, 15, 20, 20].
		/// </summary>
		public void AddReward(RewardData rewardData) {

			for (int i = 0; i < Rewards.Count; ++i) {
                               
                if (rewardData.Requirement < Rewards[i].Requirement) {

					Rewards.Insert(i, rewardData);

					return;
				}
			}

			Rewards.Add(rewardData);
		}

		public void AddGacha(GachaData gachaData) {

			Gachas.Add(gachaData);
		}
	}

	public class RewardData {

		public RewardData(int id, int requirement, RewardDataManager.RewardData reward, string overrideSubtype) {

			ID				= id;
			Requirement		= requirement;

            // The stored Reward is a clone carrying overrideSubtype, not the looked-up reward.
            Reward          = BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(reward, overrideSubtype, true);
		}

		public int ID {

			get;

			private set;
		}

		public int Requirement {

			get;

			private set;
		}

		public RewardDataManager.RewardData	Reward {

			get;

			private set;
		}
	}

	public class GachaData {

		public GachaData(int id, RewardDataManager.RewardData reward, string overrideSubtype, int amount) {

			ID				= id;

            Reward          = BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(reward, overrideSubtype, true);

			Amount			= amount;
		}

		public int ID {

			get;

			private set;
		}

		public RewardDataManager.RewardData	Reward {

			get;

			private set;
		}

		public int Amount {

			get;

			private set;
		}
	}

	#endregion


	#region Accessors

	/// <summary>
	/// Returns the first chapter in list order whose window runs from VisibleTime up to, but not
	/// including, StartTime + Length. Example: VisibleTime 100, StartTime 200 and Length 50 make it
	/// visible for times 100 to 249. Returns null if no chapter matches.
	/// </summary>
	public ChapterData VisibleChapter {
	
		get {

			int currentTime = BanditsSingleton<GameManager>.Instance.CurrentTime;

			for (int i = 0; i < parsedChapters.Count; ++i) {

				ChapterData chapter = parsedChapters[i];

				if (currentTime >= chapter.VisibleTime && currentTime < chapter.StartTime + chapter.Length) {

					return chapter;
				}
			}

			return null;
		}
	}

	/// <summary>
	/// Like VisibleChapter, but the window starts at StartTime. With the numbers above, it is
	/// current only for times 200 to 249.
	/// </summary>
	public ChapterData CurrentChapter {
	
		get {

			int currentTime = BanditsSingleton<GameManager>.Instance.CurrentTime;

			for (int i = 0; i < parsedChapters.Count; ++i) {

				ChapterData chapter = parsedChapters[i];

				if (currentTime >= chapter.StartTime && currentTime < chapter.StartTime + chapter.Length) {

					return chapter;
				}
			}

			return null;
		}
	}

	public static bool CanAccessEvents {

		get {

			// The minimum level comes from the general config value as text; int.Parse throws if
			// the value is not a number.
			int			minLevel		= int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EventMinimumLevel"));

			if (BanditsSingleton<PlayerManager>.Instance.TownLevel >= minLevel) {

				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<EventData> ParsedEvents {
	
		get {

			return parsedEvents;
		}
	}

	public List<ChapterData> ParsedChapters {
	
		get {

			return parsedChapters;
		}
	} 
	#endregion


	#region Loading

	public override void ParseLocal() {

		// Packs the bundled text assets in the index order that ParseServer reads.
		ParseServer(new List<string>() {Events.text, Chapters.text, Rewards.text, Gachas.text});
	}

	/// <summary>
	/// Returns true only if all four tables parse. Any exception, such as a bad number in a cell,
	/// is logged and turns into false.
	/// </summary>
	public override bool ParseServer(List<string> serverData) {
		
		try {
			// This order is required: each table after the first looks up entries built by an
			// earlier one.
			ParseEvents(serverData[0]);
			ParseChapters(serverData[1]);
			ParseRewards(serverData[2]);
			ParseGachas(serverData[3]);

			return true;
		} catch (Exception e) {

			DisableLogging.Logger.LogError(e.Message + e.StackTrace);
		}

		return false;
	}

	private void ParseEvents(string data) {

		parsedEvents				= new List<EventData>();

		List<List<string>>	dataRows	= CSVParser.Parse(data);

		// Row 0 is the header and is skipped.
		for (int i = 1; i < dataRows.Count; ++i) {

			int			ID				= 0;
			string		name			= null;
			string		kongStat		= null;	// test group stats
			string		kongTestName	= null;	// what test is this stored under?

			List<string> columns = dataRows[i];

			for (int j = 0; j < columns.Count; ++j) {

				// Empty cells are skipped, so their fields keep the defaults above, such as ID 0
				// and a null name.
				if (columns[j].Length == 0) {

					continue;
				}

				// Column 2 is not read.
				switch (j) {
					case 0:
						ID = int.Parse(columns[j]);
						break;

					case 1:
						name = columns[j];
						break;

					case 3:
						kongTestName = columns[j];
						break;

					case 4:
						kongStat = columns[j];
						break;
				}
			}

			// A row is kept only if it passes the A/B test-group check for the "Events" table.
			if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(kongTestName, "Events", kongStat)) {

				parsedEvents.Add(new EventData(ID, name));
			}
		}
	}

	private void ParseChapters(string data) {

		parsedChapters					= new List<ChapterData>();

		List<List<string>> dataRows		= CSVParser.Parse(data);

		for (int i = 1; i < dataRows.Count; ++i) {

			int						ID			= 0;
			string					name		= null;
			EventData				eventData	= null;
			int						chapter		= 0;
			int						visibleTime	= 0;
			int						startTime	= 0;
			int						length		= 0;
			ItemDataManager.ItemData itemData	= null;
			ChapterType				chapterType	= ChapterType.Campaign;

			ZoneDataManager.ZoneData zone				= null;
			CharacterDataManager.Faction	faction		= CharacterDataManager.Faction.None;
			RewardDataManager.RewardData	reward		= null;
			string kongStat			= null;	// test group stats
			string kongTestName		= null;	// what test is this stored under?
			string completionOverride = null;

			List<string> columns = dataRows[i];

			for (int j = 0; j < columns.Count; ++j) {

				if (columns[j].Length == 0) {

					continue;
				}

				switch (j) {
					case 0:
						ID = int.Parse(columns[j]);
						break;

					case 1:
						name = columns[j];
						break;

					case 2:
						// Looks up the event by name in parsedEvents, so ParseEvents must already
						// have run; an unknown name leaves eventData null.
						eventData = FindEvent(columns[j]);
						break;

					case 3:
						chapter = int.Parse(columns[j]);
						break;

					case 4:
						visibleTime = int.Parse(columns[j]);
						break;

					case 5:
						startTime = int.Parse(columns[j]);
						break;

					case 6:
						length = int.Parse(columns[j]);
						break;

					case 7:
						itemData = BanditsSingleton<ItemDataManager>.Instance.FindItem(columns[j]);
						break;

					case 8:
						// Enum.Parse accepts the alias names, so "Zone" or "Golf" both become
						// Campaign.
						chapterType = (ChapterType)Enum.Parse(typeof(ChapterType), columns[j]);
						break;

					case 9:
						// Columns are read in index order, so chapterType from column 8 is already
						// set here. An empty type cell leaves the default Campaign, and columns 9
						// to 12 are then read.
						if (chapterType == ChapterType.Campaign) {

							zone = BanditsSingleton<ZoneDataManager>.Instance.FindZone(columns[j]);
						}
						break;

					case 10:
						if (chapterType == ChapterType.Campaign) {

							faction = (CharacterDataManager.Faction)Enum.Parse(typeof(CharacterDataManager.Faction), columns[j]);
						}
						break;

					case 11:
						if (chapterType == ChapterType.Campaign) {

							reward = BanditsSingleton<RewardDataManager>.Instance.FindReward(columns[j]);
						}
						break;

					case 12:
						if (chapterType == ChapterType.Campaign) {

							completionOverride = columns[j];
						}
						break;

					case 13:
						kongTestName = columns[j];
						break;

					case 14:
						kongStat = columns[j];
						break;
				}
			}

			if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(kongTestName, "EventChapters", kongStat)) {

				// The default branch drops rows whose parsed value is neither Campaign nor PvP,
				// for example a numeric type string.
				switch (chapterType) {
					case ChapterType.Campaign:
						parsedChapters.Add(new ChapterData(ID, name, eventData, chapter, visibleTime, startTime, length, itemData, zone, faction, reward, completionOverride));
						break;

					case ChapterType.PvP:
						parsedChapters.Add(new ChapterData(ID, name, eventData, chapter, visibleTime, startTime, length, itemData));
						break;

					default:
						break;
				}
			}
		}
	}

	private void ParseRewards(string data) {

		List<List<string>> dataRows		= CSVParser.Parse(data);

		for (int i = 1; i < dataRows.Count; ++i) {

			int						ID				= 0;
			ChapterData				chapter			= null;
			int						requirement		= 0;
			RewardDataManager.RewardData reward		= null;
			string					subType			= null;
			string kongStat			= null;	// test group stats
			string kongTestName		= null;	// what test is this stored under?

			List<string> columns = dataRows[i];

			for (int j = 0; j < columns.Count; ++j) {

				if (columns[j].Length == 0) {

					continue;
				}

				switch (j) {
					case 0:
						ID = int.Parse(columns[j]);
						break;

					case 1:
						// A chapter name that is unknown or was dropped by its own test-group
						// check leaves chapter null, and the row is skipped below.
						chapter = FindChapter(columns[j]);
						break;

					case 2:
						requirement = int.Parse(columns[j]);
						break;

					case 3:
						reward = BanditsSingleton<RewardDataManager>.Instance.FindReward(columns[j]);
						break;

					case 4:
						subType = columns[j];
						break;

					case 5:
						kongTestName = columns[j];
						break;

					case 6:
						kongStat = columns[j];
						break;
				}
			}

			if (chapter != null && BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(kongTestName, "EventRewards", kongStat)) {

				// AddReward inserts by requirement, so the order of rows in the file does not
				// decide the final order.
				chapter.AddReward(new RewardData(ID, requirement, reward, subType));
			}
		}
	}

	private void ParseGachas(string data) {

		List<List<string>> dataRows		= CSVParser.Parse(data);

		for (int i = 1; i < dataRows.Count; ++i) {

			int						ID				= 0;
			ChapterData				chapter			= null;
			RewardDataManager.RewardData reward		= null;
			string					subType			= null;
			int						amount			= 0;
			string kongStat			= null;	// test group stats
			string kongTestName		= null;	// what test is this stored under?

			List<string> columns = dataRows[i];

			for (int j = 0; j < columns.Count; ++j) {

				if (columns[j].Length == 0) {

					continue;
				}

				switch (j) {
					case 0:
						ID = int.Parse(columns[j]);
						break;

					case 1:
						chapter = FindChapter(columns[j]);
						break;

					case 2:
						reward = BanditsSingleton<RewardDataManager>.Instance.FindReward(columns[j]);
						break;

					case 3:
						subType = columns[j];
						break;

					case 4:
						amount = int.Parse(columns[j]);
						break;

					case 5:
						kongTestName = columns[j];
						break;

					case 6:
						kongStat = columns[j];
						break;
				}
			}

			if (chapter != null && BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(kongTestName, "EventGachas", kongStat)) {

				// Gachas are appended in file order, with no sorting.
				chapter.AddGacha(new GachaData(ID, reward, subType, amount));
			}
		}
	}
	#endregion


	#region Getters

	public EventData FindEvent(string eventName) {

		// List.Find returns the first match, or null when no name matches.
		return parsedEvents.Find(delegate (EventData x) {

			return x.Name.Equals(eventName);
		});
	}

	public ChapterData FindChapter(string chapterName) {

		return parsedChapters.Find(delegate (ChapterData x) {
		
			return x.Name.Equals(chapterName);
		});
	}

	public ChapterData FindChapter(int chapterID) {

		return parsedChapters.Find(delegate (ChapterData x) {
		
			return x.ID == chapterID;
		});
	}

	public List<ChapterData> ChaptersForEvent(EventData eventData) {

		return parsedChapters.FindAll(delegate (ChapterData x) {
		
			// Compares references, so it only matches the EventData instances held in
			// parsedEvents.
			return x.EventData == eventData;
		});
	}
	#endregion


	#region Calculations

	/// <summary>
	/// Event level is a per-mastery offset from config plus the highest HeroLevel on the attack
	/// team. Mastery All always gives 0. Example: offset 2 and team levels 10 and 14 give 16.
	/// </summary>
	public static int CalculateLevelOffset(ZoneDataManager.Mastery currentMastery) {

		if (currentMastery == ZoneDataManager.Mastery.All) {

			return 0;
		}

		// The config key is "EventLevelOffset" followed by the mastery's enum name.
		int levelOffset	= int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EventLevelOffset" + currentMastery));

		int maxLevel	= int.MinValue;

		for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.AttackTeam.Count; ++i) {

			HeroProfile hero = BanditsSingleton<PlayerManager>.Instance.AttackTeam[i];

			if (hero.HeroLevel > maxLevel) {

				maxLevel = hero.HeroLevel;
			}
		}

		return levelOffset + maxLevel;
	}

	/// <summary>
	/// Scratch list shared by the static boost helpers. It is cleared and refilled on each spell
	/// check.
	/// </summary>
	private static List<string> EventItemBoostItems = new List<string>();

	/// <summary>
	/// Starts at 1.0 and adds the fraction from each matching spell on every valid hero and on each
	/// equipped charm. Example: two matching spells worth 0.25 each give 1.5.
	/// </summary>
	public static float CalculateEventItemBoost(ItemDataManager.ItemData itemData) {

		EventItemBoostItems.Clear();

		List<HeroProfile> heroList = BanditsSingleton<PlayerManager>.Instance.AttackTeam;

		float boost = 1.0f;

		for (int i = 0; i < heroList.Count; ++i) {

			HeroProfile profile = heroList[i];

			if (BanditsUtils.ValidHeroProfile(profile)) {

				CharacterDataManager.HeroData heroData	= BanditsSingleton<CharacterDataManager>.Instance.FindHero(profile.HeroClass, profile.HeroTier);

				for (int j = 0; j < heroData.Spells.Count; ++j) {

					boost += CheckSpellForEventItemBoost(heroData.Spells[j], itemData.ID);
				}

				// Charms are read only when EquID is positive.
				if (profile.Charm.EquID > 0) {

					EquipmentDataManager.EquipmentItemData charmData	= BanditsSingleton<EquipmentDataManager>.Instance.FindItem(profile.Charm.EquID);
					
					boost += CheckSpellForEventItemBoost(charmData.Template.SpellData, itemData.ID);
				}
			}
		}

		return boost;
	}

	private static float CheckSpellForEventItemBoost(CharacterDataManager.SpellData spellData, int itemID) {

		// Only the two passive in-zone item spell types can add a boost; any other spell adds 0.
		if (spellData.Type == CharacterDataManager.SpellType.PassiveItemUpInZone || spellData.Type == CharacterDataManager.SpellType.PassiveItemDamageUpInZone) {

			EventItemBoostItems.Clear();

			// The itemData parameter is a comma-separated list of item IDs. Split does not trim,
			// so an entry with spaces will not match itemID.ToString().
			EventItemBoostItems.AddRange(spellData.Params[CharacterDataManager.SpellParam.itemData].Split(','));

			if (EventItemBoostItems.Contains(itemID.ToString())) {

				// The parsed percent is divided by 100 to get the fraction that is added to the
				// multiplier.
				return BanditsUtils.ParsePercent(spellData.Params[CharacterDataManager.SpellParam.itemUp]) / 100;
			}
		}

		return 0;
	}
	#endregion
}
