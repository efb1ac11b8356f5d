/*
 * Exposes localization terms as read-only static string properties, grouped into nested static
 * classes under ScriptLocalization with one class per term category. Every getter passes a
 * constant key of the form Category/Term to ScriptLocalization.Get, with false as the second
 * argument, and returns the result unchanged. No state is kept here, so the properties can be read
 * in any order. The key literal, not the property name, decides what is looked up. Where a term
 * holds hyphens, such as LTE2-3-1, the property uses underscores instead (LTE2_3_1), because a C#
 * identifier cannot contain a hyphen.
 */
namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class EquipmentNames
		{
			/// <summary>
			/// Typed accessor for the term EquipmentNames/TalonRing. The key prefix matches the
			/// enclosing class name and the suffix matches the property name, and every getter in
			/// this class follows that pattern. Callers that use the property instead of a raw
			/// string get misspellings caught at compile time, but only the literal below controls
			/// the lookup.
			/// </summary>
			public static string TalonRing
			{
				// There is no backing field, so every read runs the lookup again. A caller that
				// stores the returned string keeps whatever Get produced at that moment and will
				// not see later changes to Get's result.
				get
				{
					// The result of Get is returned as is, with no null check, trimming or default
					// added here. Whatever Get yields for a term it cannot resolve reaches the
					// caller unchanged.
					return ScriptLocalization.Get("EquipmentNames/TalonRing", false);
				}
			}

			public static string ThickGirdle
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/ThickGirdle", false);
				}
			}

			public static string ThornRing
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/ThornRing", false);
				}
			}

			public static string ThundercloudRing
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/ThundercloudRing", false);
				}
			}

			public static string TigerBand
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/TigerBand", false);
				}
			}

			/// <summary>
			/// The term text matches the property name exactly, TitansBelt with no apostrophe.
			/// Renaming only the property leaves the lookup intact. Editing the literal points the
			/// property at a different term, and nothing at compile time notices.
			/// </summary>
			public static string TitansBelt
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/TitansBelt", false);
				}
			}

			public static string TopazOfSight
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/TopazOfSight", false);
				}
			}

			public static string ToughBelt
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/ToughBelt", false);
				}
			}

			public static string TourmalineRing
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/TourmalineRing", false);
				}
			}

			/// <summary>
			/// Not every term in this class ends in a word like Ring or Belt. Trailblazer, TrueGrit
			/// and Unforgiven use the same Category/Name key pattern as the others and need no
			/// special handling.
			/// </summary>
			public static string Trailblazer
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/Trailblazer", false);
				}
			}

			public static string TreasonousRing
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/TreasonousRing", false);
				}
			}

			public static string TrueGrit
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/TrueGrit", false);
				}
			}

			public static string Unforgiven
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/Unforgiven", false);
				}
			}

			public static string UtilityBelt
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/UtilityBelt", false);
				}
			}

			public static string VeteransRing
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/VeteransRing", false);
				}
			}

			public static string ViperRing
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/ViperRing", false);
				}
			}

			public static string VitalityBelt
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/VitalityBelt", false);
				}
			}

			public static string VitalityGem
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/VitalityGem", false);
				}
			}

			public static string WagerersSash
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WagerersSash", false);
				}
			}

			public static string WanderersBelt
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WanderersBelt", false);
				}
			}

			public static string WaveRing
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WaveRing", false);
				}
			}

			public static string WaywardBelt
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WaywardBelt", false);
				}
			}

			public static string WhiteFang
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WhiteFang", false);
				}
			}

			public static string WhiteGoldRing
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WhiteGoldRing", false);
				}
			}

			public static string WindRing
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WindRing", false);
				}
			}

			public static string WolfRing
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WolfRing", false);
				}
			}

			public static string WolfSash
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WolfSash", false);
				}
			}

			public static string WornBelt
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WornBelt", false);
				}
			}

			public static string WornSocks
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WornSocks", false);
				}
			}

			public static string WovenSash
			{
				get
				{
					return ScriptLocalization.Get("EquipmentNames/WovenSash", false);
				}
			}

			public static string ZealotSash
			{
				get
				{
					// Members are laid out in alphabetical order of their names, which is only a
					// layout convention; order has no effect on lookups. A duplicate property name
					// would fail to compile. Two properties sharing one key string would compile
					// and return the same text, so keeping the order helps spot such copies.
					return ScriptLocalization.Get("EquipmentNames/ZealotSash", false);
				}
			}
		}

		/// <summary>
		/// Getters for chapter description terms. The property LTE1_1 reads the key
		/// EventChapterDescriptions/LTE1-1. Each underscore in the identifier stands for a hyphen
		/// in the term, since a hyphen cannot appear in a C# name.
		/// </summary>
		public static class EventChapterDescriptions
		{
			public static string LTE1_1
			{
				get
				{
					// Writing the underscored form into the key by mistake would ask Get for
					// EventChapterDescriptions/LTE1_1, which is a different term from the
					// hyphenated one, and no compile-time check would flag it.
					return ScriptLocalization.Get("EventChapterDescriptions/LTE1-1", false);
				}
			}

			public static string LTE2_1
			{
				get
				{
					return ScriptLocalization.Get("EventChapterDescriptions/LTE2-1", false);
				}
			}

			public static string LTE2_2
			{
				get
				{
					return ScriptLocalization.Get("EventChapterDescriptions/LTE2-2", false);
				}
			}

			public static string LTE2_3
			{
				get
				{
					return ScriptLocalization.Get("EventChapterDescriptions/LTE2-3", false);
				}
			}
		}

		/// <summary>
		/// Uses the same chapter identifiers as the description class but under the
		/// EventChapterGachaCallouts category. A chapter has a callout accessor only when a
		/// property is declared for it here; for example, LTE2_3 reads
		/// EventChapterGachaCallouts/LTE2-3.
		/// </summary>
		public static class EventChapterGachaCallouts
		{
			public static string LTE1_1
			{
				get
				{
					return ScriptLocalization.Get("EventChapterGachaCallouts/LTE1-1", false);
				}
			}

			public static string LTE2_1
			{
				get
				{
					return ScriptLocalization.Get("EventChapterGachaCallouts/LTE2-1", false);
				}
			}

			public static string LTE2_3
			{
				get
				{
					return ScriptLocalization.Get("EventChapterGachaCallouts/LTE2-3", false);
				}
			}
		}

		/// <summary>
		/// Chapter titles reuse the chapter identifiers, and only the category prefix differs.
		/// EventChapterNames.LTE2_2 reads EventChapterNames/LTE2-2, while
		/// EventChapterDescriptions.LTE2_2 reads EventChapterDescriptions/LTE2-2; these are two
		/// separate terms.
		/// </summary>
		public static class EventChapterNames
		{
			public static string LTE1_1
			{
				get
				{
					return ScriptLocalization.Get("EventChapterNames/LTE1-1", false);
				}
			}

			public static string LTE2_1
			{
				get
				{
					return ScriptLocalization.Get("EventChapterNames/LTE2-1", false);
				}
			}

			public static string LTE2_2
			{
				get
				{
					return ScriptLocalization.Get("EventChapterNames/LTE2-2", false);
				}
			}

			public static string LTE2_3
			{
				get
				{
					return ScriptLocalization.Get("EventChapterNames/LTE2-3", false);
				}
			}
		}

		/// <summary>
		/// Step terms carry a third number, and both separators are converted, so LTE2_3_1 maps to
		/// EventChapterSteps/LTE2-3-1. The first two parts repeat a chapter identifier used by the
		/// chapter classes above, such as LTE2-3.
		/// </summary>
		public static class EventChapterSteps
		{
			public static string LTE1_1_1
			{
				get
				{
					// The step getters differ only in their keys. LTE1_1_1, LTE1_1_2 and LTE1_1_3
					// read LTE1-1-1, LTE1-1-2 and LTE1-1-3 under this category.
					return ScriptLocalization.Get("EventChapterSteps/LTE1-1-1", false);
				}
			}

			public static string LTE1_1_2
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE1-1-2", false);
				}
			}

			public static string LTE1_1_3
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE1-1-3", false);
				}
			}

			public static string LTE2_1_1
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE2-1-1", false);
				}
			}

			public static string LTE2_1_2
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE2-1-2", false);
				}
			}

			public static string LTE2_1_3
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE2-1-3", false);
				}
			}

			public static string LTE2_2_1
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE2-2-1", false);
				}
			}

			public static string LTE2_2_2
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE2-2-2", false);
				}
			}

			public static string LTE2_2_3
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE2-2-3", false);
				}
			}

			public static string LTE2_3_1
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE2-3-1", false);
				}
			}

			public static string LTE2_3_2
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE2-3-2", false);
				}
			}

			/// <summary>
			/// Reads LTE2-3-3, the last step declared in this class. Each step is its own property
			/// with its own literal, so a new step needs both a property and a matching key.
			/// </summary>
			public static string LTE2_3_3
			{
				get
				{
					return ScriptLocalization.Get("EventChapterSteps/LTE2-3-3", false);
				}
			}
		}

		/// <summary>
		/// Event-level terms drop the chapter number. LTE1 reads EventDescriptions/LTE1, and there
		/// is no hyphen to convert.
		/// </summary>
		public static class EventDescriptions
		{
			public static string LTE1
			{
				get
				{
					return ScriptLocalization.Get("EventDescriptions/LTE1", false);
				}
			}

			public static string LTE2
			{
				get
				{
					return ScriptLocalization.Get("EventDescriptions/LTE2", false);
				}
			}
		}

		/// <summary>
		/// Shares the term suffixes LTE1 and LTE2 with EventDescriptions and EventShortNames. The
		/// category prefix alone keeps these keys apart.
		/// </summary>
		public static class EventNames
		{
			public static string LTE1
			{
				get
				{
					return ScriptLocalization.Get("EventNames/LTE1", false);
				}
			}

			public static string LTE2
			{
				get
				{
					return ScriptLocalization.Get("EventNames/LTE2", false);
				}
			}
		}

		/// <summary>
		/// EventShortNames.LTE2 resolves EventShortNames/LTE2, a term separate from
		/// EventNames/LTE2, so the short and full strings can differ.
		/// </summary>
		public static class EventShortNames
		{
			public static string LTE1
			{
				get
				{
					return ScriptLocalization.Get("EventShortNames/LTE1", false);
				}
			}

			public static string LTE2
			{
				get
				{
					return ScriptLocalization.Get("EventShortNames/LTE2", false);
				}
			}
		}

		/// <summary>
		/// Faction terms, with one getter per Factions/ key. NPC keeps the same capitalization in
		/// both the property name and the term.
		/// </summary>
		public static class Factions
		{
			public static string Doctor
			{
				get
				{
					return ScriptLocalization.Get("Factions/Doctor", false);
				}
			}

			public static string Enemy
			{
				get
				{
					return ScriptLocalization.Get("Factions/Enemy", false);
				}
			}

			public static string Explorer
			{
				get
				{
					return ScriptLocalization.Get("Factions/Explorer", false);
				}
			}

			public static string NPC
			{
				get
				{
					return ScriptLocalization.Get("Factions/NPC", false);
				}
			}

			public static string Outlaw
			{
				get
				{
					return ScriptLocalization.Get("Factions/Outlaw", false);
				}
			}

			public static string Warden
			{
				get
				{
					return ScriptLocalization.Get("Factions/Warden", false);
				}
			}
		}

		/// <summary>
		/// Description terms for purchasable products. Each member name has a twin in
		/// InAppProductNames, and the two keys differ only in their category prefix, for example
		/// InAppProductDescriptions/StarterPack and InAppProductNames/StarterPack.
		/// </summary>
		public static class InAppProductDescriptions
		{
			public static string BarrelOfGold
			{
				get
				{
					return ScriptLocalization.Get("InAppProductDescriptions/BarrelOfGold", false);
				}
			}

			public static string BucketOfGold
			{
				get
				{
					return ScriptLocalization.Get("InAppProductDescriptions/BucketOfGold", false);
				}
			}

			public static string CartOfGold
			{
				get
				{
					return ScriptLocalization.Get("InAppProductDescriptions/CartOfGold", false);
				}
			}

			public static string MountainOfGold
			{
				get
				{
					return ScriptLocalization.Get("InAppProductDescriptions/MountainOfGold", false);
				}
			}

			public static string PileOfGold
			{
				get
				{
					return ScriptLocalization.Get("InAppProductDescriptions/PileOfGold", false);
				}
			}

			public static string StarterPack
			{
				get
				{
					return ScriptLocalization.Get("InAppProductDescriptions/StarterPack", false);
				}
			}
		}

		/// <summary>
		/// Name terms that match the description class member for member. A product shown with both
		/// texts reads two keys that share the same suffix.
		/// </summary>
		public static class InAppProductNames
		{
			public static string BarrelOfGold
			{
				get
				{
					return ScriptLocalization.Get("InAppProductNames/BarrelOfGold", false);
				}
			}

			public static string BucketOfGold
			{
				get
				{
					return ScriptLocalization.Get("InAppProductNames/BucketOfGold", false);
				}
			}

			public static string CartOfGold
			{
				get
				{
					return ScriptLocalization.Get("InAppProductNames/CartOfGold", false);
				}
			}

			public static string MountainOfGold
			{
				get
				{
					return ScriptLocalization.Get("InAppProductNames/MountainOfGold", false);
				}
			}

			public static string PileOfGold
			{
				get
				{
					return ScriptLocalization.Get("InAppProductNames/PileOfGold", false);
				}
			}

			public static string StarterPack
			{
				get
				{
					return ScriptLocalization.Get("InAppProductNames/StarterPack", false);
				}
			}
		}

		/// <summary>
		/// Item description terms whose member list matches ItemNames name for name. Keeping the
		/// two classes in step means adding the same property name to each, each with its own
		/// category prefix in the key.
		/// </summary>
		public static class ItemDescriptions
		{
			public static string Beam
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Beam", false);
				}
			}

			public static string Bolt
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Bolt", false);
				}
			}

			public static string Brick
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Brick", false);
				}
			}

			public static string BronzeIngot
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/BronzeIngot", false);
				}
			}

			public static string Cinderblock
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Cinderblock", false);
				}
			}

			public static string Cobblestone
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Cobblestone", false);
				}
			}

			public static string Diamond
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Diamond", false);
				}
			}

			public static string Emerald
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Emerald", false);
				}
			}

			public static string ExplorerInsignia
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/ExplorerInsignia", false);
				}
			}

			public static string GoldIngot
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/GoldIngot", false);
				}
			}

			public static string Log
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Log", false);
				}
			}

			public static string Nail
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Nail", false);
				}
			}

			public static string Ore
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Ore", false);
				}
			}

			public static string Plank
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Plank", false);
				}
			}

			public static string Plate
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Plate", false);
				}
			}

			public static string Revive
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Revive", false);
				}
			}

			public static string Ruby
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Ruby", false);
				}
			}

			public static string SecondWind
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/SecondWind", false);
				}
			}

			public static string SilverIngot
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/SilverIngot", false);
				}
			}

			public static string Stone
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Stone", false);
				}
			}

			public static string Tonic
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Tonic", false);
				}
			}

			public static string Wood
			{
				get
				{
					return ScriptLocalization.Get("ItemDescriptions/Wood", false);
				}
			}
		}

		/// <summary>
		/// ItemNames.Beam reads ItemNames/Beam, while ItemDescriptions.Beam reads
		/// ItemDescriptions/Beam. Code that shows an item's title and its body reads one property
		/// from each class.
		/// </summary>
		public static class ItemNames
		{
			public static string Beam
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Beam", false);
				}
			}

			public static string Bolt
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Bolt", false);
				}
			}

			public static string Brick
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Brick", false);
				}
			}

			public static string BronzeIngot
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/BronzeIngot", false);
				}
			}

			public static string Cinderblock
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Cinderblock", false);
				}
			}

			public static string Cobblestone
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Cobblestone", false);
				}
			}

			public static string Diamond
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Diamond", false);
				}
			}

			public static string Emerald
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Emerald", false);
				}
			}

			public static string ExplorerInsignia
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/ExplorerInsignia", false);
				}
			}

			public static string GoldIngot
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/GoldIngot", false);
				}
			}

			public static string Log
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Log", false);
				}
			}

			public static string Nail
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Nail", false);
				}
			}

			public static string Ore
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Ore", false);
				}
			}

			public static string Plank
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Plank", false);
				}
			}

			public static string Plate
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Plate", false);
				}
			}

			public static string Revive
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Revive", false);
				}
			}

			public static string Ruby
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Ruby", false);
				}
			}

			public static string SecondWind
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/SecondWind", false);
				}
			}

			public static string SilverIngot
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/SilverIngot", false);
				}
			}

			public static string Stone
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Stone", false);
				}
			}

			public static string Tonic
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Tonic", false);
				}
			}

			public static string Wood
			{
				get
				{
					return ScriptLocalization.Get("ItemNames/Wood", false);
				}
			}
		}

		/// <summary>
		/// Job terms Job1 through Job52, each keyed Jobs/JobN. Members follow the string order of
		/// their names, so Job10 to Job19 sit between Job1 and Job2. The order is cosmetic and has
		/// no effect on any lookup.
		/// </summary>
		public static class Jobs
		{
			/// <summary>
			/// Job1 resolves Jobs/Job1. The number is only part of the term text, and there is no
			/// numeric lookup here. A caller that wants job N by number must choose the matching
			/// property itself.
			/// </summary>
			public static string Job1
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job1", false);
				}
			}

			public static string Job10
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job10", false);
				}
			}

			public static string Job11
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job11", false);
				}
			}

			public static string Job12
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job12", false);
				}
			}

			public static string Job13
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job13", false);
				}
			}

			public static string Job14
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job14", false);
				}
			}

			public static string Job15
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job15", false);
				}
			}

			public static string Job16
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job16", false);
				}
			}

			public static string Job17
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job17", false);
				}
			}

			public static string Job18
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job18", false);
				}
			}

			public static string Job19
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job19", false);
				}
			}

			/// <summary>
			/// Placed after Job19 because the names sort as strings, where a 1 followed by any
			/// digit comes before a 2.
			/// </summary>
			public static string Job2
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job2", false);
				}
			}

			public static string Job20
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job20", false);
				}
			}

			public static string Job21
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job21", false);
				}
			}

			public static string Job22
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job22", false);
				}
			}

			public static string Job23
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job23", false);
				}
			}

			public static string Job24
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job24", false);
				}
			}

			public static string Job25
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job25", false);
				}
			}

			public static string Job26
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job26", false);
				}
			}

			public static string Job27
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job27", false);
				}
			}

			public static string Job28
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job28", false);
				}
			}

			public static string Job29
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job29", false);
				}
			}

			public static string Job3
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job3", false);
				}
			}

			public static string Job30
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job30", false);
				}
			}

			public static string Job31
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job31", false);
				}
			}

			public static string Job32
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job32", false);
				}
			}

			public static string Job33
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job33", false);
				}
			}

			public static string Job34
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job34", false);
				}
			}

			public static string Job35
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job35", false);
				}
			}

			public static string Job36
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job36", false);
				}
			}

			public static string Job37
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job37", false);
				}
			}

			public static string Job38
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job38", false);
				}
			}

			public static string Job39
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job39", false);
				}
			}

			public static string Job4
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job4", false);
				}
			}

			public static string Job40
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job40", false);
				}
			}

			public static string Job41
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job41", false);
				}
			}

			public static string Job42
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job42", false);
				}
			}

			public static string Job43
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job43", false);
				}
			}

			public static string Job44
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job44", false);
				}
			}

			public static string Job45
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job45", false);
				}
			}

			public static string Job46
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job46", false);
				}
			}

			public static string Job47
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job47", false);
				}
			}

			public static string Job48
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job48", false);
				}
			}

			public static string Job49
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job49", false);
				}
			}

			public static string Job5
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job5", false);
				}
			}

			/// <summary>
			/// Job50 to Job52 are the highest numbers declared. Under string ordering they come
			/// right after Job5 and before Job6.
			/// </summary>
			public static string Job50
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job50", false);
				}
			}

			public static string Job51
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job51", false);
				}
			}

			public static string Job52
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job52", false);
				}
			}

			public static string Job6
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job6", false);
				}
			}

			public static string Job7
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job7", false);
				}
			}

			public static string Job8
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job8", false);
				}
			}

			public static string Job9
			{
				get
				{
					return ScriptLocalization.Get("Jobs/Job9", false);
				}
			}
		}

		/// <summary>
		/// Terms for the map screen, keyed Map/Name. Several come in pairs or series, such as
		/// IncompleteTeam with IncompleteTeamDesc, TeamErrorName with TeamErrorDescription, and
		/// Mastery1 to Mastery4. Each is a separate term, and nothing here links one to another.
		/// </summary>
		public static class Map
		{
			public static string ChangeTeam
			{
				get
				{
					return ScriptLocalization.Get("Map/ChangeTeam", false);
				}
			}

			/// <summary>
			/// Returns the stored text only. This getter takes no arguments and does no formatting,
			/// so the caller must combine any value, such as a remaining time, with the text
			/// itself.
			/// </summary>
			public static string ClosingIn
			{
				get
				{
					return ScriptLocalization.Get("Map/ClosingIn", false);
				}
			}

			public static string EventRegionPart
			{
				get
				{
					return ScriptLocalization.Get("Map/EventRegionPart", false);
				}
			}

			public static string IncompleteTeam
			{
				get
				{
					return ScriptLocalization.Get("Map/IncompleteTeam", false);
				}
			}

			public static string IncompleteTeamDesc
			{
				get
				{
					return ScriptLocalization.Get("Map/IncompleteTeamDesc", false);
				}
			}

			public static string LeaveRegion
			{
				get
				{
					return ScriptLocalization.Get("Map/LeaveRegion", false);
				}
			}

			/// <summary>
			/// Mastery1 through Mastery4 each read their own term, Map/Mastery1 to Map/Mastery4.
			/// There is no indexed accessor that picks one by level number.
			/// </summary>
			public static string Mastery1
			{
				get
				{
					return ScriptLocalization.Get("Map/Mastery1", false);
				}
			}

			public static string Mastery2
			{
				get
				{
					return ScriptLocalization.Get("Map/Mastery2", false);
				}
			}

			public static string Mastery3
			{
				get
				{
					return ScriptLocalization.Get("Map/Mastery3", false);
				}
			}

			public static string Mastery4
			{
				get
				{
					return ScriptLocalization.Get("Map/Mastery4", false);
				}
			}

			public static string MasteryRewardBox
			{
				get
				{
					return ScriptLocalization.Get("Map/MasteryRewardBox", false);
				}
			}

			/// <summary>
			/// A separate key from Map/MasteryRewardBox. The longer name is its own term, not a
			/// variant chosen by a flag.
			/// </summary>
			public static string MasteryRewardBoxNormal
			{
				get
				{
					return ScriptLocalization.Get("Map/MasteryRewardBoxNormal", false);
				}
			}

			public static string OpeningIn
			{
				get
				{
					return ScriptLocalization.Get("Map/OpeningIn", false);
				}
			}

			public static string ResumeProgress
			{
				get
				{
					return ScriptLocalization.Get("Map/ResumeProgress", false);
				}
			}

			public static string SuggestFaction
			{
				get
				{
					return ScriptLocalization.Get("Map/SuggestFaction", false);
				}
			}

			public static string SuggestLevel
			{
				get
				{
					return ScriptLocalization.Get("Map/SuggestLevel", false);
				}
			}

			public static string TeamErrorDescription
			{
				get
				{
					return ScriptLocalization.Get("Map/TeamErrorDescription", false);
				}
			}

			public static string TeamErrorName
			{
				get
				{
					return ScriptLocalization.Get("Map/TeamErrorName", false);
				}
			}

			public static string ZoneComplete
			{
				get
				{
					return ScriptLocalization.Get("Map/ZoneComplete", false);
				}
			}

			public static string ZoneEvent
			{
				get
				{
					return ScriptLocalization.Get("Map/ZoneEvent", false);
				}
			}
		}

		/// <summary>
		/// Short callout terms under MarketCallouts/. The property Event reads
		/// MarketCallouts/Event; capitalized, it is an ordinary identifier and does not clash with
		/// the lowercase event keyword.
		/// </summary>
		public static class MarketCallouts
		{
			public static string BestValue
			{
				get
				{
					return ScriptLocalization.Get("MarketCallouts/BestValue", false);
				}
			}

			public static string ChanceEpic
			{
				get
				{
					return ScriptLocalization.Get("MarketCallouts/ChanceEpic", false);
				}
			}

			public static string ChanceMythical
			{
				get
				{
					return ScriptLocalization.Get("MarketCallouts/ChanceMythical", false);
				}
			}

			public static string Event
			{
				get
				{
					return ScriptLocalization.Get("MarketCallouts/Event", false);
				}
			}

			public static string FreeGold
			{
				get
				{
					return ScriptLocalization.Get("MarketCallouts/FreeGold", false);
				}
			}

			public static string LastChance
			{
				get
				{
					return ScriptLocalization.Get("MarketCallouts/LastChance", false);
				}
			}

			public static string Limited
			{
				get
				{
					return ScriptLocalization.Get("MarketCallouts/Limited", false);
				}
			}

			public static string MostPopular
			{
				get
				{
					return ScriptLocalization.Get("MarketCallouts/MostPopular", false);
				}
			}
		}

		/// <summary>
		/// Market offer descriptions, paired with MarketNames by identical member names.
		/// BurstOfStamina reads MarketDescriptions/BurstOfStamina here and
		/// MarketNames/BurstOfStamina in the names class.
		/// </summary>
		public static class MarketDescriptions
		{
			public static string BarrelOfWater
			{
				get
				{
					return ScriptLocalization.Get("MarketDescriptions/BarrelOfWater", false);
				}
			}

			public static string BurstOfStamina
			{
				get
				{
					return ScriptLocalization.Get("MarketDescriptions/BurstOfStamina", false);
				}
			}

			public static string CrateOfCopper
			{
				get
				{
					return ScriptLocalization.Get("MarketDescriptions/CrateOfCopper", false);
				}
			}

			public static string DiamondHero
			{
				get
				{
					return ScriptLocalization.Get("MarketDescriptions/DiamondHero", false);
				}
			}

			public static string EmeraldHero
			{
				get
				{
					return ScriptLocalization.Get("MarketDescriptions/EmeraldHero", false);
				}
			}

			public static string RubyHero
			{
				get
				{
					return ScriptLocalization.Get("MarketDescriptions/RubyHero", false);
				}
			}
		}

		/// <summary>
		/// Display names for the offers that MarketDescriptions lists, with the same member names
		/// and the MarketNames/ prefix.
		/// </summary>
		public static class MarketNames
		{
			public static string BarrelOfWater
			{
				get
				{
					return ScriptLocalization.Get("MarketNames/BarrelOfWater", false);
				}
			}

			public static string BurstOfStamina
			{
				get
				{
					return ScriptLocalization.Get("MarketNames/BurstOfStamina", false);
				}
			}

			public static string CrateOfCopper
			{
				get
				{
					return ScriptLocalization.Get("MarketNames/CrateOfCopper", false);
				}
			}

			public static string DiamondHero
			{
				get
				{
					return ScriptLocalization.Get("MarketNames/DiamondHero", false);
				}
			}

			public static string EmeraldHero
			{
				get
				{
					return ScriptLocalization.Get("MarketNames/EmeraldHero", false);
				}
			}

			public static string RubyHero
			{
				get
				{
					return ScriptLocalization.Get("MarketNames/RubyHero", false);
				}
			}
		}

		/// <summary>
		/// Description terms for individual mounts, keyed by the mount's own name, such as
		/// MountDescriptions/Bison.
		/// </summary>
		public static class MountDescriptions
		{
			public static string Bison
			{
				get
				{
					return ScriptLocalization.Get("MountDescriptions/Bison", false);
				}
			}

			public static string Buckfoot
			{
				get
				{
					return ScriptLocalization.Get("MountDescriptions/Buckfoot", false);
				}
			}

			public static string Fudge
			{
				get
				{
					return ScriptLocalization.Get("MountDescriptions/Fudge", false);
				}
			}

			public static string Melrose
			{
				get
				{
					return ScriptLocalization.Get("MountDescriptions/Melrose", false);
				}
			}

			public static string Oliver
			{
				get
				{
					return ScriptLocalization.Get("MountDescriptions/Oliver", false);
				}
			}

			public static string Starbuck
			{
				get
				{
					return ScriptLocalization.Get("MountDescriptions/Starbuck", false);
				}
			}

			public static string Tabasco
			{
				get
				{
					return ScriptLocalization.Get("MountDescriptions/Tabasco", false);
				}
			}

			public static string Troy
			{
				get
				{
					return ScriptLocalization.Get("MountDescriptions/Troy", false);
				}
			}
		}

		/// <summary>
		/// Mount display names, each read from its own key; MountNames.Troy reads MountNames/Troy.
		/// </summary>
		public static class MountNames
		{
			public static string Bison
			{
				get
				{
					return ScriptLocalization.Get("MountNames/Bison", false);
				}
			}

			public static string Buckfoot
			{
				get
				{
					return ScriptLocalization.Get("MountNames/Buckfoot", false);
				}
			}

			public static string Fudge
			{
				get
				{
					return ScriptLocalization.Get("MountNames/Fudge", false);
				}
			}

			public static string Ghost
			{
				get
				{
					return ScriptLocalization.Get("MountNames/Ghost", false);
				}
			}

			public static string Melrose
			{
				get
				{
					return ScriptLocalization.Get("MountNames/Melrose", false);
				}
			}

			public static string Oliver
			{
				get
				{
					return ScriptLocalization.Get("MountNames/Oliver", false);
				}
			}

			public static string Starbuck
			{
				get
				{
					return ScriptLocalization.Get("MountNames/Starbuck", false);
				}
			}

			public static string Tabasco
			{
				get
				{
					return ScriptLocalization.Get("MountNames/Tabasco", false);
				}
			}

			public static string Troy
			{
				get
				{
					return ScriptLocalization.Get("MountNames/Troy", false);
				}
			}
		}

		/// <summary>
		/// These keys name species rather than individual mounts. One term, such as
		/// MountSpecies/Horse, serves any caller that needs that species label.
		/// </summary>
		public static class MountSpecies
		{
			public static string Buffalo
			{
				get
				{
					return ScriptLocalization.Get("MountSpecies/Buffalo", false);
				}
			}

			public static string Donkey
			{
				get
				{
					return ScriptLocalization.Get("MountSpecies/Donkey", false);
				}
			}

			public static string Horse
			{
				get
				{
					return ScriptLocalization.Get("MountSpecies/Horse", false);
				}
			}

			public static string Wolf
			{
				get
				{
					return ScriptLocalization.Get("MountSpecies/Wolf", false);
				}
			}
		}

		/// <summary>
		/// Button caption terms under NewsButtons/, one getter per caption.
		/// </summary>
		public static class NewsButtons
		{
			public static string CheckItOut
			{
				get
				{
					return ScriptLocalization.Get("NewsButtons/CheckItOut", false);
				}
			}

			public static string GetItNow
			{
				get
				{
					return ScriptLocalization.Get("NewsButtons/GetItNow", false);
				}
			}

			/// <summary>
			/// NA is a term name like the others and reads NewsButtons/NA. The getter treats it no
			/// differently from the other captions.
			/// </summary>
			public static string NA
			{
				get
				{
					return ScriptLocalization.Get("NewsButtons/NA", false);
				}
			}

			public static string VisitNow
			{
				get
				{
					return ScriptLocalization.Get("NewsButtons/VisitNow", false);
				}
			}
		}

		/// <summary>
		/// Body text terms for news entries. LTE1_1 maps to NewsDescriptions/LTE1-1, using the same
		/// underscore-to-hyphen swap as the event chapter classes.
		/// </summary>
		public static class NewsDescriptions
		{
			public static string LTE1_1
			{
				get
				{
					return ScriptLocalization.Get("NewsDescriptions/LTE1-1", false);
				}
			}

			public static string PvPSeason
			{
				get
				{
					// The key keeps the property's mixed capitalization exactly, PvPSeason.
					// Changing the case in the literal would request a differently spelled term.
					return ScriptLocalization.Get("NewsDescriptions/PvPSeason", false);
				}
			}

			public static string StarterPack
			{
				get
				{
					return ScriptLocalization.Get("NewsDescriptions/StarterPack", false);
				}
			}

			public static string WelcomeToBandits
			{
				get
				{
					return ScriptLocalization.Get("NewsDescriptions/WelcomeToBandits", false);
				}
			}
		}

		public static partial class NewsHeaders
		{
			/// <summary>
			/// Header terms share suffixes with NewsDescriptions. NewsHeaders.LTE1_1 reads
			/// NewsHeaders/LTE1-1, while the matching body text reads NewsDescriptions/LTE1-1.
			/// </summary>
			public static string LTE1_1
			{
				get
				{
					return ScriptLocalization.Get("NewsHeaders/LTE1-1", false);
				}
			}

			public static string PvPSeason
			{
				get
				{
					// As in every getter here, the second argument to Get is the constant false.
					// Callers cannot vary it through these properties and must call Get directly
					// to pass anything else.
					return ScriptLocalization.Get("NewsHeaders/PvPSeason", false);
				}
			}

			public static string StarterPack
			{
				get
				{
					return ScriptLocalization.Get("NewsHeaders/StarterPack", false);
				}
			}
		}
	}
}
