/*
 * Loads duel definitions from CSV rows into DuelData. Each duel holds up to four opponent heroes,
 * an optional mount resolved to its ID through MountDataManager, a mastery and a duel style. A row
 * is kept only when CheckABTestGroup accepts its group and condition. FindDuel picks a duel by
 * name, preferring one tied to the requested mastery.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using DisableLogging;

public class DuelDataManager : BanditsSingleton<DuelDataManager> {
	public TextAsset DuelCSV;
	
	public List<DuelData> GameDuels { get; private set; }

	public void ParseLocal() {
		if (Application.isEditor) {
			ParseDuels(DuelCSV.text);
		}
	}

	public void ParseServer(string csvText) {
		ParseDuels(csvText);
	}
	
	private void ParseDuels(string csvText) {
		GameDuels = new List<DuelData>();
		
		List<List<string>> parsed = CSVParser.Parse(csvText);
		for (int x = 1; x < parsed.Count; ++x) {
			int id = 0;
			string duelName = null;
			string storyKey = null;
			int xpOverride = 0;
			int townXpOverride = 0;
			DuelStyle duelStyle = DuelStyle.Normal;
			
			List<HeroConfig> opponents = new List<HeroConfig>();
			
			int mountID = 0;
			ZoneDataManager.Mastery mastery = ZoneDataManager.Mastery.All;

			string abTestGroup = null;
			string abTestCondition = null;
			
			List<string> column = parsed[x];
			for (int i = 0; i < column.Count; ++i) {
				string entry = column[i];
				// Blank cells keep the defaults set above: mastery All, style Normal, no mount (0)
				// and no opponent.
				if (entry.Length == 0) {
					continue;
				}
				switch (i) {
				case 0:
					id = int.Parse(entry);
					break;
				case 1:
					duelName = entry;
					break;
				case 2:
					storyKey = entry;
					break;
				case 3:
					xpOverride = int.Parse(entry);
					break;
				case 4:
					townXpOverride = int.Parse(entry);
					break;
				// Opponents use the column pairs 5/6, 7/8, 9/10 and 11/12, hero name first and
				// level second. A pair is added when its level cell is filled, taking the name
				// from the column before, so a blank level drops that opponent.
				case 6:
				case 8:
				case 10:
				case 12:
					HeroConfig config = new HeroConfig();
					config.Hero = column[i - 1];
					config.Level = int.Parse(entry);
					opponents.Add(config);
					break;
				case 13:
					if (!string.IsNullOrEmpty(entry)) {
						mountID = BanditsSingleton<MountDataManager>.Instance.FindMount(entry).ID;
					}
					break;
				case 14:
					mastery = (ZoneDataManager.Mastery)(int)Enum.Parse(typeof(ZoneDataManager.Mastery), entry);
					break;
				case 15:
					duelStyle = (DuelStyle)(int)Enum.Parse(typeof(DuelStyle), entry);
					break;
				case 16:
					abTestGroup = entry;
					break;
				case 17:
					abTestCondition = entry;
					break;
				}
			}
			
			if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestGroup, "Duel", abTestCondition)) {
				GameDuels.Add(new DuelData(id, duelName, storyKey, xpOverride, townXpOverride, opponents, mountID, mastery, duelStyle));
			}
		}
	}
	
	/// <summary>
	/// Falls back to the row with mastery All when no row matches the requested mastery exactly;
	/// for example, a duel listed only once with All serves every mastery. Returns null if neither
	/// kind of row exists, and the first match in list order wins.
	/// </summary>
	public DuelData FindDuel(string duelName, ZoneDataManager.Mastery mastery) {
		DuelData found = GameDuels.Find(x => x.Name.Equals(duelName) && x.Mastery == mastery);
		if (found == null) {
			found = GameDuels.Find(x => x.Name.Equals(duelName) && x.Mastery == ZoneDataManager.Mastery.All);
		}
		return found;
	}
	
	[Serializable]
	public class HeroConfig {
		public string Hero;
		public int Level = 1;
	}
	
	public enum DuelStyle {
		Normal,
		Boss
	}
	
	[Serializable]
	public class DuelData {
		public int ID;
		public string Name;
		public string StoryKey;
		public int XPOverride;
		public int TownXPOverride;
		
		public List<HeroConfig> Opponents;
		
		public int Mount;
		public ZoneDataManager.Mastery Mastery;
		public DuelStyle DuelType;
		
		/// <summary>
		/// The parameterless constructor keeps Opponents non-null for instances that the parser
		/// does not build.
		/// </summary>
		public DuelData() {
			Opponents = new List<HeroConfig>();
		}
		
		public DuelData(int id, string name, string storyKey, int expOverride, int townExpOverride, List<HeroConfig> opponents, int mountID, ZoneDataManager.Mastery mastery, DuelStyle duelType){
			ID = id;
			Name = name;
			StoryKey = storyKey;
			XPOverride = expOverride;
			TownXPOverride = townExpOverride;
			
			Opponents = opponents;
			
			Mount = mountID;
			Mastery = mastery;
			DuelType = duelType;
		}
		
	}
}
