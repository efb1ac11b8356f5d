/*
 * Loads resource definitions from CSV text, filtered by A/B test group, and derives each
 * resource's effective capacity and generation time by applying named game modifiers. Resources
 * can be looked up by ID or by name. A set of cached ID properties finds fixed resources by name
 * on first use. Values that depend on modifiers are recomputed on every read, so they follow
 * modifier changes without a new parse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using I2.Loc;

public class ResourceDataManager : BanditsSingleton<ResourceDataManager>
{
	public class ResourceData 
	{
		public ResourceData(int id, string name, int regen, int capacity, float gold, string icon, string localizationKey)
		{
			ID = id;
			Name = name;
			Gold = gold;
			regenTime = regen;
			BaseCapacity = capacity;
			this.icon = icon;
			LocalizationKey = localizationKey;
		}
		
		public int ID { get; private set;}
		public string Name { get; private set;}
		public float Gold { get; private set;}
		private string icon;
		private int regenTime;
		public string LocalizationKey { get; private set;}
		
		public string LocalizedName {
			get { 
				return ScriptLocalization.Get("Resource/" + this.LocalizationKey);
			}
		}

		public string LocalizedDescription {
			get {
				return ScriptLocalization.Get("Resource/" + this.LocalizationKey);
			}
		}

		public void SetIcon(tk2dSprite spriteToSet, BanditsUtils.IconType iconType = BanditsUtils.IconType.Small)
		{
			// The sprite name is the icon base plus the suffix for the requested size, taken from
			// the asset collection registered as "ResourceAssets".
			spriteToSet.SetSprite(BanditsSingleton<ResourceAssetManager>.Instance.DataForName("ResourceAssets"), Icon(iconType));
		}
		
		private string Icon(BanditsUtils.IconType iconType)
		{
			return icon + iconType.SuffixForIconType();
		}
		
		public int BaseCapacity { get; private set; }
		
		/// <summary>
		/// A base of zero or less means unlimited and returns int.MaxValue. Otherwise the
		/// "&lt;Name&gt;Capacity" modifier is truncated and added, so a base of 100 with a modifier
		/// of 20 gives 120.
		/// </summary>
		public int Capacity {
			get { 
				if (BaseCapacity > 0) {
					return this.BaseCapacity + (int)BanditsSingleton<GameModifierDataManager>.Instance.ModifierValue (this.Name + "Capacity");
				} else {
					return int.MaxValue;
				}
			}
		}
		
		public bool HasCapacity {
			get {
				return this.BaseCapacity > 0;
			}
		}

		/// <summary>
		/// Divides the regen time by one plus the "&lt;Name&gt;Generation" modifier and truncates
		/// the result, so 60 with a modifier of 0.5 gives 40.
		/// </summary>
		public int Generation {
			get {
				return (int)(regenTime / (1f + BanditsSingleton<GameModifierDataManager>.Instance.ModifierValue (this.Name + "Generation")));
			}
		}

		/// <summary>
		/// Only a positive regen time counts as self-generating.
		/// </summary>
		public bool IsSelfGenerator {
			get {
				if (regenTime > 0) {
					return true;
				}
				return false;
			}
		}
	}
	
	public TextAsset ResourceCSV;
	
	public List<ResourceData> GameResources { get; private set; }
	
	public void ParseLocal()
	{
		if (Application.isEditor)
			ParseResources (ResourceCSV.text);
	}

	public void ParseServer(string csvText)
	{
		ParseResources (csvText);
	}
	
	private void ParseResources(string csvText) {
		GameResources = new List<ResourceData>();
		List<List<string>> parsedCSV = CSVParser.Parse( csvText );
		// Row 0 is the header, and empty cells keep the defaults. Gold is parsed with invariant
		// culture, so "0.5" reads the same under any device locale.
		for(int i = 1; i < parsedCSV.Count; i++)
		{
			int iD = 0;
			string name = null;
			int regen = 0;
			int capacity = 0;
			float gold = 0;
			string icon = null;
			string localizationKey = null;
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
					name = values[j];
					break;
					
				case (2):
					regen = int.Parse(values[j]);
					break;
					
				case (3):
					capacity = int.Parse(values[j]);
					break;
					
				case (4):
					gold = float.Parse(values[j], CultureInfo.InvariantCulture);
					break;

				case (5):
					icon = values[j];
					break;

				case (6):
					localizationKey = values[j];
					break;
					
				case (7):
					abTestName = values[j];
					break;
					
				case (8):
					abTestGroup = values[j];
					break;
				};
			}
			
			// A row is kept only when the A/B test check passes for its test name and group under
			// "Resources".
			if(BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestName,"Resources",abTestGroup))
				GameResources.Add(new ResourceData(iD, name, regen, capacity, gold, icon, localizationKey));
		}
	}
	
	public ResourceData FindResource(int id) {
		return GameResources.Find (x => {return x.ID == id;});
	}
	
	/// <summary>
	/// The name match is exact and case-sensitive. The first match is returned, or null if there is
	/// none.
	/// </summary>
	public ResourceData FindResource(string name) {
		return GameResources.Find (x => {return x.Name.Equals(name);});
	}

	/// <summary>
	/// Truncates toward zero, so a Gold of 0.25 per unit times 10 gives 2.5, returned as 2.
	/// </summary>
	public int ResourceToGoldConversion(ResourceData data, int resourceAmount)
	{
		var gold = (int)(data.Gold * resourceAmount);
		
		return gold;
	}

	/// <summary>
	/// Each ID below is looked up by name on first read and then cached, with zero meaning not yet
	/// cached. The lookup needs GameResources loaded and the named resource present, because a
	/// missing name makes FindResource return null and reading its ID then throws.
	/// </summary>
	private int copperID;
	public int CopperID {
		get { 
			if (copperID == 0) {
				copperID = FindResource("Copper").ID;
			}
			return copperID;
		}
	}

	private int staminaID;
	public int StaminaID {
		get { 
			if (staminaID == 0) {
				staminaID = FindResource("Water").ID;
			}
			return staminaID;
		}
	}

	private int tokenID;
	public int TokenID {
		get { 
			if (tokenID == 0) {
				tokenID = FindResource("Tokens").ID;
			}
			return tokenID;
		}
	}

	private int goldID;
	public int GoldID {
		get { 
			if (goldID == 0) {
				goldID = FindResource("Gold").ID;
			}
			return goldID;
		}
	}

	private int badgeID;
	public int BadgeID {
		get { 
			if (badgeID == 0) {
				badgeID = FindResource("Badge").ID;
			}
			return badgeID;
		}
	}

	private int essenceID;
	public int EssenceID {
		get { 
			if (essenceID == 0) {
				essenceID = FindResource("Essence").ID;
			}
			return essenceID;
		}
	}

	private int manaID;
	public int ManaID {
		get{ 
			if(manaID == 0){
				manaID = FindResource("Mana").ID;
			}
			return manaID;
		}
	}

}
