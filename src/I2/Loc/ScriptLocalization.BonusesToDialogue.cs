/*
 * Exposes localized game text as static string properties, grouped into nested classes by
 * category: ability names, bonus names and descriptions, building names, descriptions and tips,
 * character names, class descriptions and dialogue lines. Each getter passes a fixed key of the
 * form "Category/Name" to ScriptLocalization.Get, with false as the second argument, and returns
 * that call's result unchanged. Nothing is stored between reads, so each access does a fresh
 * lookup, and no state or call order is shared among these members. The nested class name matches
 * the key prefix, so callers can write BuildingNames.Bank instead of spelling out
 * "BuildingNames/Bank".
 */
namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class AbilityNames
		{
			/// <summary>
			/// Looks up "AbilityNames/Wisdom" on every read. The key is a plain string literal, so
			/// the compiler cannot catch a typo or a term renamed in the localization data. A
			/// mismatch shows only at run time, through whatever Get returns for that key. Every
			/// getter in this file passes false as the second argument, so a new property should do
			/// the same to behave like its neighbours.
			/// </summary>
			public static string Wisdom {
				get {
					return ScriptLocalization.Get("AbilityNames/Wisdom", false);
				}
			}

			/// <summary>
			/// In every category except Dialogue, the property name and the key suffix are spelled
			/// the same, as here with WornSocks and "AbilityNames/WornSocks". Renaming only the
			/// property leaves the key unchanged, so callers keep getting the same text. Changing
			/// only the literal silently points the property at a different term.
			/// </summary>
			public static string WornSocks {
				get {
					return ScriptLocalization.Get("AbilityNames/WornSocks", false);
				}
			}

			/// <summary>
			/// Same pattern as Wisdom: a read of Wound performs the lookup of "AbilityNames/Wound"
			/// at that moment rather than returning a value fixed when the class loaded.
			/// </summary>
			public static string Wound {
				get {
					return ScriptLocalization.Get("AbilityNames/Wound", false);
				}
			}
		}

		/// <summary>
		/// Holds the longer texts for the bonuses named in BonusNames. Both classes have exactly
		/// the same two members, CopperGeneration and HeroExperience. A bonus's name and
		/// description are two separate keys under two prefixes, so adding a bonus means adding a
		/// property to each class with the same name.
		/// </summary>
		public static class BonusDescriptions
		{
			/// <summary>
			/// Reads "BonusDescriptions/CopperGeneration". It is independent of
			/// BonusNames.CopperGeneration: the two share only the property name, and Get is called
			/// with different keys.
			/// </summary>
			public static string CopperGeneration {
				get {
					return ScriptLocalization.Get("BonusDescriptions/CopperGeneration", false);
				}
			}

			/// <summary>
			/// Reads "BonusDescriptions/HeroExperience". Pairs with BonusNames.HeroExperience by
			/// matching property name only; no code here links the two.
			/// </summary>
			public static string HeroExperience {
				get {
					return ScriptLocalization.Get("BonusDescriptions/HeroExperience", false);
				}
			}
		}

		/// <summary>
		/// Short display names for bonuses, matched to BonusDescriptions by identical property
		/// names. For example, BonusNames.HeroExperience reads "BonusNames/HeroExperience", while
		/// BonusDescriptions.HeroExperience reads "BonusDescriptions/HeroExperience".
		/// </summary>
		public static class BonusNames
		{
			/// <summary>
			/// Reads "BonusNames/CopperGeneration" on each access.
			/// </summary>
			public static string CopperGeneration {
				get {
					return ScriptLocalization.Get("BonusNames/CopperGeneration", false);
				}
			}

			/// <summary>
			/// Reads "BonusNames/HeroExperience" on each access.
			/// </summary>
			public static string HeroExperience {
				get {
					return ScriptLocalization.Get("BonusNames/HeroExperience", false);
				}
			}
		}

		/// <summary>
		/// One description key per building, paired with BuildingNames by property name. The lists
		/// are kept separately: BuildingNames also has Merchant and Wanted, which have no property
		/// here. Code that pairs a name with a description by property name cannot assume every
		/// name has one.
		/// </summary>
		public static class BuildingDescriptions
		{
			/// <summary>
			/// Reads "BuildingDescriptions/Bank". The matching name is BuildingNames.Bank and the
			/// matching tip is BuildingTips.Bank0, each a separate lookup with its own key.
			/// </summary>
			public static string Bank {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Bank", false);
				}
			}

			public static string Blacksmith {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Blacksmith", false);
				}
			}

			public static string BountyOffice {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/BountyOffice", false);
				}
			}

			public static string Cottage {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Cottage", false);
				}
			}

			public static string Fountain {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Fountain", false);
				}
			}

			public static string Hideout {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Hideout", false);
				}
			}

			public static string House {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/House", false);
				}
			}

			public static string Infirmary {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Infirmary", false);
				}
			}

			/// <summary>
			/// Reads "BuildingDescriptions/Inn". Inn has a name and a description here but no
			/// BuildingTips property, so the three building classes do not cover the same set of
			/// buildings.
			/// </summary>
			public static string Inn {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Inn", false);
				}
			}

			public static string JobBoard {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/JobBoard", false);
				}
			}

			/// <summary>
			/// Laboratory and TheLaboratory are separate keys, "BuildingDescriptions/Laboratory"
			/// and "BuildingDescriptions/TheLaboratory", and can resolve to different text. Pick
			/// the property whose key matches the term you mean.
			/// </summary>
			public static string Laboratory {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Laboratory", false);
				}
			}

			public static string Mansion {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Mansion", false);
				}
			}

			public static string Masonry {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Masonry", false);
				}
			}

			public static string Museum {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Museum", false);
				}
			}

			public static string Office {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Office", false);
				}
			}

			public static string PostOffice {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/PostOffice", false);
				}
			}

			public static string Stables {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Stables", false);
				}
			}

			public static string Theater {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Theater", false);
				}
			}

			/// <summary>
			/// Separate from Laboratory above. The only difference in the key is the "The" prefix,
			/// which is part of the literal term name.
			/// </summary>
			public static string TheLaboratory {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/TheLaboratory", false);
				}
			}

			/// <summary>
			/// Reads "BuildingDescriptions/TheSaloon". Unlike the Laboratory pair, there is no
			/// Saloon key without the prefix in this class.
			/// </summary>
			public static string TheSaloon {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/TheSaloon", false);
				}
			}

			public static string TownHall {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/TownHall", false);
				}
			}

			public static string TradingPost {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/TradingPost", false);
				}
			}

			public static string TrainStation {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/TrainStation", false);
				}
			}

			/// <summary>
			/// Reads "BuildingDescriptions/TravelingMerchant". BuildingNames has both Merchant and
			/// TravelingMerchant, but only TravelingMerchant has a description key here.
			/// </summary>
			public static string TravelingMerchant {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/TravelingMerchant", false);
				}
			}

			public static string WaterTower {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/WaterTower", false);
				}
			}

			public static string Well {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Well", false);
				}
			}

			public static string Windmill {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Windmill", false);
				}
			}

			public static string Woodshop {
				get {
					return ScriptLocalization.Get("BuildingDescriptions/Woodshop", false);
				}
			}
		}

		/// <summary>
		/// Display names for buildings under the "BuildingNames/" prefix. It has the same members
		/// as BuildingDescriptions plus Merchant and Wanted, and each property name equals its key
		/// suffix.
		/// </summary>
		public static class BuildingNames
		{
			/// <summary>
			/// Reads "BuildingNames/Bank". A lookup under BuildingDescriptions or BuildingTips for
			/// the same building uses a different prefix, so the three never collide.
			/// </summary>
			public static string Bank {
				get {
					return ScriptLocalization.Get("BuildingNames/Bank", false);
				}
			}

			public static string Blacksmith {
				get {
					return ScriptLocalization.Get("BuildingNames/Blacksmith", false);
				}
			}

			public static string BountyOffice {
				get {
					return ScriptLocalization.Get("BuildingNames/BountyOffice", false);
				}
			}

			public static string Cottage {
				get {
					return ScriptLocalization.Get("BuildingNames/Cottage", false);
				}
			}

			public static string Fountain {
				get {
					return ScriptLocalization.Get("BuildingNames/Fountain", false);
				}
			}

			public static string Hideout {
				get {
					return ScriptLocalization.Get("BuildingNames/Hideout", false);
				}
			}

			public static string House {
				get {
					return ScriptLocalization.Get("BuildingNames/House", false);
				}
			}

			public static string Infirmary {
				get {
					return ScriptLocalization.Get("BuildingNames/Infirmary", false);
				}
			}

			public static string Inn {
				get {
					return ScriptLocalization.Get("BuildingNames/Inn", false);
				}
			}

			public static string JobBoard {
				get {
					return ScriptLocalization.Get("BuildingNames/JobBoard", false);
				}
			}

			/// <summary>
			/// Laboratory and TheLaboratory are two distinct name keys, "BuildingNames/Laboratory"
			/// and "BuildingNames/TheLaboratory", just as in BuildingDescriptions.
			/// </summary>
			public static string Laboratory {
				get {
					return ScriptLocalization.Get("BuildingNames/Laboratory", false);
				}
			}

			public static string Mansion {
				get {
					return ScriptLocalization.Get("BuildingNames/Mansion", false);
				}
			}

			public static string Masonry {
				get {
					return ScriptLocalization.Get("BuildingNames/Masonry", false);
				}
			}

			/// <summary>
			/// "BuildingNames/Merchant" is a key separate from "BuildingNames/TravelingMerchant".
			/// Both properties exist in this class, so choosing one over the other decides which
			/// term is shown.
			/// </summary>
			public static string Merchant {
				get {
					return ScriptLocalization.Get("BuildingNames/Merchant", false);
				}
			}

			public static string Museum {
				get {
					return ScriptLocalization.Get("BuildingNames/Museum", false);
				}
			}

			public static string Office {
				get {
					return ScriptLocalization.Get("BuildingNames/Office", false);
				}
			}

			public static string PostOffice {
				get {
					return ScriptLocalization.Get("BuildingNames/PostOffice", false);
				}
			}

			public static string Stables {
				get {
					return ScriptLocalization.Get("BuildingNames/Stables", false);
				}
			}

			public static string Theater {
				get {
					return ScriptLocalization.Get("BuildingNames/Theater", false);
				}
			}

			public static string TheLaboratory {
				get {
					return ScriptLocalization.Get("BuildingNames/TheLaboratory", false);
				}
			}

			public static string TheSaloon {
				get {
					return ScriptLocalization.Get("BuildingNames/TheSaloon", false);
				}
			}

			public static string TownHall {
				get {
					return ScriptLocalization.Get("BuildingNames/TownHall", false);
				}
			}

			public static string TradingPost {
				get {
					return ScriptLocalization.Get("BuildingNames/TradingPost", false);
				}
			}

			public static string TrainStation {
				get {
					return ScriptLocalization.Get("BuildingNames/TrainStation", false);
				}
			}

			/// <summary>
			/// Reads "BuildingNames/TravelingMerchant". This is the merchant name that has a
			/// matching BuildingDescriptions entry.
			/// </summary>
			public static string TravelingMerchant {
				get {
					return ScriptLocalization.Get("BuildingNames/TravelingMerchant", false);
				}
			}

			/// <summary>
			/// Reads "BuildingNames/Wanted". Among the building classes here, only BuildingNames
			/// has a Wanted member.
			/// </summary>
			public static string Wanted {
				get {
					return ScriptLocalization.Get("BuildingNames/Wanted", false);
				}
			}

			public static string WaterTower {
				get {
					return ScriptLocalization.Get("BuildingNames/WaterTower", false);
				}
			}

			public static string Well {
				get {
					return ScriptLocalization.Get("BuildingNames/Well", false);
				}
			}

			public static string Windmill {
				get {
					return ScriptLocalization.Get("BuildingNames/Windmill", false);
				}
			}

			public static string Woodshop {
				get {
					return ScriptLocalization.Get("BuildingNames/Woodshop", false);
				}
			}
		}

		/// <summary>
		/// Tip keys append a numeric index to the building name, starting at 0. Well is the only
		/// building with two tips, Well0 and Well1. Because the index is part of the literal key, a
		/// further tip needs a new property, such as Well2 reading "BuildingTips/Well2", rather
		/// than a parameter.
		/// </summary>
		public static class BuildingTips
		{
			/// <summary>
			/// Reads "BuildingTips/Bank0". The trailing 0 is part of the term name, not an
			/// argument, so "BuildingTips/Bank" without the digit is a different key.
			/// </summary>
			public static string Bank0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Bank0", false);
				}
			}

			public static string Blacksmith0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Blacksmith0", false);
				}
			}

			public static string Cottage0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Cottage0", false);
				}
			}

			public static string Fountain0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Fountain0", false);
				}
			}

			public static string Hideout0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Hideout0", false);
				}
			}

			public static string House0 {
				get {
					return ScriptLocalization.Get("BuildingTips/House0", false);
				}
			}

			public static string Infirmary0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Infirmary0", false);
				}
			}

			public static string Mansion0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Mansion0", false);
				}
			}

			public static string Masonry0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Masonry0", false);
				}
			}

			public static string Museum0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Museum0", false);
				}
			}

			public static string Office0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Office0", false);
				}
			}

			public static string WaterTower0 {
				get {
					return ScriptLocalization.Get("BuildingTips/WaterTower0", false);
				}
			}

			/// <summary>
			/// First of the two Well tips; reads "BuildingTips/Well0".
			/// </summary>
			public static string Well0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Well0", false);
				}
			}

			/// <summary>
			/// Second Well tip. Its key, "BuildingTips/Well1", differs from Well0's only in the
			/// trailing digit.
			/// </summary>
			public static string Well1 {
				get {
					return ScriptLocalization.Get("BuildingTips/Well1", false);
				}
			}

			public static string Windmill0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Windmill0", false);
				}
			}

			/// <summary>
			/// Reads "BuildingTips/Woodshop0". Like every tip except Well1, it carries index 0.
			/// </summary>
			public static string Woodshop0 {
				get {
					return ScriptLocalization.Get("BuildingTips/Woodshop0", false);
				}
			}
		}

		/// <summary>
		/// Character display names under the "Characters/" prefix. Variants are separate keys
		/// rather than derived text: Boss-suffixed entries such as FanaticBoss sit beside Fanatic;
		/// GhostFemale and GhostMale sit beside plain Ghost; villagers are split by letter. Reading
		/// Ghost, GhostFemale and GhostMale makes three separate lookups that may return three
		/// different strings.
		/// </summary>
		public static class Characters
		{
			/// <summary>
			/// Reads "Characters/Aide". ClassDescriptions.Aide reads "ClassDescriptions/Aide", so
			/// the character name and the class text stay apart even though the property names
			/// match.
			/// </summary>
			public static string Aide {
				get {
					return ScriptLocalization.Get("Characters/Aide", false);
				}
			}

			public static string Assassin {
				get {
					return ScriptLocalization.Get("Characters/Assassin", false);
				}
			}

			public static string Banshee {
				get {
					return ScriptLocalization.Get("Characters/Banshee", false);
				}
			}

			public static string Belle {
				get {
					return ScriptLocalization.Get("Characters/Belle", false);
				}
			}

			public static string BelleChild {
				get {
					return ScriptLocalization.Get("Characters/BelleChild", false);
				}
			}

			public static string BombBot {
				get {
					return ScriptLocalization.Get("Characters/BombBot", false);
				}
			}

			public static string Bomber {
				get {
					return ScriptLocalization.Get("Characters/Bomber", false);
				}
			}

			public static string Brigand {
				get {
					return ScriptLocalization.Get("Characters/Brigand", false);
				}
			}

			public static string Bruiser {
				get {
					return ScriptLocalization.Get("Characters/Bruiser", false);
				}
			}

			public static string Buckeye {
				get {
					return ScriptLocalization.Get("Characters/Buckeye", false);
				}
			}

			public static string Buckfoot {
				get {
					return ScriptLocalization.Get("Characters/Buckfoot", false);
				}
			}

			public static string Chemist {
				get {
					return ScriptLocalization.Get("Characters/Chemist", false);
				}
			}

			public static string Conductor {
				get {
					return ScriptLocalization.Get("Characters/Conductor", false);
				}
			}

			public static string Cutpurse {
				get {
					return ScriptLocalization.Get("Characters/Cutpurse", false);
				}
			}

			public static string Cutthroat {
				get {
					return ScriptLocalization.Get("Characters/Cutthroat", false);
				}
			}

			public static string Demolitionist {
				get {
					return ScriptLocalization.Get("Characters/Demolitionist", false);
				}
			}

			public static string Deputy {
				get {
					return ScriptLocalization.Get("Characters/Deputy", false);
				}
			}

			public static string Digger {
				get {
					return ScriptLocalization.Get("Characters/Digger", false);
				}
			}

			public static string ElectroBot {
				get {
					return ScriptLocalization.Get("Characters/ElectroBot", false);
				}
			}

			public static string Enforcer {
				get {
					return ScriptLocalization.Get("Characters/Enforcer", false);
				}
			}

			public static string Erin {
				get {
					return ScriptLocalization.Get("Characters/Erin", false);
				}
			}

			public static string Fanatic {
				get {
					return ScriptLocalization.Get("Characters/Fanatic", false);
				}
			}

			/// <summary>
			/// "Characters/FanaticBoss" is its own term. Nothing here builds it from Fanatic plus a
			/// suffix, so its text does not change when the Fanatic entry changes.
			/// </summary>
			public static string FanaticBoss {
				get {
					return ScriptLocalization.Get("Characters/FanaticBoss", false);
				}
			}

			public static string Gambler {
				get {
					return ScriptLocalization.Get("Characters/Gambler", false);
				}
			}

			public static string Geologist {
				get {
					return ScriptLocalization.Get("Characters/Geologist", false);
				}
			}

			/// <summary>
			/// Ghost, GhostFemale and GhostMale are three independent keys. Reading Ghost does not
			/// fall back to either gendered variant, or the other way round.
			/// </summary>
			public static string Ghost {
				get {
					return ScriptLocalization.Get("Characters/Ghost", false);
				}
			}

			public static string GhostFemale {
				get {
					return ScriptLocalization.Get("Characters/GhostFemale", false);
				}
			}

			public static string GhostMale {
				get {
					return ScriptLocalization.Get("Characters/GhostMale", false);
				}
			}

			public static string Goon {
				get {
					return ScriptLocalization.Get("Characters/Goon", false);
				}
			}

			public static string Guard {
				get {
					return ScriptLocalization.Get("Characters/Guard", false);
				}
			}

			/// <summary>
			/// Reads "Characters/GuardBoss", separate from "Characters/Guard" on the property
			/// above.
			/// </summary>
			public static string GuardBoss {
				get {
					return ScriptLocalization.Get("Characters/GuardBoss", false);
				}
			}

			public static string HealBot {
				get {
					return ScriptLocalization.Get("Characters/HealBot", false);
				}
			}

			public static string Herbalist {
				get {
					return ScriptLocalization.Get("Characters/Herbalist", false);
				}
			}

			public static string Hoodlum {
				get {
					return ScriptLocalization.Get("Characters/Hoodlum", false);
				}
			}

			public static string Hunter {
				get {
					return ScriptLocalization.Get("Characters/Hunter", false);
				}
			}

			public static string Jacob {
				get {
					return ScriptLocalization.Get("Characters/Jacob", false);
				}
			}

			public static string Lawbringer {
				get {
					return ScriptLocalization.Get("Characters/Lawbringer", false);
				}
			}

			public static string Lookout {
				get {
					return ScriptLocalization.Get("Characters/Lookout", false);
				}
			}

			public static string Looter {
				get {
					return ScriptLocalization.Get("Characters/Looter", false);
				}
			}

			public static string Mabel {
				get {
					return ScriptLocalization.Get("Characters/Mabel", false);
				}
			}

			public static string Marauder {
				get {
					return ScriptLocalization.Get("Characters/Marauder", false);
				}
			}

			public static string Marksman {
				get {
					return ScriptLocalization.Get("Characters/Marksman", false);
				}
			}

			public static string Marshal {
				get {
					return ScriptLocalization.Get("Characters/Marshal", false);
				}
			}

			public static string Mayor {
				get {
					return ScriptLocalization.Get("Characters/Mayor", false);
				}
			}

			public static string Mercenary {
				get {
					return ScriptLocalization.Get("Characters/Mercenary", false);
				}
			}

			/// <summary>
			/// Reads "Characters/MercenaryBoss". As with the other Boss entries, it is a distinct
			/// term.
			/// </summary>
			public static string MercenaryBoss {
				get {
					return ScriptLocalization.Get("Characters/MercenaryBoss", false);
				}
			}

			public static string Miner {
				get {
					return ScriptLocalization.Get("Characters/Miner", false);
				}
			}

			public static string Mole {
				get {
					return ScriptLocalization.Get("Characters/Mole", false);
				}
			}

			/// <summary>
			/// Reads "Characters/MoleKing", a separate key from "Characters/Mole".
			/// </summary>
			public static string MoleKing {
				get {
					return ScriptLocalization.Get("Characters/MoleKing", false);
				}
			}

			public static string Nurse {
				get {
					return ScriptLocalization.Get("Characters/Nurse", false);
				}
			}

			public static string Officer {
				get {
					return ScriptLocalization.Get("Characters/Officer", false);
				}
			}

			public static string Orderly {
				get {
					return ScriptLocalization.Get("Characters/Orderly", false);
				}
			}

			public static string Patrol {
				get {
					return ScriptLocalization.Get("Characters/Patrol", false);
				}
			}

			public static string Petra {
				get {
					return ScriptLocalization.Get("Characters/Petra", false);
				}
			}

			public static string PhantomWrangler {
				get {
					return ScriptLocalization.Get("Characters/PhantomWrangler", false);
				}
			}

			public static string Prospector {
				get {
					return ScriptLocalization.Get("Characters/Prospector", false);
				}
			}

			public static string Pupil {
				get {
					return ScriptLocalization.Get("Characters/Pupil", false);
				}
			}

			public static string Raider {
				get {
					return ScriptLocalization.Get("Characters/Raider", false);
				}
			}

			public static string RaiderBoss {
				get {
					return ScriptLocalization.Get("Characters/RaiderBoss", false);
				}
			}

			public static string Rattles {
				get {
					return ScriptLocalization.Get("Characters/Rattles", false);
				}
			}

			public static string RingLeader {
				get {
					return ScriptLocalization.Get("Characters/RingLeader", false);
				}
			}

			public static string Robber {
				get {
					return ScriptLocalization.Get("Characters/Robber", false);
				}
			}

			public static string Rogue {
				get {
					return ScriptLocalization.Get("Characters/Rogue", false);
				}
			}

			public static string Saboteur {
				get {
					return ScriptLocalization.Get("Characters/Saboteur", false);
				}
			}

			public static string Sage {
				get {
					return ScriptLocalization.Get("Characters/Sage", false);
				}
			}

			public static string Scavenger {
				get {
					return ScriptLocalization.Get("Characters/Scavenger", false);
				}
			}

			public static string Scoundrel {
				get {
					return ScriptLocalization.Get("Characters/Scoundrel", false);
				}
			}

			public static string Scout {
				get {
					return ScriptLocalization.Get("Characters/Scout", false);
				}
			}

			public static string Scrub {
				get {
					return ScriptLocalization.Get("Characters/Scrub", false);
				}
			}

			public static string Sentry {
				get {
					return ScriptLocalization.Get("Characters/Sentry", false);
				}
			}

			public static string ShadowySeeker {
				get {
					return ScriptLocalization.Get("Characters/ShadowySeeker", false);
				}
			}

			public static string Shaman {
				get {
					return ScriptLocalization.Get("Characters/Shaman", false);
				}
			}

			public static string Sheriff {
				get {
					return ScriptLocalization.Get("Characters/Sheriff", false);
				}
			}

			public static string Soldier {
				get {
					return ScriptLocalization.Get("Characters/Soldier", false);
				}
			}

			public static string SpectralAdventurer {
				get {
					return ScriptLocalization.Get("Characters/SpectralAdventurer", false);
				}
			}

			/// <summary>
			/// Reads "Characters/SpectralAdventurerBoss". Its base form, SpectralAdventurer, is
			/// another property with its own key.
			/// </summary>
			public static string SpectralAdventurerBoss {
				get {
					return ScriptLocalization.Get("Characters/SpectralAdventurerBoss", false);
				}
			}

			public static string Spelunker {
				get {
					return ScriptLocalization.Get("Characters/Spelunker", false);
				}
			}

			public static string Spirit {
				get {
					return ScriptLocalization.Get("Characters/Spirit", false);
				}
			}

			public static string SpiritBoss {
				get {
					return ScriptLocalization.Get("Characters/SpiritBoss", false);
				}
			}

			public static string Surgeon {
				get {
					return ScriptLocalization.Get("Characters/Surgeon", false);
				}
			}

			public static string Tamer {
				get {
					return ScriptLocalization.Get("Characters/Tamer", false);
				}
			}

			public static string TankBot {
				get {
					return ScriptLocalization.Get("Characters/TankBot", false);
				}
			}

			public static string Thief {
				get {
					return ScriptLocalization.Get("Characters/Thief", false);
				}
			}

			public static string Thug {
				get {
					return ScriptLocalization.Get("Characters/Thug", false);
				}
			}

			public static string ThugBoss {
				get {
					return ScriptLocalization.Get("Characters/ThugBoss", false);
				}
			}

			public static string VengefulSoul {
				get {
					return ScriptLocalization.Get("Characters/VengefulSoul", false);
				}
			}

			/// <summary>
			/// The villager entries differ only by the letter in the key: VillagerA reads
			/// "Characters/VillagerA", and so on through VillagerH. VillagerChildA is a further
			/// separate key, not a variant of VillagerA.
			/// </summary>
			public static string VillagerA {
				get {
					return ScriptLocalization.Get("Characters/VillagerA", false);
				}
			}

			public static string VillagerB {
				get {
					return ScriptLocalization.Get("Characters/VillagerB", false);
				}
			}

			public static string VillagerC {
				get {
					return ScriptLocalization.Get("Characters/VillagerC", false);
				}
			}

			public static string VillagerChildA {
				get {
					return ScriptLocalization.Get("Characters/VillagerChildA", false);
				}
			}

			public static string VillagerD {
				get {
					return ScriptLocalization.Get("Characters/VillagerD", false);
				}
			}

			public static string VillagerE {
				get {
					return ScriptLocalization.Get("Characters/VillagerE", false);
				}
			}

			public static string VillagerF {
				get {
					return ScriptLocalization.Get("Characters/VillagerF", false);
				}
			}

			public static string VillagerG {
				get {
					return ScriptLocalization.Get("Characters/VillagerG", false);
				}
			}

			public static string VillagerH {
				get {
					return ScriptLocalization.Get("Characters/VillagerH", false);
				}
			}

			public static string WanderingExplorerFemale {
				get {
					return ScriptLocalization.Get("Characters/WanderingExplorerFemale", false);
				}
			}

			public static string WanderingExplorerMale {
				get {
					return ScriptLocalization.Get("Characters/WanderingExplorerMale", false);
				}
			}

			/// <summary>
			/// The key keeps the same all-capital spelling as the property, "Characters/WATR". Any
			/// reference to this term must use exactly this spelling.
			/// </summary>
			public static string WATR {
				get {
					return ScriptLocalization.Get("Characters/WATR", false);
				}
			}

			public static string Weston {
				get {
					return ScriptLocalization.Get("Characters/Weston", false);
				}
			}

			public static string Wildwater {
				get {
					return ScriptLocalization.Get("Characters/Wildwater", false);
				}
			}

			public static string Wrangler {
				get {
					return ScriptLocalization.Get("Characters/Wrangler", false);
				}
			}

			public static string Zealot {
				get {
					return ScriptLocalization.Get("Characters/Zealot", false);
				}
			}
		}

		/// <summary>
		/// Descriptions of character classes under the "ClassDescriptions/" prefix. Many property
		/// names also appear in Characters, such as Aide, Nurse and Wrangler, but the different
		/// prefix means a class description and a character name never share a key. None is the one
		/// member here with no Characters counterpart.
		/// </summary>
		public static class ClassDescriptions
		{
			public static string Aide {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Aide", false);
				}
			}

			public static string Assassin {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Assassin", false);
				}
			}

			public static string Brigand {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Brigand", false);
				}
			}

			public static string Chemist {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Chemist", false);
				}
			}

			public static string Cutpurse {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Cutpurse", false);
				}
			}

			public static string Demolitionist {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Demolitionist", false);
				}
			}

			public static string Deputy {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Deputy", false);
				}
			}

			public static string Digger {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Digger", false);
				}
			}

			public static string Gambler {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Gambler", false);
				}
			}

			public static string Geologist {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Geologist", false);
				}
			}

			public static string Herbalist {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Herbalist", false);
				}
			}

			public static string Hunter {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Hunter", false);
				}
			}

			public static string Lawbringer {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Lawbringer", false);
				}
			}

			public static string Lookout {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Lookout", false);
				}
			}

			public static string Looter {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Looter", false);
				}
			}

			public static string Marauder {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Marauder", false);
				}
			}

			public static string Marksman {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Marksman", false);
				}
			}

			public static string Marshal {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Marshal", false);
				}
			}

			public static string Miner {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Miner", false);
				}
			}

			/// <summary>
			/// Reads "ClassDescriptions/None", an ordinary key handled like the rest. The word None
			/// is just the term name; it does not make this getter behave differently.
			/// </summary>
			public static string None {
				get {
					return ScriptLocalization.Get("ClassDescriptions/None", false);
				}
			}

			public static string Nurse {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Nurse", false);
				}
			}

			public static string Officer {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Officer", false);
				}
			}

			public static string Orderly {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Orderly", false);
				}
			}

			public static string Patrol {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Patrol", false);
				}
			}

			public static string Prospector {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Prospector", false);
				}
			}

			public static string Rogue {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Rogue", false);
				}
			}

			public static string Sage {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Sage", false);
				}
			}

			public static string Scavenger {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Scavenger", false);
				}
			}

			public static string Scoundrel {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Scoundrel", false);
				}
			}

			public static string Scout {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Scout", false);
				}
			}

			public static string Scrub {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Scrub", false);
				}
			}

			public static string Sentry {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Sentry", false);
				}
			}

			public static string Shaman {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Shaman", false);
				}
			}

			public static string Sheriff {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Sheriff", false);
				}
			}

			public static string Spelunker {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Spelunker", false);
				}
			}

			public static string Surgeon {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Surgeon", false);
				}
			}

			public static string Tamer {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Tamer", false);
				}
			}

			public static string Thief {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Thief", false);
				}
			}

			/// <summary>
			/// Reads "ClassDescriptions/Wrangler". Characters.Wrangler and
			/// Characters.PhantomWrangler are separate name keys and share no text with this one.
			/// </summary>
			public static string Wrangler {
				get {
					return ScriptLocalization.Get("ClassDescriptions/Wrangler", false);
				}
			}
		}

		public static partial class Dialogue
		{
			/// <summary>
			/// Dialogue keys contain hyphens, which cannot appear in C# identifiers, so each hyphen
			/// becomes an underscore in the property name. Blacksmith1_1 reads
			/// "Dialogue/Blacksmith1-1", and LTE1_1_3_6A_2 reads "Dialogue/LTE1-1-3-6A-2". The
			/// mapping is written by hand into each literal, so a new property must turn its
			/// underscores back into hyphens when writing its key.
			/// </summary>
			public static string Blacksmith1_1 {
				get {
					return ScriptLocalization.Get("Dialogue/Blacksmith1-1", false);
				}
			}

			/// <summary>
			/// Equipment1A_1 through Equipment4A_1 differ only in the digit before "A". For
			/// example, Equipment3A_1 reads "Dialogue/Equipment3A-1", with the last underscore
			/// turned back into a hyphen.
			/// </summary>
			public static string Equipment1A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/Equipment1A-1", false);
				}
			}

			public static string Equipment2A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/Equipment2A-1", false);
				}
			}

			public static string Equipment3A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/Equipment3A-1", false);
				}
			}

			public static string Equipment4A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/Equipment4A-1", false);
				}
			}

			/// <summary>
			/// Essence1_1 and Essence1_2 share the prefix "Essence1" and differ only in the last
			/// segment: "Dialogue/Essence1-1" and "Dialogue/Essence1-2".
			/// </summary>
			public static string Essence1_1 {
				get {
					return ScriptLocalization.Get("Dialogue/Essence1-1", false);
				}
			}

			public static string Essence1_2 {
				get {
					return ScriptLocalization.Get("Dialogue/Essence1-2", false);
				}
			}

			/// <summary>
			/// Reads "Dialogue/Healing1A-1". Only the final underscore maps to a hyphen; "1A" stays
			/// as one segment.
			/// </summary>
			public static string Healing1A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/Healing1A-1", false);
				}
			}

			/// <summary>
			/// Every underscore in the LTE names becomes a hyphen in the key, so LTE1_1_1_1A_1
			/// reads "Dialogue/LTE1-1-1-1A-1". Segments are copied as written, with no arithmetic
			/// or padding, so LTE1_1_1_5A_1 reads "Dialogue/LTE1-1-1-5A-1".
			/// </summary>
			public static string LTE1_1_1_1A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-1-1A-1", false);
				}
			}

			public static string LTE1_1_1_2A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-1-2A-1", false);
				}
			}

			public static string LTE1_1_1_3A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-1-3A-1", false);
				}
			}

			public static string LTE1_1_1_4A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-1-4A-1", false);
				}
			}

			public static string LTE1_1_1_5A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-1-5A-1", false);
				}
			}

			public static string LTE1_1_2_1A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-2-1A-1", false);
				}
			}

			public static string LTE1_1_2_2A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-2-2A-1", false);
				}
			}

			public static string LTE1_1_2_3A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-2-3A-1", false);
				}
			}

			public static string LTE1_1_2_4A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-2-4A-1", false);
				}
			}

			public static string LTE1_1_2_5A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-2-5A-1", false);
				}
			}

			public static string LTE1_1_3_1A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-3-1A-1", false);
				}
			}

			public static string LTE1_1_3_2A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-3-2A-1", false);
				}
			}

			public static string LTE1_1_3_3A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-3-3A-1", false);
				}
			}

			public static string LTE1_1_3_4A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-3-4A-1", false);
				}
			}

			public static string LTE1_1_3_5A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-3-5A-1", false);
				}
			}

			/// <summary>
			/// LTE1_1_3_6A is the only LTE group here with more than one final segment, running
			/// from LTE1_1_3_6A_1 to LTE1_1_3_6A_4. Each is a separate key, ending in -1 through
			/// -4.
			/// </summary>
			public static string LTE1_1_3_6A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-3-6A-1", false);
				}
			}

			/// <summary>
			/// Reads "Dialogue/LTE1-1-3-6A-2", the second of the four entries in this group.
			/// </summary>
			public static string LTE1_1_3_6A_2 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-3-6A-2", false);
				}
			}

			public static string LTE1_1_3_6A_3 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-3-6A-3", false);
				}
			}

			public static string LTE1_1_3_6A_4 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-3-6A-4", false);
				}
			}

			/// <summary>
			/// Reads "Dialogue/LTE1-1-3-7A-1". It follows the 6A group but has only the single -1
			/// entry.
			/// </summary>
			public static string LTE1_1_3_7A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE1-1-3-7A-1", false);
				}
			}

			/// <summary>
			/// The only entry here whose first LTE segment is 2. Its key is
			/// "Dialogue/LTE2-1-2-1A-1", built by the same underscore-to-hyphen rule.
			/// </summary>
			public static string LTE2_1_2_1A_1 {
				get {
					return ScriptLocalization.Get("Dialogue/LTE2-1-2-1A-1", false);
				}
			}
		}
	}
}
