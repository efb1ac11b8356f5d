/*
 * Exposes localized display text for quests, rarities, regions, resources and rewards as static
 * read-only string properties, grouped into classes nested in ScriptLocalization. Each getter
 * passes one fixed key of the form "Category/Term" to Get and returns what Get yields. The nested
 * class name matches the Category part of its keys, and the property name matches the Term, except
 * that hyphens in a region term become underscores in the property name. No state is held here and
 * no call order is needed. The getters store no result, so every read of a property calls Get
 * again.
 */
namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class QuestNames
		{
			/// <summary>
			/// Returns the quest-name text for the "QuestNames/CraftNail" key, and every other
			/// property in this class follows the same one-line pattern. The key is a string
			/// literal and is independent of the property name. Renaming the property leaves its
			/// lookup unchanged, while editing the literal points it at a different entry. To add
			/// an entry, copy a line and change both the property name and the term after the
			/// slash; if only one changes, the two drift apart.
			/// </summary>
			public static string CraftNail	{ get { return Get("QuestNames/CraftNail" ); } }
			public static string CraftPlank	{ get { return Get("QuestNames/CraftPlank" ); } }
			public static string CraftPlate	{ get { return Get("QuestNames/CraftPlate" ); } }
			public static string HireHero	{ get { return Get("QuestNames/HireHero" ); } }
			/// <summary>
			/// The Kill terms and the other quest terms are plain identifiers, so each literal is
			/// simply "QuestNames/" followed by the property name. For example, KillGhost reads
			/// "QuestNames/KillGhost".
			/// </summary>
			public static string KillDisciple	{ get { return Get("QuestNames/KillDisciple" ); } }
			public static string KillDominion	{ get { return Get("QuestNames/KillDominion" ); } }
			public static string KillGhost	{ get { return Get("QuestNames/KillGhost" ); } }
			public static string KillHoodlum	{ get { return Get("QuestNames/KillHoodlum" ); } }
			public static string KillMercenary	{ get { return Get("QuestNames/KillMercenary" ); } }
			public static string KillRobber	{ get { return Get("QuestNames/KillRobber" ); } }
			public static string NameTown	{ get { return Get("QuestNames/NameTown" ); } }
			public static string PromoteHero	{ get { return Get("QuestNames/PromoteHero" ); } }
			public static string PurchaseItem	{ get { return Get("QuestNames/PurchaseItem" ); } }
			/// <summary>
			/// The key repeats the property's casing character for character, the "PvP" in
			/// PvPSeason, PvPStreak and WinPvPDuel included. Keep each literal identical to the
			/// term stored for its entry rather than normalizing its case.
			/// </summary>
			public static string PvPSeason	{ get { return Get("QuestNames/PvPSeason" ); } }
			public static string PvPStreak	{ get { return Get("QuestNames/PvPStreak" ); } }
			/// <summary>
			/// The Repair entries, like every group in this file, are declared alphabetically.
			/// Declaration order has no effect on lookup, so a new entry works wherever it is
			/// placed. Keeping the alphabetical order makes it easier to line up suffixes shared
			/// with QuestTaglines.
			/// </summary>
			public static string RepairBank	{ get { return Get("QuestNames/RepairBank" ); } }
			public static string RepairBlacksmith	{ get { return Get("QuestNames/RepairBlacksmith" ); } }
			public static string RepairBountyOffice	{ get { return Get("QuestNames/RepairBountyOffice" ); } }
			public static string RepairCottage	{ get { return Get("QuestNames/RepairCottage" ); } }
			public static string RepairHideout	{ get { return Get("QuestNames/RepairHideout" ); } }
			public static string RepairInfirmary	{ get { return Get("QuestNames/RepairInfirmary" ); } }
			public static string RepairJobBoard	{ get { return Get("QuestNames/RepairJobBoard" ); } }
			public static string RepairLaboratory	{ get { return Get("QuestNames/RepairLaboratory" ); } }
			public static string RepairMasonry	{ get { return Get("QuestNames/RepairMasonry" ); } }
			public static string RepairMuseum	{ get { return Get("QuestNames/RepairMuseum" ); } }
			public static string RepairOffice	{ get { return Get("QuestNames/RepairOffice" ); } }
			public static string RepairPostOffice	{ get { return Get("QuestNames/RepairPostOffice" ); } }
			public static string RepairSaloon	{ get { return Get("QuestNames/RepairSaloon" ); } }
			public static string RepairStables	{ get { return Get("QuestNames/RepairStables" ); } }
			public static string RepairTravelingMerchant	{ get { return Get("QuestNames/RepairTravelingMerchant" ); } }
			public static string RepairWoodshop	{ get { return Get("QuestNames/RepairWoodshop" ); } }
			public static string SaloonLevelUp	{ get { return Get("QuestNames/SaloonLevelUp" ); } }
			public static string UpgradeCottage	{ get { return Get("QuestNames/UpgradeCottage" ); } }
			public static string WinDuel	{ get { return Get("QuestNames/WinDuel" ); } }
			public static string WinPvPDuel	{ get { return Get("QuestNames/WinPvPDuel" ); } }
		}

		/// <summary>
		/// Holds quest tagline text under the "QuestTaglines/" prefix. Many terms repeat those
		/// under QuestNames, such as CraftNail, HireHero and RepairBank, but they are separate
		/// keys. QuestNames.CraftNail reads "QuestNames/CraftNail" and QuestTaglines.CraftNail
		/// reads "QuestTaglines/CraftNail", so the name and tagline of a quest are looked up
		/// independently and can differ. Unlike QuestNames, this class is not partial, so all of
		/// its members are declared in this block.
		/// </summary>
		public static class QuestTaglines
		{
			public static string CollectBadge	{ get { return Get("QuestTaglines/CollectBadge" ); } }
			public static string CollectMount	{ get { return Get("QuestTaglines/CollectMount" ); } }
			public static string CollectTreasure	{ get { return Get("QuestTaglines/CollectTreasure" ); } }
			public static string CompleteJob	{ get { return Get("QuestTaglines/CompleteJob" ); } }
			/// <summary>
			/// The CompleteRegion terms carry a two-digit suffix that is copied into the key
			/// unchanged. The suffixes written here are not contiguous (11, 12, 14, 21 and so on),
			/// so a property exists only for the suffixes listed. Reading text for any other suffix
			/// means adding a line with a matching literal.
			/// </summary>
			public static string CompleteRegion11	{ get { return Get("QuestTaglines/CompleteRegion11" ); } }
			public static string CompleteRegion12	{ get { return Get("QuestTaglines/CompleteRegion12" ); } }
			public static string CompleteRegion14	{ get { return Get("QuestTaglines/CompleteRegion14" ); } }
			public static string CompleteRegion21	{ get { return Get("QuestTaglines/CompleteRegion21" ); } }
			public static string CompleteRegion24	{ get { return Get("QuestTaglines/CompleteRegion24" ); } }
			public static string CompleteRegion33	{ get { return Get("QuestTaglines/CompleteRegion33" ); } }
			public static string CompleteRegion35	{ get { return Get("QuestTaglines/CompleteRegion35" ); } }
			public static string CompleteRegion41	{ get { return Get("QuestTaglines/CompleteRegion41" ); } }
			public static string CompleteRegion45	{ get { return Get("QuestTaglines/CompleteRegion45" ); } }
			public static string CompleteRegion51	{ get { return Get("QuestTaglines/CompleteRegion51" ); } }
			public static string CompleteRegion54	{ get { return Get("QuestTaglines/CompleteRegion54" ); } }
			public static string CompleteRegion56	{ get { return Get("QuestTaglines/CompleteRegion56" ); } }
			public static string CompleteRegion66	{ get { return Get("QuestTaglines/CompleteRegion66" ); } }
			/// <summary>
			/// Each zone number from 1 to 6 has a Gold and a Silver tagline, giving twelve separate
			/// keys. Each property reads only its own fixed key, so the choice between Gold and
			/// Silver, and between zones, rests with the caller.
			/// </summary>
			public static string CompleteZone1Gold	{ get { return Get("QuestTaglines/CompleteZone1Gold" ); } }
			public static string CompleteZone1Silver	{ get { return Get("QuestTaglines/CompleteZone1Silver" ); } }
			public static string CompleteZone2Gold	{ get { return Get("QuestTaglines/CompleteZone2Gold" ); } }
			public static string CompleteZone2Silver	{ get { return Get("QuestTaglines/CompleteZone2Silver" ); } }
			public static string CompleteZone3Gold	{ get { return Get("QuestTaglines/CompleteZone3Gold" ); } }
			public static string CompleteZone3Silver	{ get { return Get("QuestTaglines/CompleteZone3Silver" ); } }
			public static string CompleteZone4Gold	{ get { return Get("QuestTaglines/CompleteZone4Gold" ); } }
			public static string CompleteZone4Silver	{ get { return Get("QuestTaglines/CompleteZone4Silver" ); } }
			public static string CompleteZone5Gold	{ get { return Get("QuestTaglines/CompleteZone5Gold" ); } }
			public static string CompleteZone5Silver	{ get { return Get("QuestTaglines/CompleteZone5Silver" ); } }
			public static string CompleteZone6Gold	{ get { return Get("QuestTaglines/CompleteZone6Gold" ); } }
			public static string CompleteZone6Silver	{ get { return Get("QuestTaglines/CompleteZone6Silver" ); } }
			/// <summary>
			/// The Craft terms in this class cover more materials than the Craft terms under
			/// QuestNames here, for example CraftBeam, CraftBolt and CraftLog. Each is still a
			/// plain "QuestTaglines/" plus property name key.
			/// </summary>
			public static string CraftBeam	{ get { return Get("QuestTaglines/CraftBeam" ); } }
			public static string CraftBolt	{ get { return Get("QuestTaglines/CraftBolt" ); } }
			public static string CraftBrick	{ get { return Get("QuestTaglines/CraftBrick" ); } }
			public static string CraftCinderblock	{ get { return Get("QuestTaglines/CraftCinderblock" ); } }
			public static string CraftCobblestone	{ get { return Get("QuestTaglines/CraftCobblestone" ); } }
			public static string CraftLog	{ get { return Get("QuestTaglines/CraftLog" ); } }
			public static string CraftNail	{ get { return Get("QuestTaglines/CraftNail" ); } }
			public static string CraftPlank	{ get { return Get("QuestTaglines/CraftPlank" ); } }
			public static string CraftPlate	{ get { return Get("QuestTaglines/CraftPlate" ); } }
			public static string HireHero	{ get { return Get("QuestTaglines/HireHero" ); } }
			public static string KillDisciple	{ get { return Get("QuestTaglines/KillDisciple" ); } }
			public static string KillDominion	{ get { return Get("QuestTaglines/KillDominion" ); } }
			public static string KillGhost	{ get { return Get("QuestTaglines/KillGhost" ); } }
			public static string KillHoodlum	{ get { return Get("QuestTaglines/KillHoodlum" ); } }
			public static string KillMercenary	{ get { return Get("QuestTaglines/KillMercenary" ); } }
			public static string KillRobber	{ get { return Get("QuestTaglines/KillRobber" ); } }
			public static string NameTown	{ get { return Get("QuestTaglines/NameTown" ); } }
			public static string PromoteHero	{ get { return Get("QuestTaglines/PromoteHero" ); } }
			public static string PurchaseItem	{ get { return Get("QuestTaglines/PurchaseItem" ); } }
			public static string PvPSeason	{ get { return Get("QuestTaglines/PvPSeason" ); } }
			public static string PvPStreak	{ get { return Get("QuestTaglines/PvPStreak" ); } }
			public static string RepairBank	{ get { return Get("QuestTaglines/RepairBank" ); } }
			public static string RepairBlacksmith	{ get { return Get("QuestTaglines/RepairBlacksmith" ); } }
			public static string RepairBountyOffice	{ get { return Get("QuestTaglines/RepairBountyOffice" ); } }
			public static string RepairCottage	{ get { return Get("QuestTaglines/RepairCottage" ); } }
			public static string RepairHideout	{ get { return Get("QuestTaglines/RepairHideout" ); } }
			public static string RepairInfirmary	{ get { return Get("QuestTaglines/RepairInfirmary" ); } }
			public static string RepairJobBoard	{ get { return Get("QuestTaglines/RepairJobBoard" ); } }
			public static string RepairLaboratory	{ get { return Get("QuestTaglines/RepairLaboratory" ); } }
			public static string RepairMasonry	{ get { return Get("QuestTaglines/RepairMasonry" ); } }
			public static string RepairMuseum	{ get { return Get("QuestTaglines/RepairMuseum" ); } }
			public static string RepairOffice	{ get { return Get("QuestTaglines/RepairOffice" ); } }
			public static string RepairPostOffice	{ get { return Get("QuestTaglines/RepairPostOffice" ); } }
			public static string RepairSaloon	{ get { return Get("QuestTaglines/RepairSaloon" ); } }
			public static string RepairStables	{ get { return Get("QuestTaglines/RepairStables" ); } }
			public static string RepairTravelingMerchant	{ get { return Get("QuestTaglines/RepairTravelingMerchant" ); } }
			public static string RepairWoodshop	{ get { return Get("QuestTaglines/RepairWoodshop" ); } }
			public static string SaloonLevelUp	{ get { return Get("QuestTaglines/SaloonLevelUp" ); } }
			public static string UpgradeCottage	{ get { return Get("QuestTaglines/UpgradeCottage" ); } }
			public static string WinDuel	{ get { return Get("QuestTaglines/WinDuel" ); } }
			public static string WinPvPDuel	{ get { return Get("QuestTaglines/WinPvPDuel" ); } }
		}

		/// <summary>
		/// Names the five rarity tiers with "Rarity/" keys. The properties are declared
		/// alphabetically as Common, Epic, Mythical, Rare and Uncommon, and nothing in this class
		/// ranks them. Code that needs an ordering of tiers cannot take it from here.
		/// </summary>
		public static class Rarity
		{
			public static string Common	{ get { return Get("Rarity/Common" ); } }
			public static string Epic	{ get { return Get("Rarity/Epic" ); } }
			public static string Mythical	{ get { return Get("Rarity/Mythical" ); } }
			public static string Rare	{ get { return Get("Rarity/Rare" ); } }
			public static string Uncommon	{ get { return Get("Rarity/Uncommon" ); } }
		}

		/// <summary>
		/// Holds region display names under "RegionNames/". This is the one group where a key term
		/// and its property name differ, because C# identifiers cannot contain hyphens. The term
		/// "LTE1-1-1" is therefore exposed as LTE1_1_1, and getting from a property to its key
		/// means turning each underscore back into a hyphen. A new hyphenated term needs
		/// underscores in its property name but must keep the hyphens inside the literal.
		/// </summary>
		public static class RegionNames
		{
			public static string LTE1_1_1	{ get { return Get("RegionNames/LTE1-1-1" ); } }
			public static string LTE1_1_2	{ get { return Get("RegionNames/LTE1-1-2" ); } }
			public static string LTE1_1_3	{ get { return Get("RegionNames/LTE1-1-3" ); } }
			/// <summary>
			/// NA is an ordinary term under the same prefix and reads "RegionNames/NA". Nothing in
			/// this class ties it to any other region.
			/// </summary>
			public static string NA	{ get { return Get("RegionNames/NA" ); } }
			/// <summary>
			/// The Tutorial and Zone terms contain only letters and digits, so no renaming applies
			/// and property and key match exactly. For example, Tutorial1 reads
			/// "RegionNames/Tutorial1" and Zone11 reads "RegionNames/Zone11".
			/// </summary>
			public static string Tutorial1	{ get { return Get("RegionNames/Tutorial1" ); } }
			public static string Tutorial2	{ get { return Get("RegionNames/Tutorial2" ); } }
			public static string Tutorial3	{ get { return Get("RegionNames/Tutorial3" ); } }
			/// <summary>
			/// The two-digit Zone terms are grouped by their first digit. The groups written here
			/// hold 4, 4, 5, 5, 6, 6, 7 and 7 terms (Zone11 to Zone14 through Zone81 to Zone87).
			/// Each is its own key, so adding a term to a group is one new line.
			/// </summary>
			public static string Zone11	{ get { return Get("RegionNames/Zone11" ); } }
			public static string Zone12	{ get { return Get("RegionNames/Zone12" ); } }
			public static string Zone13	{ get { return Get("RegionNames/Zone13" ); } }
			public static string Zone14	{ get { return Get("RegionNames/Zone14" ); } }
			public static string Zone21	{ get { return Get("RegionNames/Zone21" ); } }
			public static string Zone22	{ get { return Get("RegionNames/Zone22" ); } }
			public static string Zone23	{ get { return Get("RegionNames/Zone23" ); } }
			public static string Zone24	{ get { return Get("RegionNames/Zone24" ); } }
			public static string Zone31	{ get { return Get("RegionNames/Zone31" ); } }
			public static string Zone32	{ get { return Get("RegionNames/Zone32" ); } }
			public static string Zone33	{ get { return Get("RegionNames/Zone33" ); } }
			public static string Zone34	{ get { return Get("RegionNames/Zone34" ); } }
			public static string Zone35	{ get { return Get("RegionNames/Zone35" ); } }
			public static string Zone41	{ get { return Get("RegionNames/Zone41" ); } }
			public static string Zone42	{ get { return Get("RegionNames/Zone42" ); } }
			public static string Zone43	{ get { return Get("RegionNames/Zone43" ); } }
			public static string Zone44	{ get { return Get("RegionNames/Zone44" ); } }
			public static string Zone45	{ get { return Get("RegionNames/Zone45" ); } }
			public static string Zone51	{ get { return Get("RegionNames/Zone51" ); } }
			public static string Zone52	{ get { return Get("RegionNames/Zone52" ); } }
			public static string Zone53	{ get { return Get("RegionNames/Zone53" ); } }
			public static string Zone54	{ get { return Get("RegionNames/Zone54" ); } }
			public static string Zone55	{ get { return Get("RegionNames/Zone55" ); } }
			public static string Zone56	{ get { return Get("RegionNames/Zone56" ); } }
			public static string Zone61	{ get { return Get("RegionNames/Zone61" ); } }
			public static string Zone62	{ get { return Get("RegionNames/Zone62" ); } }
			public static string Zone63	{ get { return Get("RegionNames/Zone63" ); } }
			public static string Zone64	{ get { return Get("RegionNames/Zone64" ); } }
			public static string Zone65	{ get { return Get("RegionNames/Zone65" ); } }
			public static string Zone66	{ get { return Get("RegionNames/Zone66" ); } }
			public static string Zone71	{ get { return Get("RegionNames/Zone71" ); } }
			public static string Zone72	{ get { return Get("RegionNames/Zone72" ); } }
			public static string Zone73	{ get { return Get("RegionNames/Zone73" ); } }
			public static string Zone74	{ get { return Get("RegionNames/Zone74" ); } }
			public static string Zone75	{ get { return Get("RegionNames/Zone75" ); } }
			public static string Zone76	{ get { return Get("RegionNames/Zone76" ); } }
			public static string Zone77	{ get { return Get("RegionNames/Zone77" ); } }
			public static string Zone81	{ get { return Get("RegionNames/Zone81" ); } }
			public static string Zone82	{ get { return Get("RegionNames/Zone82" ); } }
			public static string Zone83	{ get { return Get("RegionNames/Zone83" ); } }
			public static string Zone84	{ get { return Get("RegionNames/Zone84" ); } }
			public static string Zone85	{ get { return Get("RegionNames/Zone85" ); } }
			public static string Zone86	{ get { return Get("RegionNames/Zone86" ); } }
			public static string Zone87	{ get { return Get("RegionNames/Zone87" ); } }
		}

		/// <summary>
		/// Holds resource names under "Resource/". Copper, Essence, Gold and Water also appear as
		/// terms under RewardDescriptions, but those are separate keys. The short resource name and
		/// the reward description for the same resource are read and translated independently.
		/// </summary>
		public static class Resource
		{
			public static string Badge	{ get { return Get("Resource/Badge" ); } }
			public static string Copper	{ get { return Get("Resource/Copper" ); } }
			public static string Essence	{ get { return Get("Resource/Essence" ); } }
			public static string Gold	{ get { return Get("Resource/Gold" ); } }
			public static string Mana	{ get { return Get("Resource/Mana" ); } }
			public static string Stamina	{ get { return Get("Resource/Stamina" ); } }
			public static string Tokens	{ get { return Get("Resource/Tokens" ); } }
			public static string Water	{ get { return Get("Resource/Water" ); } }
		}

		/// <summary>
		/// Holds description text for rewards under "RewardDescriptions/". Most items come in
		/// container sizes (Bag, Box, Chest, Pack, Pile or Trunk), and each size is its own key.
		/// RubyBox reads "RewardDescriptions/RubyBox", not the Ruby key with a size added. Code
		/// that picks a description by item and size needs a member for each pair it uses.
		/// </summary>
		public static class RewardDescriptions
		{
			/// <summary>
			/// The crafted materials (Beam, Bolt, Brick, Cinderblock, Cobblestone, Log, Nail, Plank
			/// and Plate) each have a single-item term and a Bag term here, and no other sizes.
			/// </summary>
			public static string Beam	{ get { return Get("RewardDescriptions/Beam" ); } }
			public static string BeamBag	{ get { return Get("RewardDescriptions/BeamBag" ); } }
			public static string Bolt	{ get { return Get("RewardDescriptions/Bolt" ); } }
			public static string BoltBag	{ get { return Get("RewardDescriptions/BoltBag" ); } }
			public static string Bonus	{ get { return Get("RewardDescriptions/Bonus" ); } }
			public static string Brick	{ get { return Get("RewardDescriptions/Brick" ); } }
			public static string BrickBag	{ get { return Get("RewardDescriptions/BrickBag" ); } }
			public static string Cinderblock	{ get { return Get("RewardDescriptions/Cinderblock" ); } }
			public static string CinderblockBag	{ get { return Get("RewardDescriptions/CinderblockBag" ); } }
			public static string Cobblestone	{ get { return Get("RewardDescriptions/Cobblestone" ); } }
			public static string CobblestoneBag	{ get { return Get("RewardDescriptions/CobblestoneBag" ); } }
			/// <summary>
			/// Copper, Diamond, Emerald, Revive, Ruby and Tonic each have a base term plus Bag,
			/// Box, Chest and Pack. These form the four-size pattern, with a separate key per size.
			/// For example, CopperChest reads "RewardDescriptions/CopperChest".
			/// </summary>
			public static string Copper	{ get { return Get("RewardDescriptions/Copper" ); } }
			public static string CopperBag	{ get { return Get("RewardDescriptions/CopperBag" ); } }
			public static string CopperBox	{ get { return Get("RewardDescriptions/CopperBox" ); } }
			public static string CopperChest	{ get { return Get("RewardDescriptions/CopperChest" ); } }
			public static string CopperPack	{ get { return Get("RewardDescriptions/CopperPack" ); } }
			public static string Diamond	{ get { return Get("RewardDescriptions/Diamond" ); } }
			public static string DiamondBag	{ get { return Get("RewardDescriptions/DiamondBag" ); } }
			public static string DiamondBox	{ get { return Get("RewardDescriptions/DiamondBox" ); } }
			public static string DiamondChest	{ get { return Get("RewardDescriptions/DiamondChest" ); } }
			public static string DiamondPack	{ get { return Get("RewardDescriptions/DiamondPack" ); } }
			public static string Emerald	{ get { return Get("RewardDescriptions/Emerald" ); } }
			public static string EmeraldBag	{ get { return Get("RewardDescriptions/EmeraldBag" ); } }
			public static string EmeraldBox	{ get { return Get("RewardDescriptions/EmeraldBox" ); } }
			public static string EmeraldChest	{ get { return Get("RewardDescriptions/EmeraldChest" ); } }
			public static string EmeraldPack	{ get { return Get("RewardDescriptions/EmeraldPack" ); } }
			/// <summary>
			/// Equipment, Hero, Mount and Bonus are single terms with no container variants. Each
			/// reads exactly "RewardDescriptions/" followed by its property name.
			/// </summary>
			public static string Equipment	{ get { return Get("RewardDescriptions/Equipment" ); } }
			/// <summary>
			/// Essence uses a different set of sizes from the four-size items: Chest, Pack and
			/// Pile. A caller that assumes Bag or Box exists for every item finds no member for
			/// EssenceBag or EssenceBox.
			/// </summary>
			public static string Essence	{ get { return Get("RewardDescriptions/Essence" ); } }
			public static string EssenceChest	{ get { return Get("RewardDescriptions/EssenceChest" ); } }
			public static string EssencePack	{ get { return Get("RewardDescriptions/EssencePack" ); } }
			public static string EssencePile	{ get { return Get("RewardDescriptions/EssencePile" ); } }
			/// <summary>
			/// ExplorerInsignias has no base term here and appears only as Bag, Chest, Pile and
			/// Trunk. Trunk is used by no other item in this class.
			/// </summary>
			public static string ExplorerInsigniasBag	{ get { return Get("RewardDescriptions/ExplorerInsigniasBag" ); } }
			public static string ExplorerInsigniasChest	{ get { return Get("RewardDescriptions/ExplorerInsigniasChest" ); } }
			public static string ExplorerInsigniasPile	{ get { return Get("RewardDescriptions/ExplorerInsigniasPile" ); } }
			public static string ExplorerInsigniasTrunk	{ get { return Get("RewardDescriptions/ExplorerInsigniasTrunk" ); } }
			public static string Gold	{ get { return Get("RewardDescriptions/Gold" ); } }
			public static string Hero	{ get { return Get("RewardDescriptions/Hero" ); } }
			public static string Log	{ get { return Get("RewardDescriptions/Log" ); } }
			public static string LogBag	{ get { return Get("RewardDescriptions/LogBag" ); } }
			public static string Mount	{ get { return Get("RewardDescriptions/Mount" ); } }
			public static string Nail	{ get { return Get("RewardDescriptions/Nail" ); } }
			public static string NailBag	{ get { return Get("RewardDescriptions/NailBag" ); } }
			/// <summary>
			/// Ore, Stone and Wood each have a base term and a Chest term only.
			/// </summary>
			public static string Ore	{ get { return Get("RewardDescriptions/Ore" ); } }
			public static string OreChest	{ get { return Get("RewardDescriptions/OreChest" ); } }
			public static string Plank	{ get { return Get("RewardDescriptions/Plank" ); } }
			public static string PlankBag	{ get { return Get("RewardDescriptions/PlankBag" ); } }
			public static string Plate	{ get { return Get("RewardDescriptions/Plate" ); } }
			public static string PlateBag	{ get { return Get("RewardDescriptions/PlateBag" ); } }
			public static string Revive	{ get { return Get("RewardDescriptions/Revive" ); } }
			public static string ReviveBag	{ get { return Get("RewardDescriptions/ReviveBag" ); } }
			public static string ReviveBox	{ get { return Get("RewardDescriptions/ReviveBox" ); } }
			public static string ReviveChest	{ get { return Get("RewardDescriptions/ReviveChest" ); } }
			public static string RevivePack	{ get { return Get("RewardDescriptions/RevivePack" ); } }
			public static string Ruby	{ get { return Get("RewardDescriptions/Ruby" ); } }
			public static string RubyBag	{ get { return Get("RewardDescriptions/RubyBag" ); } }
			public static string RubyBox	{ get { return Get("RewardDescriptions/RubyBox" ); } }
			public static string RubyChest	{ get { return Get("RewardDescriptions/RubyChest" ); } }
			public static string RubyPack	{ get { return Get("RewardDescriptions/RubyPack" ); } }
			/// <summary>
			/// SecondWind has Bag and Pack but no Box or Chest, so its sizes are a subset of the
			/// four-size pattern.
			/// </summary>
			public static string SecondWind	{ get { return Get("RewardDescriptions/SecondWind" ); } }
			public static string SecondWindBag	{ get { return Get("RewardDescriptions/SecondWindBag" ); } }
			public static string SecondWindPack	{ get { return Get("RewardDescriptions/SecondWindPack" ); } }
			public static string Stone	{ get { return Get("RewardDescriptions/Stone" ); } }
			public static string StoneChest	{ get { return Get("RewardDescriptions/StoneChest" ); } }
			public static string Tonic	{ get { return Get("RewardDescriptions/Tonic" ); } }
			public static string TonicBag	{ get { return Get("RewardDescriptions/TonicBag" ); } }
			public static string TonicBox	{ get { return Get("RewardDescriptions/TonicBox" ); } }
			public static string TonicChest	{ get { return Get("RewardDescriptions/TonicChest" ); } }
			public static string TonicPack	{ get { return Get("RewardDescriptions/TonicPack" ); } }
			/// <summary>
			/// Water, like Gold, has only its base term under this prefix. Its wording is looked up
			/// separately from Resource.Water.
			/// </summary>
			public static string Water	{ get { return Get("RewardDescriptions/Water" ); } }
			public static string Wood	{ get { return Get("RewardDescriptions/Wood" ); } }
			public static string WoodChest	{ get { return Get("RewardDescriptions/WoodChest" ); } }
		}

		public static partial class RewardNames
		{
			/// <summary>
			/// Reward names use the "RewardNames/" prefix, parallel to RewardDescriptions, so Beam
			/// has both "RewardNames/Beam" and "RewardDescriptions/Beam" as distinct keys. This
			/// class is partial, so other declarations of ScriptLocalization.RewardNames can add
			/// members alongside these getters.
			/// </summary>
			public static string Beam	{ get { return Get("RewardNames/Beam" ); } }
			public static string BeamBag	{ get { return Get("RewardNames/BeamBag" ); } }
			public static string Bolt	{ get { return Get("RewardNames/Bolt" ); } }
		}

	}
}
