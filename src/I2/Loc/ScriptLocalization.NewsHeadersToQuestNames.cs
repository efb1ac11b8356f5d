/*
 * Exposes localized text as static string properties, grouped into nested classes by category:
 * news headers and subheaders, general interface words, popups, quest descriptions and quest
 * names. Each property builds no text of its own; its getter calls Get with a fixed key of the
 * form "Category/Term" and a second argument of false, and returns whatever Get returns. Because
 * the call sits in the getter, Get runs again on every read, so callers that copy a value into a
 * field keep that earlier result. The classes hold no state and need no setup or call order of
 * their own, and all behaviour beyond the key text comes from Get.
 */
using UnityEngine;
using I2.Loc;
using System;

namespace I2.Loc
{
	public static partial class ScriptLocalization
    {
		public static partial class NewsHeaders
		{	
			/// <summary>
			/// Reading ScriptLocalization.NewsHeaders.WelcomeToBandits passes
			/// "NewsHeaders/WelcomeToBandits" to Get. NewsSubheaders has a property with the same
			/// name, but its key starts with "NewsSubheaders/", so the two properties ask Get for
			/// different terms and can return different text.
			/// </summary>
			public static string WelcomeToBandits													{ get { return Get("NewsHeaders/WelcomeToBandits", false); } }
		}
		/// <summary>
		/// NewsSubheaders is not declared partial, unlike NewsHeaders and QuestNames. Under C#
		/// rules, a second declaration of a nested class with this name inside ScriptLocalization
		/// would not compile, so new subheader terms have to be added to this class.
		/// </summary>
		public static class NewsSubheaders
		{	
			/// <summary>
			/// A hyphen cannot appear in a C# identifier, so the property is named LTE1_1 while the
			/// key passed to Get stays "NewsSubheaders/LTE1-1". Searching the code for the key text
			/// will not find this property by name, and changing the key means editing the string
			/// literal, not renaming the property.
			/// </summary>
			public static string LTE1_1																{ get { return Get("NewsSubheaders/LTE1-1", false); } }
			/// <summary>
			/// The term name PvPSeason also appears under QuestDescriptions. The prefix makes
			/// "NewsSubheaders/PvPSeason" and "QuestDescriptions/PvPSeason" separate keys, so
			/// changing one property's key leaves the other's lookup unchanged.
			/// </summary>
			public static string PvPSeason															{ get { return Get("NewsSubheaders/PvPSeason", false); } }
			public static string StarterPack														{ get { return Get("NewsSubheaders/StarterPack", false); } }
			public static string WelcomeToBandits													{ get { return Get("NewsSubheaders/WelcomeToBandits", false); } }
		}
		/// <summary>
		/// Other collects general interface words under one category prefix. Because it is nested,
		/// callers write ScriptLocalization.Other.X, which keeps these short names from clashing
		/// with types elsewhere. It is not partial either, so its members must stay in this one
		/// declaration.
		/// </summary>
		public static class Other
		{	
			/// <summary>
			/// Every property below repeats one pattern: the key is "Other/" plus the term, and
			/// nothing is cached, so each read calls Get again. A new term is added by copying one
			/// line and changing both the property name and the text after the slash.
			/// </summary>
			public static string Aim																{ get { return Get("Other/Aim", false); } }
			public static string AreaComplete														{ get { return Get("Other/AreaComplete", false); } }
			public static string Attack																{ get { return Get("Other/Attack", false); } }
			/// <summary>
			/// Belt and Belts are separate keys, one per word form. Nothing here chooses between
			/// them by count, so a caller showing 1 belt or 3 belts has to read the matching
			/// property itself.
			/// </summary>
			public static string Belt																{ get { return Get("Other/Belt", false); } }
			public static string Belts																{ get { return Get("Other/Belts", false); } }
			public static string Bonuses															{ get { return Get("Other/Bonuses", false); } }
			public static string Campaign															{ get { return Get("Other/Campaign", false); } }
			public static string Cancel																{ get { return Get("Other/Cancel", false); } }
			public static string Charm																{ get { return Get("Other/Charm", false); } }
			public static string Charms																{ get { return Get("Other/Charms", false); } }
			public static string Claim																{ get { return Get("Other/Claim", false); } }
			public static string Collect															{ get { return Get("Other/Collect", false); } }
			/// <summary>
			/// Lookup does not depend on declaration order. The members are listed alphabetically
			/// ignoring case; for example, SOLD sits between Seconds and SpecialOffer, and Maxed
			/// comes before MaxLevel because "e" sorts before "l".
			/// </summary>
			public static string CollectedTreasures													{ get { return Get("Other/CollectedTreasures", false); } }
			public static string Completed															{ get { return Get("Other/Completed", false); } }
			public static string Construction														{ get { return Get("Other/Construction", false); } }
			public static string Continue															{ get { return Get("Other/Continue", false); } }
			public static string Craftables															{ get { return Get("Other/Craftables", false); } }
			/// <summary>
			/// Day/Days here, and later Hour/Hours, Minute/Minutes, Second/Seconds and Week/Weeks,
			/// are singular and plural pairs for time units. The pair is chosen by the caller;
			/// these getters only pass one fixed key each.
			/// </summary>
			public static string Day																{ get { return Get("Other/Day", false); } }
			public static string Days																{ get { return Get("Other/Days", false); } }
			public static string Defense															{ get { return Get("Other/Defense", false); } }
			public static string Done																{ get { return Get("Other/Done", false); } }
			public static string DownloadingContent													{ get { return Get("Other/DownloadingContent", false); } }
			public static string Enter																{ get { return Get("Other/Enter", false); } }
			public static string Equip																{ get { return Get("Other/Equip", false); } }
			public static string Error																{ get { return Get("Other/Error", false); } }
			public static string Exit																{ get { return Get("Other/Exit", false); } }
			public static string Expired															{ get { return Get("Other/Expired", false); } }
			public static string Faction															{ get { return Get("Other/Faction", false); } }
			public static string FactionBonusDamage													{ get { return Get("Other/FactionBonusDamage", false); } }
			public static string Factions															{ get { return Get("Other/Factions", false); } }
			/// <summary>
			/// The key suffix matches the property name exactly, as it does for every property in
			/// this class; "Other/FactionsPopupDescription" is passed to Get unchanged.
			/// </summary>
			public static string FactionsPopupDescription											{ get { return Get("Other/FactionsPopupDescription", false); } }
			public static string Feature															{ get { return Get("Other/Feature", false); } }
			public static string Filled																{ get { return Get("Other/Filled", false); } }
			public static string FindRival															{ get { return Get("Other/FindRival", false); } }
			public static string Finish																{ get { return Get("Other/Finish", false); } }
			public static string Free																{ get { return Get("Other/Free", false); } }
			public static string Health																{ get { return Get("Other/Health", false); } }
			public static string Heroes																{ get { return Get("Other/Heroes", false); } }
			public static string Hire																{ get { return Get("Other/Hire", false); } }
			public static string Hour																{ get { return Get("Other/Hour", false); } }
			public static string Hours																{ get { return Get("Other/Hours", false); } }
			public static string Inbox																{ get { return Get("Other/Inbox", false); } }
			public static string Info																{ get { return Get("Other/Info", false); } }
			public static string Inventory															{ get { return Get("Other/Inventory", false); } }
			public static string ItemReceived														{ get { return Get("Other/ItemReceived", false); } }
			public static string Items																{ get { return Get("Other/Items", false); } }
			public static string Level																{ get { return Get("Other/Level", false); } }
			public static string LimitedExclamation													{ get { return Get("Other/LimitedExclamation", false); } }
			public static string Loading															{ get { return Get("Other/Loading", false); } }
			public static string Market																{ get { return Get("Other/Market", false); } }
			public static string Materials															{ get { return Get("Other/Materials", false); } }
			/// <summary>
			/// Max, Maxed and MaxLevel are three distinct keys. Merging or renaming any one of them
			/// changes only the term that property asks Get for.
			/// </summary>
			public static string Max																{ get { return Get("Other/Max", false); } }
			public static string Maxed																{ get { return Get("Other/Maxed", false); } }
			public static string MaxLevel															{ get { return Get("Other/MaxLevel", false); } }
			public static string Minute																{ get { return Get("Other/Minute", false); } }
			public static string Minutes															{ get { return Get("Other/Minutes", false); } }
			public static string NewItem															{ get { return Get("Other/NewItem", false); } }
			public static string News																{ get { return Get("Other/News", false); } }
			public static string NewSeason															{ get { return Get("Other/NewSeason", false); } }
			public static string Next																{ get { return Get("Other/Next", false); } }
			public static string NextPrize															{ get { return Get("Other/NextPrize", false); } }
			public static string NextPrizeIn														{ get { return Get("Other/NextPrizeIn", false); } }
			public static string No																	{ get { return Get("Other/No", false); } }
			/// <summary>
			/// The key keeps the identifier's capitals exactly, so "Other/OK" is passed rather than
			/// "Other/Ok". SOLD follows the same rule with "Other/SOLD".
			/// </summary>
			public static string OK																	{ get { return Get("Other/OK", false); } }
			public static string Options															{ get { return Get("Other/Options", false); } }
			public static string OutOfWater															{ get { return Get("Other/OutOfWater", false); } }
			public static string Progress															{ get { return Get("Other/Progress", false); } }
			public static string Purchase															{ get { return Get("Other/Purchase", false); } }
			public static string Quantity															{ get { return Get("Other/Quantity", false); } }
			public static string Quests																{ get { return Get("Other/Quests", false); } }
			/// <summary>
			/// Quit, QuitDesc and QuitTitle are separate keys for one action. Each is read
			/// separately, so a caller that shows a title and a description reads two properties,
			/// which means two calls to Get.
			/// </summary>
			public static string Quit																{ get { return Get("Other/Quit", false); } }
			public static string QuitDesc															{ get { return Get("Other/QuitDesc", false); } }
			public static string QuitTitle															{ get { return Get("Other/QuitTitle", false); } }
			public static string Rank																{ get { return Get("Other/Rank", false); } }
			public static string Recruit															{ get { return Get("Other/Recruit", false); } }
			public static string Repair																{ get { return Get("Other/Repair", false); } }
			public static string Replace															{ get { return Get("Other/Replace", false); } }
			public static string RequiresLevel														{ get { return Get("Other/RequiresLevel", false); } }
			public static string Research															{ get { return Get("Other/Research", false); } }
			public static string Reset																{ get { return Get("Other/Reset", false); } }
			public static string Resources															{ get { return Get("Other/Resources", false); } }
			public static string Resume																{ get { return Get("Other/Resume", false); } }
			public static string Rewards															{ get { return Get("Other/Rewards", false); } }
			public static string Ring																{ get { return Get("Other/Ring", false); } }
			public static string Rings																{ get { return Get("Other/Rings", false); } }
			public static string Second																{ get { return Get("Other/Second", false); } }
			public static string Seconds															{ get { return Get("Other/Seconds", false); } }
			public static string SOLD																{ get { return Get("Other/SOLD", false); } }
			public static string SpecialOffer														{ get { return Get("Other/SpecialOffer", false); } }
			public static string Speed																{ get { return Get("Other/Speed", false); } }
			public static string StoreCountDown														{ get { return Get("Other/StoreCountDown", false); } }
			public static string StoreResearchRequire												{ get { return Get("Other/StoreResearchRequire", false); } }
			public static string Surrender															{ get { return Get("Other/Surrender", false); } }
			public static string Theater															{ get { return Get("Other/Theater", false); } }
			/// <summary>
			/// TheTown and Town are separate keys even though one name extends the other. Each
			/// property sends its own full suffix to Get, so they resolve independently.
			/// </summary>
			public static string TheTown															{ get { return Get("Other/TheTown", false); } }
			/// <summary>
			/// TimeLasts, TimeLeft and TimeRemaining are three separate terms. The getters add no
			/// time value, so any duration shown with this text is formatted by the caller.
			/// </summary>
			public static string TimeLasts															{ get { return Get("Other/TimeLasts", false); } }
			public static string TimeLeft															{ get { return Get("Other/TimeLeft", false); } }
			public static string TimeRemaining														{ get { return Get("Other/TimeRemaining", false); } }
			public static string Town																{ get { return Get("Other/Town", false); } }
			public static string TownLevel															{ get { return Get("Other/TownLevel", false); } }
			public static string Upgrade															{ get { return Get("Other/Upgrade", false); } }
			public static string Wanted																{ get { return Get("Other/Wanted", false); } }
			public static string Week																{ get { return Get("Other/Week", false); } }
			public static string Weeks																{ get { return Get("Other/Weeks", false); } }
			public static string Win																{ get { return Get("Other/Win", false); } }
			public static string WinNextDuel														{ get { return Get("Other/WinNextDuel", false); } }
			public static string WinningStreak														{ get { return Get("Other/WinningStreak", false); } }
			/// <summary>
			/// Yes closes the alphabetical run. Its partner, No, sits earlier in the list; order
			/// has no effect on which key either one passes.
			/// </summary>
			public static string Yes																{ get { return Get("Other/Yes", false); } }
		}
		/// <summary>
		/// Popups gathers popup text under the "Popups/" prefix. Many of its terms come in Title
		/// and Description pairs, such as HeroCapacityTitle with its Repair and Upgrade
		/// descriptions, and each half of a pair is a separate key.
		/// </summary>
		public static class Popups
		{	
			public static string CannotConnectServer												{ get { return Get("Popups/CannotConnectServer", false); } }
			/// <summary>
			/// Two descriptions share the HeroCapacity title key, one ending in Repair and one in
			/// Upgrade. The caller chooses which description to read; the title property is the
			/// same in both cases.
			/// </summary>
			public static string HeroCapacityDescriptionRepair										{ get { return Get("Popups/HeroCapacityDescriptionRepair", false); } }
			public static string HeroCapacityDescriptionUpgrade										{ get { return Get("Popups/HeroCapacityDescriptionUpgrade", false); } }
			public static string HeroCapacityTitle													{ get { return Get("Popups/HeroCapacityTitle", false); } }
			public static string MaxLevelDescription												{ get { return Get("Popups/MaxLevelDescription", false); } }
			public static string MaxLevelTitle														{ get { return Get("Popups/MaxLevelTitle", false); } }
			/// <summary>
			/// The NotEnough terms from here down differ only in their suffix, such as Basic,
			/// Copper, Essence, Gem, Gold, Item, Tokens and Water. Some have Description, Title or
			/// Storage variants and some have no suffix, so each needed variant is its own
			/// property.
			/// </summary>
			public static string NotEnoughBasicDescription											{ get { return Get("Popups/NotEnoughBasicDescription", false); } }
			public static string NotEnoughBasicTitle												{ get { return Get("Popups/NotEnoughBasicTitle", false); } }
			public static string NotEnoughCopperStorage												{ get { return Get("Popups/NotEnoughCopperStorage", false); } }
			public static string NotEnoughEssenceDescription										{ get { return Get("Popups/NotEnoughEssenceDescription", false); } }
			public static string NotEnoughEssenceStorage											{ get { return Get("Popups/NotEnoughEssenceStorage", false); } }
			public static string NotEnoughEssenceTitle												{ get { return Get("Popups/NotEnoughEssenceTitle", false); } }
			public static string NotEnoughGemDescription											{ get { return Get("Popups/NotEnoughGemDescription", false); } }
			public static string NotEnoughGold														{ get { return Get("Popups/NotEnoughGold", false); } }
			public static string NotEnoughGoldTown													{ get { return Get("Popups/NotEnoughGoldTown", false); } }
			public static string NotEnoughItemStorage												{ get { return Get("Popups/NotEnoughItemStorage", false); } }
			/// <summary>
			/// The key is exactly "Popups/NotEnoughMissingTitle". Like the other keys, it passes
			/// through to Get unchanged, with no suffix added or removed.
			/// </summary>
			public static string NotEnoughMissingTitle												{ get { return Get("Popups/NotEnoughMissingTitle", false); } }
			public static string NotEnoughTokens													{ get { return Get("Popups/NotEnoughTokens", false); } }
			public static string NotEnoughWaterStorage												{ get { return Get("Popups/NotEnoughWaterStorage", false); } }
			/// <summary>
			/// PurchaseErrorDescription, PurchaseErrorRetryDescription and PurchaseErrorTitle are
			/// three keys. A caller showing the retry variant reads the Retry description together
			/// with the shared title.
			/// </summary>
			public static string PurchaseErrorDescription											{ get { return Get("Popups/PurchaseErrorDescription", false); } }
			public static string PurchaseErrorRetryDescription										{ get { return Get("Popups/PurchaseErrorRetryDescription", false); } }
			public static string PurchaseErrorTitle													{ get { return Get("Popups/PurchaseErrorTitle", false); } }
			/// <summary>
			/// The ResetProgress terms share one title key, ResetProgressTitle, and offer several
			/// description keys: ChangeTeam, EnterArea, EventDifficulty, EventLoss and Normal. The
			/// getter does not pick among them; the caller reads the one that matches its case.
			/// </summary>
			public static string ResetProgressChangeTeamDescription									{ get { return Get("Popups/ResetProgressChangeTeamDescription", false); } }
			public static string ResetProgressEnterAreaDescription									{ get { return Get("Popups/ResetProgressEnterAreaDescription", false); } }
			public static string ResetProgressEventDifficulty										{ get { return Get("Popups/ResetProgressEventDifficulty", false); } }
			public static string ResetProgressEventLoss												{ get { return Get("Popups/ResetProgressEventLoss", false); } }
			public static string ResetProgressNormalDescription										{ get { return Get("Popups/ResetProgressNormalDescription", false); } }
			public static string ResetProgressTitle													{ get { return Get("Popups/ResetProgressTitle", false); } }
			public static string SurrenderDescription												{ get { return Get("Popups/SurrenderDescription", false); } }
		}
		/// <summary>
		/// QuestDescriptions uses the "QuestDescriptions/" prefix with the same term suffixes that
		/// QuestNames uses. CollectBadge therefore exists as two keys, one for the description and
		/// one for the name, and the two can return different text.
		/// </summary>
		public static class QuestDescriptions
		{	
			public static string CollectBadge														{ get { return Get("QuestDescriptions/CollectBadge", false); } }
			public static string CollectMount														{ get { return Get("QuestDescriptions/CollectMount", false); } }
			public static string CollectTreasure													{ get { return Get("QuestDescriptions/CollectTreasure", false); } }
			public static string CompleteJob														{ get { return Get("QuestDescriptions/CompleteJob", false); } }
			/// <summary>
			/// The digits in CompleteRegion11 through CompleteRegion66 are literal key text, not
			/// computed from a parameter. Each region term needs its own property with its own
			/// string, and reading CompleteRegion11 always passes
			/// "QuestDescriptions/CompleteRegion11".
			/// </summary>
			public static string CompleteRegion11													{ get { return Get("QuestDescriptions/CompleteRegion11", false); } }
			public static string CompleteRegion12													{ get { return Get("QuestDescriptions/CompleteRegion12", false); } }
			public static string CompleteRegion14													{ get { return Get("QuestDescriptions/CompleteRegion14", false); } }
			public static string CompleteRegion21													{ get { return Get("QuestDescriptions/CompleteRegion21", false); } }
			public static string CompleteRegion24													{ get { return Get("QuestDescriptions/CompleteRegion24", false); } }
			public static string CompleteRegion33													{ get { return Get("QuestDescriptions/CompleteRegion33", false); } }
			public static string CompleteRegion35													{ get { return Get("QuestDescriptions/CompleteRegion35", false); } }
			public static string CompleteRegion41													{ get { return Get("QuestDescriptions/CompleteRegion41", false); } }
			public static string CompleteRegion45													{ get { return Get("QuestDescriptions/CompleteRegion45", false); } }
			public static string CompleteRegion51													{ get { return Get("QuestDescriptions/CompleteRegion51", false); } }
			public static string CompleteRegion54													{ get { return Get("QuestDescriptions/CompleteRegion54", false); } }
			public static string CompleteRegion56													{ get { return Get("QuestDescriptions/CompleteRegion56", false); } }
			public static string CompleteRegion66													{ get { return Get("QuestDescriptions/CompleteRegion66", false); } }
			/// <summary>
			/// CompleteZone terms come in Gold and Silver pairs for zones 1 through 6, giving
			/// twelve properties in this class. The zone number and tier are spelled into each key.
			/// </summary>
			public static string CompleteZone1Gold													{ get { return Get("QuestDescriptions/CompleteZone1Gold", false); } }
			public static string CompleteZone1Silver												{ get { return Get("QuestDescriptions/CompleteZone1Silver", false); } }
			public static string CompleteZone2Gold													{ get { return Get("QuestDescriptions/CompleteZone2Gold", false); } }
			public static string CompleteZone2Silver												{ get { return Get("QuestDescriptions/CompleteZone2Silver", false); } }
			public static string CompleteZone3Gold													{ get { return Get("QuestDescriptions/CompleteZone3Gold", false); } }
			public static string CompleteZone3Silver												{ get { return Get("QuestDescriptions/CompleteZone3Silver", false); } }
			public static string CompleteZone4Gold													{ get { return Get("QuestDescriptions/CompleteZone4Gold", false); } }
			public static string CompleteZone4Silver												{ get { return Get("QuestDescriptions/CompleteZone4Silver", false); } }
			public static string CompleteZone5Gold													{ get { return Get("QuestDescriptions/CompleteZone5Gold", false); } }
			public static string CompleteZone5Silver												{ get { return Get("QuestDescriptions/CompleteZone5Silver", false); } }
			public static string CompleteZone6Gold													{ get { return Get("QuestDescriptions/CompleteZone6Gold", false); } }
			public static string CompleteZone6Silver												{ get { return Get("QuestDescriptions/CompleteZone6Silver", false); } }
			/// <summary>
			/// The Craft terms, from CraftBeam to CraftPlate, each pass a fixed key. Any quantity
			/// or item detail shown with this text is not supplied by these getters.
			/// </summary>
			public static string CraftBeam															{ get { return Get("QuestDescriptions/CraftBeam", false); } }
			public static string CraftBolt															{ get { return Get("QuestDescriptions/CraftBolt", false); } }
			public static string CraftBrick															{ get { return Get("QuestDescriptions/CraftBrick", false); } }
			public static string CraftCinderblock													{ get { return Get("QuestDescriptions/CraftCinderblock", false); } }
			public static string CraftCobblestone													{ get { return Get("QuestDescriptions/CraftCobblestone", false); } }
			public static string CraftLog															{ get { return Get("QuestDescriptions/CraftLog", false); } }
			public static string CraftNail															{ get { return Get("QuestDescriptions/CraftNail", false); } }
			public static string CraftPlank															{ get { return Get("QuestDescriptions/CraftPlank", false); } }
			public static string CraftPlate															{ get { return Get("QuestDescriptions/CraftPlate", false); } }
			public static string HireHero															{ get { return Get("QuestDescriptions/HireHero", false); } }
			/// <summary>
			/// The Kill terms, from KillDisciple to KillRobber, follow the same pattern. Each
			/// property name matches its key suffix exactly, so adding an enemy type means adding
			/// one property and one key.
			/// </summary>
			public static string KillDisciple														{ get { return Get("QuestDescriptions/KillDisciple", false); } }
			public static string KillDominion														{ get { return Get("QuestDescriptions/KillDominion", false); } }
			public static string KillGhost															{ get { return Get("QuestDescriptions/KillGhost", false); } }
			public static string KillHoodlum														{ get { return Get("QuestDescriptions/KillHoodlum", false); } }
			public static string KillMercenary														{ get { return Get("QuestDescriptions/KillMercenary", false); } }
			public static string KillRobber															{ get { return Get("QuestDescriptions/KillRobber", false); } }
			public static string NameTown															{ get { return Get("QuestDescriptions/NameTown", false); } }
			public static string PromoteHero														{ get { return Get("QuestDescriptions/PromoteHero", false); } }
			public static string PurchaseItem														{ get { return Get("QuestDescriptions/PurchaseItem", false); } }
			/// <summary>
			/// PvPSeason here passes "QuestDescriptions/PvPSeason", which is a separate key from
			/// the NewsSubheaders term with the same suffix.
			/// </summary>
			public static string PvPSeason															{ get { return Get("QuestDescriptions/PvPSeason", false); } }
			public static string PvPStreak															{ get { return Get("QuestDescriptions/PvPStreak", false); } }
			/// <summary>
			/// The Repair terms each name one building, from RepairBank through RepairWoodshop.
			/// UpgradeCottage is a separate term from RepairCottage, so one building can have more
			/// than one quest text.
			/// </summary>
			public static string RepairBank															{ get { return Get("QuestDescriptions/RepairBank", false); } }
			public static string RepairBlacksmith													{ get { return Get("QuestDescriptions/RepairBlacksmith", false); } }
			public static string RepairBountyOffice													{ get { return Get("QuestDescriptions/RepairBountyOffice", false); } }
			public static string RepairCottage														{ get { return Get("QuestDescriptions/RepairCottage", false); } }
			public static string RepairHideout														{ get { return Get("QuestDescriptions/RepairHideout", false); } }
			public static string RepairInfirmary													{ get { return Get("QuestDescriptions/RepairInfirmary", false); } }
			public static string RepairJobBoard														{ get { return Get("QuestDescriptions/RepairJobBoard", false); } }
			public static string RepairLaboratory													{ get { return Get("QuestDescriptions/RepairLaboratory", false); } }
			public static string RepairMasonry														{ get { return Get("QuestDescriptions/RepairMasonry", false); } }
			public static string RepairMuseum														{ get { return Get("QuestDescriptions/RepairMuseum", false); } }
			public static string RepairOffice														{ get { return Get("QuestDescriptions/RepairOffice", false); } }
			public static string RepairPostOffice													{ get { return Get("QuestDescriptions/RepairPostOffice", false); } }
			public static string RepairSaloon														{ get { return Get("QuestDescriptions/RepairSaloon", false); } }
			public static string RepairStables														{ get { return Get("QuestDescriptions/RepairStables", false); } }
			public static string RepairTravelingMerchant											{ get { return Get("QuestDescriptions/RepairTravelingMerchant", false); } }
			public static string RepairWoodshop														{ get { return Get("QuestDescriptions/RepairWoodshop", false); } }
			/// <summary>
			/// SaloonLevelUp and RepairSaloon are independent keys, so editing the text for one
			/// does not touch the other.
			/// </summary>
			public static string SaloonLevelUp														{ get { return Get("QuestDescriptions/SaloonLevelUp", false); } }
			public static string UpgradeCottage														{ get { return Get("QuestDescriptions/UpgradeCottage", false); } }
			/// <summary>
			/// WinDuel and WinPvPDuel differ by one word in the key. Get receives whichever exact
			/// string the property holds.
			/// </summary>
			public static string WinDuel															{ get { return Get("QuestDescriptions/WinDuel", false); } }
			public static string WinPvPDuel															{ get { return Get("QuestDescriptions/WinPvPDuel", false); } }
		}
		public static partial class QuestNames
		{	
			/// <summary>
			/// QuestNames is partial, so under C# rules its members may be split across several
			/// declarations of the class. The properties here use the "QuestNames/" prefix with
			/// suffixes that match QuestDescriptions, so the same quest can be shown as a name and
			/// a description by reading the property with the same name in each class.
			/// </summary>
			public static string CollectBadge														{ get { return Get("QuestNames/CollectBadge", false); } }
			public static string CollectMount														{ get { return Get("QuestNames/CollectMount", false); } }
			public static string CollectTreasure													{ get { return Get("QuestNames/CollectTreasure", false); } }
			public static string CompleteJob														{ get { return Get("QuestNames/CompleteJob", false); } }
			/// <summary>
			/// As in QuestDescriptions, the region digits are part of the literal key, and there is
			/// one property per region term.
			/// </summary>
			public static string CompleteRegion11													{ get { return Get("QuestNames/CompleteRegion11", false); } }
			public static string CompleteRegion12													{ get { return Get("QuestNames/CompleteRegion12", false); } }
			public static string CompleteRegion14													{ get { return Get("QuestNames/CompleteRegion14", false); } }
			public static string CompleteRegion21													{ get { return Get("QuestNames/CompleteRegion21", false); } }
			public static string CompleteRegion24													{ get { return Get("QuestNames/CompleteRegion24", false); } }
			public static string CompleteRegion33													{ get { return Get("QuestNames/CompleteRegion33", false); } }
			public static string CompleteRegion35													{ get { return Get("QuestNames/CompleteRegion35", false); } }
			public static string CompleteRegion41													{ get { return Get("QuestNames/CompleteRegion41", false); } }
			public static string CompleteRegion45													{ get { return Get("QuestNames/CompleteRegion45", false); } }
			public static string CompleteRegion51													{ get { return Get("QuestNames/CompleteRegion51", false); } }
			public static string CompleteRegion54													{ get { return Get("QuestNames/CompleteRegion54", false); } }
			public static string CompleteRegion56													{ get { return Get("QuestNames/CompleteRegion56", false); } }
			public static string CompleteRegion66													{ get { return Get("QuestNames/CompleteRegion66", false); } }
			/// <summary>
			/// The Gold and Silver zone pairs mirror those in QuestDescriptions; for example,
			/// "QuestNames/CompleteZone3Gold" and "QuestDescriptions/CompleteZone3Gold" are two
			/// keys looked up separately.
			/// </summary>
			public static string CompleteZone1Gold													{ get { return Get("QuestNames/CompleteZone1Gold", false); } }
			public static string CompleteZone1Silver												{ get { return Get("QuestNames/CompleteZone1Silver", false); } }
			public static string CompleteZone2Gold													{ get { return Get("QuestNames/CompleteZone2Gold", false); } }
			public static string CompleteZone2Silver												{ get { return Get("QuestNames/CompleteZone2Silver", false); } }
			public static string CompleteZone3Gold													{ get { return Get("QuestNames/CompleteZone3Gold", false); } }
			public static string CompleteZone3Silver												{ get { return Get("QuestNames/CompleteZone3Silver", false); } }
			public static string CompleteZone4Gold													{ get { return Get("QuestNames/CompleteZone4Gold", false); } }
			public static string CompleteZone4Silver												{ get { return Get("QuestNames/CompleteZone4Silver", false); } }
			public static string CompleteZone5Gold													{ get { return Get("QuestNames/CompleteZone5Gold", false); } }
			public static string CompleteZone5Silver												{ get { return Get("QuestNames/CompleteZone5Silver", false); } }
			public static string CompleteZone6Gold													{ get { return Get("QuestNames/CompleteZone6Gold", false); } }
			public static string CompleteZone6Silver												{ get { return Get("QuestNames/CompleteZone6Silver", false); } }
			/// <summary>
			/// The Craft terms in this class begin here, each asking Get for its "QuestNames/" key
			/// on every read.
			/// </summary>
			public static string CraftBeam															{ get { return Get("QuestNames/CraftBeam", false); } }
			public static string CraftBolt															{ get { return Get("QuestNames/CraftBolt", false); } }
			public static string CraftBrick															{ get { return Get("QuestNames/CraftBrick", false); } }
			public static string CraftCinderblock													{ get { return Get("QuestNames/CraftCinderblock", false); } }
			public static string CraftCobblestone													{ get { return Get("QuestNames/CraftCobblestone", false); } }
			/// <summary>
			/// CraftLog is the last term declared in this QuestNames declaration, and its key is
			/// "QuestNames/CraftLog".
			/// </summary>
			public static string CraftLog															{ get { return Get("QuestNames/CraftLog", false); } }
		}
	}
}
