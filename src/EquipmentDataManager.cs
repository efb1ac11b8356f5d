/*
 * Turns three CSV tables (modifiers, templates, items) into in-memory lists, then serves lookups,
 * random item picks and modifier totals for a hero's equipped items. Parsing order matters because
 * each stage resolves names against the previous one: templates look up modifiers through
 * FindModifier, and each item's constructor looks up its template through the singleton's
 * FindTemplate. Template values are turned into integer budgets while parsing, using a
 * rarity-specific equation and a per-modifier weight. Template and item rows that fail the A/B
 * test group check are dropped and never reach the lists.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Globalization;

public class EquipmentDataManager : BanditsSingleton<EquipmentDataManager> {
	/// <summary>
	/// Editor-only sources, read only by ParseLocal.
	/// </summary>
	public TextAsset ModifierCSV;
	public TextAsset TemplateCSV;
	public TextAsset ItemCSV;

	/// <summary>
	/// These stay null until a parse has run, so any Find or RandomEquipment call made before that
	/// would dereference null.
	/// </summary>
	public List<EquipmentModifierData> EquipmentModifiers { get; private set; }
	public List<EquipmentTemplateData> EquipmentTemplates { get; private set; }
	public List<EquipmentItemData> EquipmentItems { get; private set; }

	/// <summary>
	/// Outside the editor this does nothing, and the lists keep whatever an earlier ParseServer
	/// produced.
	/// </summary>
	public void ParseLocal() {
		if (Application.isEditor) {
			ParseModifiers(ModifierCSV.text);
			ParseTemplates(TemplateCSV.text);
			ParseItems(ItemCSV.text);
		}
	}

	/// <summary>
	/// Modifiers must come first and templates second, because later stages resolve names against
	/// the lists built by earlier ones.
	/// </summary>
	public void ParseServer(string modifierText, string templateText, string itemText) {
		ParseModifiers(modifierText);
		ParseTemplates(templateText);
		ParseItems(itemText);
	}

	/// <summary>
	/// Each call replaces the list. Row 0 is treated as a header and skipped. An empty cell leaves
	/// its default, so a row with no id gets 0 and a row with no name gets null.
	/// </summary>
	private void ParseModifiers(string csvText) {
		EquipmentModifiers = new List<EquipmentModifierData>();

		List<List<string>> parsed = CSVParser.Parse(csvText);
		for (int x = 1; x < parsed.Count; ++x) {
			int id = 0;
			string name = null;

			List<string> column = parsed[x];
			for (int i = 0; i < column.Count; ++i) {
				string entry = column[i];
				if (entry.Length == 0) {
					continue;
				}
				switch (i) {
				case 0:
					// int.Parse throws on non-numeric text, which aborts the whole parse.
					id = int.Parse(entry);
					break;
				case 1:
					name = entry;
					break;
				}
			}

			EquipmentModifiers.Add(new EquipmentModifierData(id, name));
		}
	}

	/// <summary>
	/// Columns 5 and 7 hold modifier names and columns 6 and 8 hold their fractional values. They
	/// pair up by the order in which they were appended, so values[v] belongs to modifiers[v].
	/// </summary>
	private void ParseTemplates(string csvText) {
		EquipmentTemplates = new List<EquipmentTemplateData>();

		List<List<string>> parsed = CSVParser.Parse(csvText);
		for (int x = 1; x < parsed.Count; ++x) {
			int id = 0;
			string name = null;
			Type type = Type.None;
			CharacterDataManager.Rarity rarity = CharacterDataManager.Rarity.None;
			int level = 0;

			List<EquipmentModifierData> modifiers = new List<EquipmentModifierData>();
			List<float> values = new List<float>();
			string atlas = null;
			string skin = null;
			string animation = null;
			string spell = null;

			string abTestGroup = null;
			string abTestCondition = null;

			List<string> column = parsed[x];
			for (int i = 0; i < column.Count; ++i) {
				string entry = column[i];
				if (entry.Length == 0) {
					continue;
				}
				switch (i) {
				case 0:
					id = int.Parse(entry);
					break;
				case 1:
					name = entry;
					break;
				case 2:
					// Enum.Parse reads the member name and throws if the text matches no member.
					type = (Type)(int)System.Enum.Parse(typeof(Type), entry);
					break;
				case 3:
					rarity = (CharacterDataManager.Rarity)(int)System.Enum.Parse(typeof(CharacterDataManager.Rarity), entry);
					break;
				case 4:
					level = int.Parse(entry);
					break;
				case 5:
				case 7:
					// FindModifier returns null when no modifier has this name.
					modifiers.Add(FindModifier(entry));
					break;
				case 6:
				case 8:
					// InvariantCulture makes "0.25" parse the same whatever the device locale is.
					values.Add(float.Parse(entry, CultureInfo.InvariantCulture));
					break;
				case 9:
					atlas = entry;
					break;
				case 10:
					skin = entry;
					break;
				case 11:
					animation = entry;
					break;
				case 12:
					spell = entry;
					break;
				case 13:
					abTestGroup = entry;
					break;
				case 14:
					abTestCondition = entry;
					break;
				}
			}

			// Budget example: if the "EquipmentBudgetRare" equation gives 100 at this level, a
			// value of 0.25 with weight 0.3 yields 0.25 × 100 × 0.3 = 7.5, which CeilToInt raises
			// to 8.
			if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestGroup, "EquipmentTemplates", abTestCondition)) {
				EquationParser budgetParser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EquipmentBudget" + rarity.ToString());
				budgetParser.SetParam("level", level);
				int budget = (int)budgetParser.Evaluate();

				List<int> budgetValues = new List<int>();
				for (int v = 0; v < values.Count; ++v) {
					EquipmentModifierData modifier = modifiers[v];
					// The weight comes from general data under the key "EquipmentModifier" plus
					// the modifier name, and is parsed invariantly like the values.
					float weight = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EquipmentModifier" + modifier.Name), CultureInfo.InvariantCulture);
					budgetValues.Add(Mathf.CeilToInt(values[v] * budget * weight));
				}

				// The stored Values are the computed integer budgets, not the raw fractions from
				// the CSV.
				EquipmentTemplates.Add(new EquipmentTemplateData(id, name, type, rarity, level, modifiers, budgetValues, atlas, skin, animation, spell));
			}
		}
	}

	/// <summary>
	/// Items resolve their template by name inside the EquipmentItemData constructor, so
	/// ParseTemplates must have finished first.
	/// </summary>
	private void ParseItems(string csvText) {
		EquipmentItems = new List<EquipmentItemData>();

		List<List<string>> parsed = CSVParser.Parse(csvText);
		for (int x = 1; x < parsed.Count; ++x) {
			int id = 0;
			string name = null;
			string template = null;
			string localizationKey = null;
			CharacterDataManager.Faction faction = CharacterDataManager.Faction.None;
			bool appendName = false;
			bool autoPlaced = false;

			string abTestGroup = null;
			string abTestCondition = null;

			List<string> column = parsed[x];
			for (int i = 0; i < column.Count; ++i) {
				string entry = column[i];
				if (entry.Length == 0) {
					continue;
				}
				switch (i) {
				case 0:
					id = int.Parse(entry);
					break;
				case 1:
					name = entry;
					break;
				case 2:
					template = entry;
					break;
				case 3:
					localizationKey = entry;
					break;
				case 4:
					faction = (CharacterDataManager.Faction)(int)System.Enum.Parse(typeof(CharacterDataManager.Faction), entry);
					break;
				case 5:
					// Only the exact text "Yes" sets the flag. Any other non-empty text leaves it
					// false.
					if (entry.Equals("Yes")) {
						appendName = true;
					}
					break;
				case 6:
					if (entry.Equals("Yes")) {
						autoPlaced = true;
					}
					break;
				case 7:
					abTestGroup = entry;
					break;
				case 8:
					abTestCondition = entry;
					break;
				}
			}

			if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestGroup, "EquipmentItems", abTestCondition)) {
				EquipmentItems.Add(new EquipmentItemData(id, name, template, localizationKey, faction, appendName, autoPlaced));
			}
		}
	}
	
	/// <summary>
	/// List.Find returns the first match, or null when nothing matches, so with duplicate names the
	/// earliest row wins.
	/// </summary>
	public EquipmentModifierData FindModifier(string name) {
		return EquipmentModifiers.Find(x => x.Name.Equals(name));
	}

	public EquipmentItemData FindItem(int itemID) {
		return EquipmentItems.Find(x => x.ID == itemID);
	}

	public EquipmentItemData FindItem(string itemName) {
		return EquipmentItems.Find(x => x.Name.Equals(itemName));
	}

	public EquipmentTemplateData FindTemplate(string templateName) {
		return EquipmentTemplates.Find(x => x.Name.Equals(templateName));
	}

	/// <summary>
	/// A negative minLevel is clamped to 0, and Rarity.None means any rarity. The level bounds are
	/// inclusive. Every item examined must have a resolved Template, since its Level is read.
	/// </summary>
	public EquipmentItemData RandomEquipment(CharacterDataManager.Rarity rarity = CharacterDataManager.Rarity.None, int minLevel = 0, int maxLevel = int.MaxValue, bool autoPlacedOnly = false) {
		if (minLevel < 0) {
			minLevel = 0;
		}

		List<EquipmentItemData> possibles = null;
		if (rarity == CharacterDataManager.Rarity.None) {
			if (autoPlacedOnly) {
				possibles = EquipmentItems.FindAll(x => x.Template.Level >= minLevel && x.Template.Level <= maxLevel && x.AutoPlaced);
			} else {
				possibles = EquipmentItems.FindAll(x => x.Template.Level >= minLevel && x.Template.Level <= maxLevel);
			}
		} else {
			if (autoPlacedOnly) {
				possibles = EquipmentItems.FindAll(x => x.Template.Rarity == rarity && x.Template.Level >= minLevel && x.Template.Level <= maxLevel && x.AutoPlaced);
			} else {
				possibles = EquipmentItems.FindAll(x => x.Template.Rarity == rarity && x.Template.Level >= minLevel && x.Template.Level <= maxLevel);
			}
		}

		
		if (possibles.Count > 0) {
			// Random.Range with int arguments excludes the upper bound, so each candidate has an
			// equal chance.
			EquipmentItemData equipment = possibles[UnityEngine.Random.Range(0, possibles.Count)];
			return equipment;
		}
		// Returned when no item passes the filters.
		return null;
	}

	/// <summary>
	/// Adds up the named modifier across the Ring, Belt and Charm slots. A slot that fails
	/// validation contributes 0.
	/// </summary>
	public float ModifierValueForHero(HeroProfile heroProfile, string modifierName) {
		float valueAdd = ModifierValueForProfile(heroProfile.Ring, modifierName);
		valueAdd += ModifierValueForProfile(heroProfile.Belt, modifierName);
		valueAdd += ModifierValueForProfile(heroProfile.Charm, modifierName);
		return valueAdd;
	}

	/// <summary>
	/// The result is the stored integer budget, not the original fraction. If a template lists the
	/// same modifier twice, the later entry overwrites the earlier one instead of adding to it.
	/// </summary>
	private float ModifierValueForProfile(EquipmentProfile equipmentProfile, string modifierName) {
		float valueAdd = 0.0f;
		if (BanditsUtils.ValidEquipmentProfile(equipmentProfile)) {
			EquipmentItemData equipmentData = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(equipmentProfile.EquID);
			for (int i = 0; i < equipmentData.Template.Modifiers.Count; ++i) {
				if (equipmentData.Template.Modifiers[i].Name.Equals(modifierName)) {
					valueAdd = equipmentData.Template.Values[i];
				}
			}
		}
		return valueAdd;
	}

	/// <summary>
	/// Pairs a modifier's numeric id with the name that templates and general-data weights refer
	/// to.
	/// </summary>
	public class EquipmentModifierData {
		public int ID { get; private set; }
		public string Name { get; private set; }
		
		public EquipmentModifierData(int id, string name) {
			ID = id;
			Name = name;
		}
	}

	public class EquipmentTemplateData {
		public int ID { get; private set; }
		public string Name { get; private set; }
		public Type Type { get; private set; }
		public CharacterDataManager.Rarity Rarity { get; private set; }
		public int Level { get; private set; }

		public List<EquipmentModifierData> Modifiers { get; private set; }
		public List<int> Values { get; private set; }
		public string Atlas { get; private set; }
		public string Skin { get; private set; }
		public string Animation { get; private set; }
		public CharacterDataManager.SpellData SpellData { get; private set; }
		public List<string> ValueStrings { get; private set; }

		/// <summary>
		/// The spell is resolved only when a name is given, otherwise SpellData stays null.
		/// ValueStrings caches each budget as text, in the same order as Values.
		/// </summary>
		public EquipmentTemplateData(int id, string name, Type type, CharacterDataManager.Rarity rarity, int level, List<EquipmentModifierData> modifiers, List<int> values, string atlas, string skin, string animation, string spell) {
			ID = id;
			Name = name;
			Type = type;
			Rarity = rarity;
			Level = level;
			Modifiers = modifiers;
			Values = values;
			Atlas = atlas;
			Skin = skin;
			Animation = animation;
			if (!string.IsNullOrEmpty(spell)) {
				SpellData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(spell);
			}
			ValueStrings = new List<string>();
			for (int i = 0; i < values.Count; ++i) {
				ValueStrings.Add(values[i].ToString());
			}
		}

		public void SetIcon(tk2dSprite spriteToSet) {
		}
	}

	public class EquipmentItemData {
		public int ID { get; private set; }
		public string Name { get; private set; }
		public EquipmentTemplateData Template { get; private set; }

		public CharacterDataManager.Faction Faction { get; private set; }
		public bool AutoPlaced { get; private set; }

		private bool appendName;
		private string localizationKey;
		
		/// <summary>
		/// The template is looked up once, here, by name. If no template has that name, Template is
		/// null.
		/// </summary>
		public EquipmentItemData(int id, string name, string template, string localizationKey, CharacterDataManager.Faction faction, bool appendName, bool autoPlaced) {
			ID = id;
			Name = name;
			Template = BanditsSingleton<EquipmentDataManager>.Instance.FindTemplate(template);
			this.localizationKey = localizationKey;
			Faction = faction;
			this.appendName = appendName;
			AutoPlaced = autoPlaced;
		}

		/// <summary>
		/// With appendName set, the faction's localized text is concatenated directly onto the item
		/// name, with no separator added.
		/// </summary>
		public string LocalizedName {
			get {
				string name = I2.Loc.ScriptLocalization.Get("EquipmentNames/" + localizationKey);
				if (appendName) {
					name += I2.Loc.ScriptLocalization.Get("EquipmentFactions/" + Faction.ToString());
				}
				return name;
			}
		}

		/// <summary>
		/// Only charms have a description, taken from their spell. Every other type gets an empty
		/// string.
		/// </summary>
		public string LocalizedDescription {
			get {
				Type equipType = Template.Type;
				switch(equipType) {
					case Type.Charm:
						// This relies on the charm's template having a spell, since SpellData is
						// null when the spell cell was empty.
						return Template.SpellData.LocalizedDescription;
					default:
						return string.Empty;
				}
			}
		}
		
		/// <summary>
		/// Clears the current animation first, so nothing tries to play it on the new skeleton data
		/// before the skin is applied.
		/// </summary>
		public void SetAnimation(SkeletonAnimation skeletonAnimation) {
			skeletonAnimation.AnimationName = null;
			skeletonAnimation.skeletonDataAsset = BanditsSingleton<EquipmentAssetManager>.Instance.FindSkeletonData(Template.Type);
			skeletonAnimation.initialSkinName = Template.Skin;
			
			//hack to make the skin actually set
			skeletonAnimation.gameObject.SetActive(false);
			skeletonAnimation.gameObject.SetActive(true);
			
			//reset
			skeletonAnimation.Reset();
			
			// Update(0) followed by LateUpdate applies the new animation right away rather than
			// waiting for the next frame.
			skeletonAnimation.AnimationName = Template.Animation;
			skeletonAnimation.Update(0);
			skeletonAnimation.LateUpdate();
		}
	}

	/// <summary>
	/// None is the value left by an empty type cell in the template CSV.
	/// </summary>
	public enum Type {
		None,
		Ring,
		Belt,
		Charm
	}
}
