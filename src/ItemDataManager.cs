/*
 * Loads item definitions from CSV text into GameItems and answers lookups over them. ParseLocal
 * (editor only) or ParseServer passes the text to ParseItems. ParseItems rebuilds the list from
 * scratch, mapping each row's columns by position into an ItemData and keeping only the rows that
 * pass the KongregateManager test-group check. ItemData holds the parsed values and gets localized
 * text and sprite icons through other singletons. The cached ID properties and the FindItem
 * overloads read GameItems, so a parse must run before they are used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class ItemDataManager : BanditsSingleton<ItemDataManager> {
	
	/// <summary>
	/// CSV text used by ParseLocal; ParseItems skips its first row.
	/// </summary>
	public TextAsset ItemCSV;

	public List<ItemData> GameItems {

		get;

		private set;
	}

	public void ParseLocal() {

		// Outside the editor this does nothing and GameItems stays as it was, so there only
		// ParseServer fills the list.
		if (Application.isEditor) {

			ParseItems(ItemCSV.text);
		}
	}

	public void ParseServer(string csvText){

		ParseItems(csvText);
    }

    void ParseItems(string csvText) {

		// A new list replaces the old one, so a second parse discards every earlier item.
		GameItems = new List<ItemData>();

        List<List<string>>	dataRows = CSVParser.Parse(csvText);

        // Starts at 1 to skip the header row.
        for (int i = 1; i < dataRows.Count; ++i) {

            // These defaults stay for any column a short row lacks, and columns past index 11 are
            // ignored.
            int			ID			= 0;
			string		name		= null;
			int			capacity	= 0;
			int			gold		= 0;
            Type		type		= Type.None;
			string		icon		= null;
			string		localizationKey	= null;
            bool        conversionState		= false;
            int         conversionAmount    = 0;
            bool        show        = false;
			string		kongStat				= null;	// test group stats
			string		kongTestName			= null;	// what test is this stored under?

			List<string> columns = dataRows[i];
        
			for (int n = 0; n < columns.Count; ++n) {

				switch (n) {
					case 0:
						// int.Parse throws on an empty or non-numeric cell, which stops the whole
						// parse and leaves GameItems only partly filled.
						ID = int.Parse(columns[n]);
						break;

					case 1:
						name = columns[n];
						break;

					case 2:
						capacity = int.Parse(columns[n]);
						break;

					case 3:
						gold = int.Parse(columns[n]);
						break;

					case 4:
                        // Enum.Parse is case-sensitive here and throws for any name not in Type,
                        // so Raw parses but raw does not.
                        type = (Type)Enum.Parse(typeof(Type), columns[n]);
						break;

                    case 5:
                        icon = columns[n];
                        break;

                    case 6:
                        localizationKey = columns[n];
                        break;

                    case 7:

                        // Only the exact text Yes sets the flag; yes, Y or an empty cell leave it
                        // false.
                        if (columns[n].Equals("Yes")) {

                            conversionState = true;
                        }
                        break;

                    case 8:
                        conversionAmount = int.Parse(columns[n]);
                        break;

                    case 9:

                        if (columns[n].Equals("Yes")) {

                            show = true;
                        }
						break;

					case 10:
						kongTestName = columns[n];
						break;

					case 11:
						kongStat = columns[n];
						break;
				}
			}

			// Rows for which CheckABTestGroup returns false are dropped entirely, so lookups for
			// them find nothing.
			if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(kongTestName, "Items", kongStat)) {

				GameItems.Add(new ItemData(ID, name, capacity, gold, type, icon, localizationKey, conversionState, conversionAmount, show));
			}
        }
	}

	/// <summary>
	/// Holds one parsed CSV row; every setter is private, so the values are fixed after
	/// construction.
	/// </summary>
	public class ItemData {
	
		public ItemData(int id, string name, int capacity, int gold, Type type, string icon, string localizationKey, bool conversionState, int conversionAmount, bool show) {

			ID						= id;
			Name					= name;

			// Zero or negative capacity means unlimited and is stored as int.MaxValue. A cell of 0
			// becomes 2147483647, so HasCapacity reports false, while 50 stays 50 and HasCapacity
			// reports true.
			if (capacity <= 0) {

				Capacity			= int.MaxValue;

			} else {

				Capacity			= capacity;
			}
			
			Gold					= gold;
			this.Type				= type;
            ConversionState         = conversionState;
            ConversionAmount        = conversionAmount;
            Show                    = show;

			this.icon				= icon;
			LocalizationKey			= localizationKey;
		}

		public int ID {

			get;

			private set;
		}

		public string Name {

			get;

			private set;
		}

		public int Capacity {

			get;

			private set;
		}

		public int Gold {
		
			get;

			private set;
		}

		public Type Type {

			get;

			private set;
		}

		public string LocalizationKey {
		
			get;

			private set;
		}

        public bool ConversionState {
        
            get;
            
            private set;
        }

        public int ConversionAmount {
        
            get;
            
            private set;
        }

        public bool Show {

            get;

            private set;
        }

		public string LocalizedName {

			get {

				// Builds the lookup key from the localization key, so Sword becomes
				// ItemNames/Sword.
				return ScriptLocalization.Get("ItemNames/" + LocalizationKey);
			}
		}

		public string LocalizedDescription {

			get {
				
				return ScriptLocalization.Get("ItemDescriptions/" + LocalizationKey);
			}
		}

		public void SetIcon(tk2dSprite spriteToSet, BanditsUtils.IconType iconType = BanditsUtils.IconType.Normal) {

			// Event items take their sprite collection from a chapter's event: the visible chapter
			// first, otherwise the chapter saved in the player's event profile.
			if (Type == Type.Event) {

				EventDataManager.ChapterData chapterData	= BanditsSingleton<EventDataManager>.Instance.VisibleChapter;

				if (chapterData == null) {
					
					chapterData	= BanditsSingleton<EventDataManager>.Instance.FindChapter(BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.ChapterID);

					if (chapterData == null) {

						// If no chapter is found, the sprite is left unchanged.
						return;
					}

					spriteToSet.SetSprite(BanditsSingleton<EventAssetManager>.Instance.DataForName(chapterData.EventData.Name), Icon(iconType));

				} else {

					spriteToSet.SetSprite(BanditsSingleton<EventAssetManager>.Instance.DataForName(chapterData.EventData.Name), Icon(iconType));
				}

			} else {

				// Every non-event item uses the shared ItemAssets collection.
				spriteToSet.SetSprite(BanditsSingleton<ItemAssetManager>.Instance.DataForName("ItemAssets"), Icon(iconType));
			}
		}

		private string icon;

        private string Icon(BanditsUtils.IconType iconType) {
            
            // The sprite name is the base icon name plus the suffix for the requested variant.
            return icon + BanditsUtils.SuffixForIconType(iconType);
		}

		public bool HasCapacity {
		
			get {

				return Capacity > 0 && Capacity < int.MaxValue;
			}
		}
	}

	/// <summary>
	/// Cached ID where 0 means not yet resolved, so the lookup reruns on every read while the found
	/// item's ID is 0.
	/// </summary>
	private int emeraldID;

	public int EmeraldID {
	
		get {

			if (emeraldID == 0) {

				// Needs a parsed GameItems that contains an item named Emerald; otherwise FindItem
				// returns null and reading ID throws.
				emeraldID = FindItem("Emerald").ID;
			}

			return emeraldID;
		}
	}

	private int rubyID;

	/// <summary>
	/// Uses the same lazy caching as EmeraldID, and so do the properties below it, each keyed on
	/// its own item name.
	/// </summary>
	public int RubyID {
	
		get {

			if (rubyID == 0) {

				rubyID = FindItem("Ruby").ID;
			}

			return rubyID;
		}
	}

	private int tonicID;

	public int TonicID {
	
		get {

			if (tonicID == 0) {

				tonicID = FindItem("Tonic").ID;
			}

			return tonicID;
		}
	}

	private int reviveID;

	public int ReviveID {
	
		get {

			if (reviveID == 0) {

				reviveID = FindItem("Revive").ID;
			}

			return reviveID;
		}
	}

	private	int secondWindID;

	public int SecondWindID {

		get {

			if (secondWindID == 0) {

				secondWindID = FindItem("SecondWind").ID;
			}

			return secondWindID;
		}
	}

	private int	diamondID;

	public int DiamondID {

		get {

			if (diamondID == 0) {

				diamondID = FindItem("Diamond").ID;
			}

			return diamondID;
		}
	}

	public ItemData FindItem(int id) {

		// Linear search that returns the first match, or null when no item has that ID.
		return GameItems.Find(delegate(ItemData x) {
		
			return x.ID == id;
		});
	}

	public ItemData FindItem(string name) {

		return GameItems.Find(delegate(ItemData x) {
		
			// Needs an exact, case-sensitive match on the name.
			return x.Name.Equals(name);
		});
	}

	public int ItemToGoldConversion(ItemData data, int itemAmount) {
		
        // Gold is the value per unit, so 5 gold times 3 items gives 15.
        return data.Gold * itemAmount;
	}

	/// <summary>
	/// Member names must match the CSV type column text exactly for Enum.Parse.
	/// </summary>
	public enum Type {

		None,			// Nothing
		Hero,			// Hero
		Duel,			// Duels
		Building,		// Buildings
		Raw,			// RawMaterials
		Event			// Event
	};
}
