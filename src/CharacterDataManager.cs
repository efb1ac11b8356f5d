/*
 * Loads game design tables from CSV text into an in-memory cache on a singleton: factions,
 * characters, classes, heroes, castable spell types, ability cards and effects. It then answers
 * lookups and stat calculations against that cache. ParseLocal or ParseServer run the parsers in a
 * fixed order because later tables resolve references into earlier ones: classes look up
 * characters and faction data, heroes attach to classes, and a final pass turns card rows into
 * SpellData on the matching hero or into a shared common-spell list. Each CSV parser skips the
 * header row, reads cells by column index, and keeps a row only when the A/B test group check
 * accepts its table name and group. Static helpers map hero level and rarity to tiers and level
 * caps using values from the general data table, and HeroData computes combat stats by feeding
 * level, base, modifier and tier into named equations, then adding training and equipment bonuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Globalization;
using UnityEngine;

/*
Class Structure:

CharacterDataManager

    enums
    FactionData
    CharacterData
    ClassData
        HeroData
            SpellData
*/

/// <summary>
/// CharacterDataManager is a singleton game data cache
/// that stores and loads from CSV strings.
/// </summary>
public class CharacterDataManager : BanditsSingleton<CharacterDataManager>
{
    public const int DYNAMIC_COST_TOTAL_ENERGY = 999;

    /// <summary>
    /// Inspector-assigned CSV assets, read only by ParseLocal, which does its work only inside the
    /// editor; ParseServer takes the same seven tables as plain strings instead.
    /// </summary>
    public TextAsset CharacterCSV;
    public TextAsset ClassCSV;
    public TextAsset HeroCSV;
    public TextAsset CastableCSV;
    public TextAsset CardCSV;
    public TextAsset EffectCSV;
    public TextAsset FactionCSV;

    /// <summary>
    /// Parsed lookup tables read by UpdateSpellsAfterParse and the description helpers; they stay
    /// null until ParseCastables, ParseAbilities and ParseEffects have run, so
    /// FindEffectDescription and similar calls need a parse first.
    /// </summary>
    private CastableTable castableTable;
    private CardTable cardTable;
    private EffectTable effectTable;
    /// <summary>
    /// Caches filled by the parse methods. playableClasses is the subset of gameClasses whose
    /// playable flag was set, in the same order and sharing the same objects; commonSpells holds
    /// ability cards whose hero column matched no hero.
    /// </summary>
    private List<FactionData> gameFactions = new List<FactionData>();
    private List<CharacterData> gameCharacters = new List<CharacterData>();
    private List<ClassData> gameClasses = new List<ClassData>();
    private List<ClassData> playableClasses = new List<ClassData>();
    private List<EffectData> gameEffects = new List<EffectData>();
    private List<SpellData> commonSpells = new List<SpellData>();

    /// <summary>
    /// Maps rarity to the tier a hero begins at: Common and Uncommon both start at Novice, and Epic
    /// and Mythical both start at Veteran. TierForLevel adds a level-based boost on top of this
    /// value, and any rarity not listed, such as None, yields Tier.None.
    /// </summary>
    public static Tier StartRank(Rarity heroRarity)
    {
        switch (heroRarity)
        {
            case Rarity.Common:
                return CharacterDataManager.Tier.Novice;

            case Rarity.Uncommon:
                return CharacterDataManager.Tier.Novice;

            case Rarity.Rare:
                return CharacterDataManager.Tier.Adept;

            case Rarity.Epic:
                return CharacterDataManager.Tier.Veteran;

            case Rarity.Mythical:
                return CharacterDataManager.Tier.Veteran;

            default:
                return Tier.None;
        }
    }

    /// <summary>
    /// Highest tier reachable per rarity. StartRank plus the largest boost TierForLevel can add (2)
    /// lands exactly here for Uncommon (Novice 1 + 2 = Veteran 3), Rare (Adept 2 + 2 = Elite 4),
    /// Epic and Mythical (Veteran 3 + 2 = Champion 5); Common gets no boost and stays at Novice.
    /// </summary>
    public static Tier MaxRank(Rarity heroRarity)
    {
        switch (heroRarity)
        {
            case Rarity.Common:
                return CharacterDataManager.Tier.Novice;

            case Rarity.Uncommon:
                return CharacterDataManager.Tier.Veteran;

            case Rarity.Rare:
                return CharacterDataManager.Tier.Elite;

            case Rarity.Epic:
                return CharacterDataManager.Tier.Champion;

            case Rarity.Mythical:
                return CharacterDataManager.Tier.Champion;

            default:
                return Tier.None;
        }
    }

    /// <summary>
    /// Derives a hero's current tier by counting how many of two promotion level thresholds the
    /// level has reached (giving 0, 1 or 2) and adding that count to the integer value of the
    /// rarity's start tier. Common heroes never get a boost.
    /// </summary>
    public static Tier TierForLevel(int heroLevel, Rarity heroRarity)
    {
        // The thresholds are read from the general data table and parsed on every call; int.Parse
        // throws if the stored text is not an integer.
        int boost = 0;

        if (heroRarity == Rarity.Common)
        {
            boost = 0;
        }
        else if (heroLevel < int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("PromoteLevel0")))
        {
            boost = 0;
        }
        else if (heroLevel < int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("PromoteLevel1")))
        {
            boost = 1;
        }
        else
        {
            boost = 2;
        }   

        // The cast relies on Tier's members being consecutive integers from None = 0 to Champion =
        // 5. With sample values PromoteLevel0 = 20 and PromoteLevel1 = 40, a Rare hero at level 30
        // gets boost 1, so Adept (2) + 1 = Veteran (3); at level 45 it gets boost 2 and becomes
        // Elite (4).
        Tier rarityTier = StartRank(heroRarity);
        Tier startingTier = (Tier)((int)rarityTier + boost);

        return startingTier;
    }

    /// <summary>
    /// Infers both a rarity and a tier from the level alone and writes them through the ref
    /// parameters; their incoming values are ignored. Rarity uses inclusive caps and only goes up
    /// to Epic, never Mythical. Each tier boundary sits halfway between two consecutive level caps.
    /// </summary>
    public static void RarityTierForLevel(int heroLevel, ref Rarity rarity, ref Tier tier)
    {
        // All five caps are re-read from the general data table on each call and feed both
        // classifications below.
        int maxLevelNovice = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("MaxLevelNovice"));
        int maxLevelAdept = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("MaxLevelAdept"));
        int maxLevelVeteran = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("MaxLevelVeteran"));
        int maxLevelElite = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("MaxLevelElite"));
        int maxLevelChampion = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("MaxLevelChampion"));

        // Rarity.
        if (heroLevel <= maxLevelNovice)
        {
            // A level equal to a cap still counts as the lower rarity, because the comparisons are
            // <=.
            rarity = Rarity.Common;
        }
        else if (heroLevel <= maxLevelAdept)
        {
            rarity = Rarity.Uncommon;
        }
        else if (heroLevel <= maxLevelVeteran)
        {
            rarity = Rarity.Rare;
        }
        else
        {
            // Every level above MaxLevelVeteran is Epic; MaxLevelElite and MaxLevelChampion affect
            // only the tier.
            rarity = Rarity.Epic;
        }

        // Tier.
        if (heroLevel < maxLevelNovice + (maxLevelAdept - maxLevelNovice) / 2)
        {
            // Boundary example: with MaxLevelNovice 10 and MaxLevelAdept 25, the first threshold
            // is 10 + 15 / 2 = 10 + 7 = 17 (integer division). Levels up to 16 are Novice, while
            // the rarity already turns Uncommon at level 11.
            tier = Tier.Novice;
        }
        else if (heroLevel < maxLevelAdept + (maxLevelVeteran - maxLevelAdept) / 2)
        {
            tier = Tier.Adept;
        }
        else if (heroLevel < maxLevelVeteran + (maxLevelElite - maxLevelVeteran) / 2)
        {
            tier = Tier.Veteran;
        }
        else if (heroLevel < maxLevelElite + (maxLevelChampion - maxLevelElite) / 2)
        {
            tier = Tier.Elite;
        }
        else
        {
            // Every level from the Elite–Champion midpoint upward, including any level beyond
            // MaxLevelChampion, is Champion.
            tier = Tier.Champion;
        }
    }

    // Return value includes StartingLevelCap
    public static int MaxLevelForRarity(Rarity rarity)
    {
        // The per-rarity key is built from the enum name, for example TrainingCapRare. With
        // StartingLevelCap 30, TrainingCapRare 2 and TrainingLevelBoost 10, the result is 30 + 2 ×
        // 10 = 50, because the multiplication binds first.
        return int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("StartingLevelCap")) +
               int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingCap" + rarity.ToString())) *
               int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingLevelBoost"));
    }

    /// <summary>
    /// Picks one of three XP equations by comparing the level with two transfer thresholds: below
    /// the first uses XP1, below the second uses XP2, and anything else uses XP3. It evaluates that
    /// equation with the level parameter and truncates the result toward zero through the int cast.
    /// </summary>
    public static int XPToNextLevel(int level)
    {
        string xpType = null;

        if (level < int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("XPTransferLevel")))
        {
            xpType = "XP1";
        }
        else if (level < int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("XPTransferLevel2")))
        {
            xpType = "XP2";
        }
        else
        {
            xpType = "XP3";
        }

        EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser(xpType);
        parser.SetParam("level", (int)level);

        return (int)parser.Evaluate();
    }

    /// <summary>
    /// Four of the eight Faction members count as playable: Warden, Outlaw, Doctor and Explorer.
    /// </summary>
    public static bool PlayableFaction(CharacterDataManager.Faction faction)
    {
        return faction != CharacterDataManager.Faction.None &&
               faction != CharacterDataManager.Faction.Boss &&
               faction != CharacterDataManager.Faction.NPC &&
               faction != CharacterDataManager.Faction.Max;
    }

    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Parses only when running in the Unity editor; anywhere else the call does nothing and the
    /// caches keep their current contents. The order matters: factions must exist before
    /// ClassData's constructor looks them up, characters before classes resolve their character
    /// names, classes before heroes attach to them, and all three spell tables before
    /// UpdateSpellsAfterParse builds SpellData.
    /// </summary>
    public void ParseLocal()
    {
        if (Application.isEditor)
        {
            ParseFactions(FactionCSV.text);
            ParseCharacters(CharacterCSV.text);
            ParseClasses(ClassCSV.text);
            ParseHeroes(HeroCSV.text);
            ParseCastables(CastableCSV.text);
            ParseAbilities(CardCSV.text);
            ParseEffects(EffectCSV.text);
            UpdateSpellsAfterParse();
        }
    }

    /// <summary>
    /// Runs the same pipeline as ParseLocal, but with table text supplied by the caller and no
    /// editor check. Each argument feeds the parse call of the same position, so the dependency
    /// order of the calls must be kept.
    /// </summary>
    public void ParseServer(
        string factionText,
        string characterText,
        string classText,
        string heroText,
        string castableText,
        string cardText,
        string effectText)
    {
        ParseFactions(factionText);
        ParseCharacters(characterText);
        ParseClasses(classText);
        ParseHeroes(heroText);
        ParseCastables(castableText);
        ParseAbilities(cardText);
        ParseEffects(effectText);
        UpdateSpellsAfterParse();
    }

    /// <summary>
    /// Replaces gameFactions with rows from the faction table. Column 0 is not read. Columns 1–5
    /// give the faction and up to two attacked factions with their modifiers, columns 6–15 give ten
    /// offset vectors, and columns 16 and 17 give the A/B table name and group.
    /// </summary>
    private void ParseFactions(string csvText)
    {
        gameFactions = new List<FactionData>();
        List<List<string>> csvGrid = CSVParser.Parse(csvText);
        // Starts at 1 to skip the header row; every parser in this class does the same.
        for (int i = 1; i < csvGrid.Count; i++)
        {
            Faction faction = Faction.None;
            Faction attack1 = Faction.None;
            float mod1 = 0f;
            Faction attack2 = Faction.None;
            float mod2 = 0f;
            // Offsets grow only while offset columns are read, so a row that ends before column 15
            // yields fewer than ten vectors.
            List<Vector3> offsets = new List<Vector3>();
            string tableName = null;
            string tableGroup = null;

            List<string> row = csvGrid[i];
            for (int j = 0; j < row.Count; j++)
            {
                switch (j)
                {
                    case 1:
                        // Enum.Parse is case-sensitive and this parser does not skip empty cells,
                        // so columns 1, 2 and 4 must each hold an exact Faction member name.
                        faction = (Faction)Enum.Parse(typeof(Faction), row[j]);
                        break;

                    case 2:
                        attack1 = (Faction)Enum.Parse(typeof(Faction), row[j]);
                        break;

                    case 3:
                        // InvariantCulture keeps '.' as the decimal separator whatever the device
                        // locale, so "1.25" parses to 1.25 everywhere.
                        mod1 = float.Parse(row[j], CultureInfo.InvariantCulture);
                        break;

                    case 4:
                        attack2 = (Faction)Enum.Parse(typeof(Faction), row[j]);
                        break;

                    case 5:
                        mod2 = float.Parse(row[j], CultureInfo.InvariantCulture);
                        break;

                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                        // Unlike the other parsers, empty cells are not skipped here. An empty
                        // offset cell still adds Vector3.zero so that each offset column keeps its
                        // list position, which the FactionData accessors rely on by index.
                        if (row[j] == string.Empty)
                        {
                            offsets.Add(Vector3.zero);
                        }
                        else
                        {
                            // A cell holds up to three comma-separated floats, and missing
                            // trailing parts default to 0, so "1.5,-2" becomes (1.5, -2, 0).
                            string[] components = row[j].Split(',');
                            float x = components.Length > 0 ? float.Parse(components[0], CultureInfo.InvariantCulture) : 0f;
                            float y = components.Length > 1 ? float.Parse(components[1], CultureInfo.InvariantCulture) : 0f;
                            float z = components.Length > 2 ? float.Parse(components[2], CultureInfo.InvariantCulture) : 0f;
                            offsets.Add(new Vector3(x, y, z));
                        }
                        break;

                    case 16:
                        tableName = row[j];
                        break;

                    case 17:
                        tableGroup = row[j];
                        break;
                }
            }

            // The row is stored only when the A/B check accepts its table name and group under the
            // "Faction" key; when those cells are absent, both arguments are null.
            if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(tableName, "Faction", tableGroup))
            {
                gameFactions.Add(new FactionData(faction, attack1, mod1, attack2, mod2, offsets));
            }
        }
    }

    /// <summary>
    /// Rebuilds gameCharacters from columns 0–5: id, name, character, localization key, A/B table
    /// name and group.
    /// </summary>
    private void ParseCharacters(string csvText)
    {
        gameCharacters = new List<CharacterData>();
        List<List<string>> csvGrid = CSVParser.Parse(csvText);
        for (int i = 1; i < csvGrid.Count; i++)
        {
            int id = 0;
            string name = null;
            string character = null;
            string localizationKey = null;
            string tableName = null;
            string tableGroup = null;

            List<string> row = csvGrid[i];
            for (int j = 0; j < row.Count; j++)
            {
                // Empty cells are skipped before the switch, so the matching local keeps its
                // default: the id stays 0 and strings stay null rather than becoming empty.
                if (row[j].Length == 0)
                {
                    continue;
                }

                switch (j)
                {
                    case 0:
                        id = int.Parse(row[j]);
                        break;

                    case 1:
                        name = row[j];
                        break;

                    case 2:
                        character = row[j];
                        break;

                    case 3:
                        localizationKey = row[j];
                        break;

                    case 4:
                        tableName = row[j];
                        break;

                    case 5:
                        tableGroup = row[j];
                        break;
                }
            }

            if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(tableName, "Characters", tableGroup))
            {
                gameCharacters.Add(new CharacterData(id, name, character, localizationKey));
            }
        }
    }

    /// <summary>
    /// Rebuilds gameClasses and playableClasses from columns 0–8. Each ClassData resolves its
    /// character through FindCharacterByName against the already parsed gameCharacters, and
    /// resolves its faction data inside the ClassData constructor, so both of those tables must be
    /// parsed first.
    /// </summary>
    private void ParseClasses(string csvText)
    {
        gameClasses = new List<ClassData>();
        playableClasses = new List<ClassData>();
        List<List<string>> csvGrid = CSVParser.Parse(csvText);
        for (int i = 1; i < csvGrid.Count; i++)
        {
            int id = 0;
            string characterName = null;
            bool isPlayable = false;
            Rarity rarity = Rarity.Common;
            string recipe = null;
            string localizationKey = null;
            Faction faction = Faction.None;
            string tableName = null;
            string tableGroup = null;

            List<string> row = csvGrid[i];
            for (int j = 0; j < row.Count; j++)
            {
                if (row[j].Length == 0)
                {
                    continue;
                }

                switch (j)
                {
                    case 0:
                        id = int.Parse(row[j]);
                        break;

                    case 1:
                        characterName = row[j];
                        break;

                    case 2:
                        // Only the exact, case-sensitive text "Yes" marks a class playable; any
                        // other text, including "yes", leaves it false.
                        if (row[j].Equals("Yes"))
                        {
                            isPlayable = true;
                        }
                        break;

                    case 3:
                        faction = (Faction)Enum.Parse(typeof(Faction), row[j]);
                        break;

                    case 4:
                        rarity = (Rarity)Enum.Parse(typeof(Rarity), row[j]);
                        break;

                    case 5:
                        recipe = row[j];
                        break;

                    case 6:
                        localizationKey = row[j];
                        break;

                    case 7:
                        tableName = row[j];
                        break;

                    case 8:
                        tableGroup = row[j];
                        break;
                }
            }

            if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(tableName, "Classes", tableGroup))
            {
                // FindCharacterByName returns null when no character has that Name, and the
                // ClassData is still built with that value.
                ClassData classData = new ClassData(
                    id, FindCharacterByName(characterName), isPlayable, rarity, recipe, localizationKey, faction);
                gameClasses.Add(classData);
                // The same ClassData object goes into both lists, so playableClasses is an ordered
                // subset that shares references with gameClasses.
                if (isPlayable)
                {
                    playableClasses.Add(classData);
                }
            }
        }
    }

    /// <summary>
    /// Adds one HeroData per accepted row to the Tiers list of its class. This parser resets no
    /// list first; it relies on ParseClasses having just created fresh ClassData objects with empty
    /// Tiers.
    /// </summary>
    private void ParseHeroes(string csvText)
    {
        List<List<string>> csvGrid = CSVParser.Parse(csvText);
        for (int i = 1; i < csvGrid.Count; i++)
        {
            int heroId = 0;
            string name = null;
            string skin = null;
            string heroClass = null;
            Tier tier = Tier.None;
            SpellType basicAttack = SpellType.None;
            int baseHealth = 0;
            float modHealth = 0f;
            int baseAttack = 0;
            float modAttack = 0f;
            int baseDefense = 0;
            float modDefense = 0f;
            int baseSpeed = 0;
            float modSpeed = 0f;
            int baseAim = 0;
            float modAim = 0f;
            string tableName = null;
            string tableGroup = null;

            List<string> row = csvGrid[i];
            for (int j = 0; j < row.Count; j++)
            {
                if (row[j].Length == 0)
                {
                    continue;
                }

                // Columns 0–5 hold id, name, skin, class name, tier and basic-attack spell type.
                // The stats sit in odd columns 7–25 as base/mod pairs for health, attack, defense,
                // speed and aim. Column 6 and the even columns 8–26 are not read, and columns 27
                // and 28 hold the A/B name and group.
                switch (j)
                {
                    case 0:
                        heroId = int.Parse(row[j]);
                        break;

                    case 1:
                        name = row[j];
                        break;

                    case 2:
                        skin = row[j];
                        break;

                    case 3:
                        heroClass = row[j];
                        break;

                    case 4:
                        tier = (Tier)Enum.Parse(typeof(Tier), row[j]);
                        break;

                    case 5:
                        try
                        {
                            // An unknown spell type name is logged and the basic attack stays
                            // SpellType.None; the row is still kept.
                            basicAttack = (SpellType)Enum.Parse(typeof(SpellType), row[j]);
                        }
                        catch (ArgumentException)
                        {
                            Debug.LogError(row[j] + " is not a valid SpellType in ParseHeroes " + j);
                        }
                        break;

                    case 7:
                        baseHealth = int.Parse(row[j]);
                        break;

                    case 9:
                        modHealth = float.Parse(row[j], CultureInfo.InvariantCulture);
                        break;

                    case 11:
                        baseAttack = int.Parse(row[j]);
                        break;

                    case 13:
                        modAttack = float.Parse(row[j], CultureInfo.InvariantCulture);
                        break;

                    case 15:
                        baseDefense = int.Parse(row[j]);
                        break;

                    case 17:
                        modDefense = float.Parse(row[j], CultureInfo.InvariantCulture);
                        break;

                    case 19:
                        baseSpeed = int.Parse(row[j]);
                        break;

                    case 21:
                        modSpeed = float.Parse(row[j], CultureInfo.InvariantCulture);
                        break;

                    case 23:
                        baseAim = int.Parse(row[j]);
                        break;

                    case 25:
                        modAim = float.Parse(row[j], CultureInfo.InvariantCulture);
                        break;

                    case 27:
                        tableName = row[j];
                        break;

                    case 28:
                        tableGroup = row[j];
                        break;
                }
            }

            if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(tableName, "Heroes", tableGroup))
            {
                // Heroes link to classes by an exact match of column 3 against the class's
                // character Name; rows naming an unknown class are logged and dropped.
                ClassData classData = gameClasses.Find(x => x.Character.Name.Equals(heroClass));
                if (classData == null)
                {
                    Debug.LogError("CharacterDataManager::Parse(void): Class " + heroClass + " not found in class list.");
                }
                else
                {
                    // Tiers keeps row order, and FindHero(string, Tier) returns the first entry
                    // with a matching tier, so a later row repeating a class's tier is never found
                    // by that lookup.
                    classData.Tiers.Add(new HeroData(
                        heroId,
                        name,
                        skin,
                        classData,
                        tier,
                        basicAttack,
                        baseHealth,
                        modHealth,
                        baseAttack,
                        modAttack,
                        baseDefense,
                        modDefense,
                        baseSpeed,
                        modSpeed,
                        baseAim,
                        modAim));
                }
            }
        }
    }

    /// <summary>
    /// Each of these three methods replaces its table object outright, and the table constructors
    /// parse the text immediately.
    /// </summary>
    private void ParseCastables(string csvText)
    {
        castableTable = new CastableTable(csvText);
    }

    private void ParseAbilities(string csvText)
    {
        cardTable = new CardTable(csvText);
    }

    private void ParseEffects(string csvText)
    {
        effectTable = new EffectTable(csvText);
    }

    /// <summary>
    /// Turns the parsed tables into runtime data. Effect entries become EffectData in gameEffects.
    /// Then every card becomes a SpellData, attached to the hero named in its Hero column, or added
    /// to commonSpells when no hero has that name. Heroes, castables, cards and effects must all be
    /// parsed before this runs.
    /// </summary>
    private void UpdateSpellsAfterParse()
    {
        gameEffects.Clear();
        foreach (EffectTable.EffectEntry entry in effectTable.Effects)
        {
            gameEffects.Add(new EffectData(entry));
        }

        foreach (CardTable.CardEntry entry in cardTable.CardEntries)
        {
            // FindHero(string) matches HeroData.Name exactly. FindCommonSpell later looks
            // unmatched cards up by card Name, so each CommonSpell enum member must name a card
            // that lands in commonSpells.
            HeroData heroData = FindHero(entry.Hero);
            if (heroData == null)
            {
                // The SpellData constructor indexes the castable dictionary by the card's type, so
                // every card's type needs a castable row, or a KeyNotFoundException is thrown.
                commonSpells.Add(new SpellData(entry, castableTable, gameEffects));
            }
            else
            {
                // Hero spells are appended after the basic attack that the HeroData constructor
                // inserted first, in card row order.
                heroData.Spells.Add(new SpellData(entry, castableTable, gameEffects));
            }
        }
    }

    /// <summary>
    /// Scans every class whose character Name matches and returns the first hero at the requested
    /// tier, or null if there is none.
    /// </summary>
    public HeroData FindHero(string heroClass, Tier heroTier)
    {
        foreach (ClassData classData in gameClasses)
        {
            if (classData.Character.Name.Equals(heroClass))
            {
                foreach (HeroData heroData in classData.Tiers)
                {
                    if (heroData.Tier == heroTier)
                    {
                        return heroData;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Matches the Name column of the character table; ParseClasses uses this method. It returns
    /// the first match, or null.
    /// </summary>
    public CharacterData FindCharacterByName(string characterName)
    {
        return gameCharacters.Find(x => x.Name.Equals(characterName));
    }

    /// <summary>
    /// Matches the separate Character column rather than Name; it returns the first match, or null.
    /// </summary>
    public CharacterData FindCharacterByCharacter(string characterName)
    {
        return gameCharacters.Find(x => x.Character.Equals(characterName));
    }

    /// <summary>
    /// Linear search over every class and tier by hero Name; the first match wins, and the result
    /// is null if none matches.
    /// </summary>
    public HeroData FindHero(string hero)
    {
        foreach (ClassData classData in gameClasses)
        {
            foreach (HeroData heroData in classData.Tiers)
            {
                if (heroData.Name == hero)
                {
                    return heroData;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first hero with this ID across classes in class order. IDs come from column 0 of
    /// the hero table, and an empty cell gives 0.
    /// </summary>
    public HeroData FindHero(int heroID)
    {
        foreach (ClassData classData in gameClasses)
        {
            HeroData heroData = classData.Tiers.Find(x => x.ID == heroID);
            if (heroData != null)
            {
                return heroData;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches the class by its character's Name, the same key ParseHeroes uses to attach heroes.
    /// </summary>
    public ClassData FindClass(string heroClass)
    {
        return gameClasses.Find(x => x.Character.Name.Equals(heroClass));
    }

    /// <summary>
    /// Builds a sprite name from the enum member name, so Faction.Outlaw gives "iconOutlaw".
    /// </summary>
    public string FactionIcon(Faction faction)
    {
        return "icon" + faction.ToString();
    }

    /// <summary>
    /// Delegates to the castable table, whose dictionary indexer throws if the type has no castable
    /// row.
    /// </summary>
    public string FindEffectDescription(SpellType type, Dictionary<SpellParam, string> paramList)
    {
        return castableTable.LocalizedDescription(type, paramList);
    }

    /// <summary>
    /// Compares by the enum member's name, so effectType must be spelled exactly like the SpellType
    /// member; returns null when no effect matches.
    /// </summary>
    public EffectData FindEffectData(string effectType)
    {
        return gameEffects.Find(x => x.Type.ToString() == effectType);
    }

    /// <summary>
    /// Instantiates the class whose name equals the SpellType member name, searching the assembly
    /// that contains CharacterDataManager. Assembly.GetType expects a full type name, so the class
    /// must sit in the global namespace under that exact name, derive from SpellBase and have a
    /// public parameterless constructor. If no such type exists, GetType returns null and
    /// Activator.CreateInstance throws.
    /// </summary>
    public SpellBase CreateSpell(SpellData spellData, Hero caster)
    {
        Assembly assembly = Assembly.GetAssembly(GetType());
        Type spellType = assembly.GetType(spellData.Type.ToString());
        SpellBase castable = (SpellBase)Activator.CreateInstance(spellType);
        castable.SetSpellData(spellData);
        castable.SetCaster(caster);

        return castable;
    }

    /// <summary>
    /// Uses the same reflection lookup as CreateSpell, taking the class name as a string, and
    /// returns the bare instance with no data or caster set.
    /// </summary>
    public BaseEffect CreateEffect(string effect)
    {
        Assembly assembly = Assembly.GetAssembly(GetType());
        Type effectType = assembly.GetType(effect);
        BaseEffect baseEffect = (BaseEffect)Activator.CreateInstance(effectType);

        return baseEffect;
    }

    /// <summary>
    /// Reports unknown class names as not playable instead of throwing.
    /// </summary>
    public bool PlayableClass(string heroClass)
    {
        ClassData classData = FindClass(heroClass);
        if (classData == null)
        {
            return false;
        }

        return classData.IsPlayable;
    }

    /// <summary>
    /// Returns a new list on every call, filtered from gameClasses in order, so callers can change
    /// it without touching the cached playableClasses, which holds the same objects.
    /// </summary>
    public List<ClassData> PlayableClasses()
    {
        List<ClassData> classes = new List<ClassData>();
        for (int i = 0; i < gameClasses.Count; i++)
        {
            if (gameClasses[i].IsPlayable)
            {
                classes.Add(gameClasses[i]);
            }
        }

        return classes;
    }

    /// <summary>
    /// Picks uniformly among playable classes, optionally limited to one rarity; Rarity.None means
    /// no filter. UnityEngine.Random.Range with int bounds excludes the upper bound, so the index
    /// runs from 0 to Count − 1. The returned string is the character's Character column, not its
    /// Name.
    /// </summary>
    public string RandomPlayableClass(Rarity rarity = Rarity.None)
    {
        List<ClassData> candidates = null;
        if (rarity == Rarity.None)
        {
            candidates = playableClasses;
        }
        else
        {
            candidates = playableClasses.FindAll(x => x.Rarity == rarity);
        }

        ClassData classData = candidates[UnityEngine.Random.Range(0, candidates.Count)];
        return classData.Character.Character;
    }

    /// <summary>
    /// List.Contains uses reference equality here, because SpellData does not override Equals. Only
    /// the exact instance stored in a hero's Spells is found, so copies made by the copy
    /// constructor, such as those from FindCommonSpell, give null.
    /// </summary>
    public HeroData HeroForSpell(SpellData spellData)
    {
        foreach (ClassData classData in gameClasses)
        {
            foreach (HeroData heroData in classData.Tiers)
            {
                if (heroData.Spells.Contains(spellData))
                {
                    return heroData;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Each member name is looked up as a card Name among the common spells by the overload below.
    /// </summary>
    public enum CommonSpell { CounterMelee, CounterShoot, HealTrigger, ReviveTrigger }

    public SpellData FindCommonSpell(CommonSpell spell) { return FindCommonSpell(spell.ToString()); }

    /// <summary>
    /// Returns a fresh copy, so a caller can change the Params of its instance without affecting
    /// the cached common spell; the copy still shares the same CardEntry.
    /// </summary>
    public SpellData FindCommonSpell(string spellName)
    {
        SpellData spellData = commonSpells.Find(x => x.CardEntry.Name == spellName);
        return new SpellData(spellData);
    }

    /// <summary>
    /// Returns the first FactionData for the faction, or null. ClassData's constructor calls this,
    /// which is why factions are parsed before classes.
    /// </summary>
    public FactionData FindFactionData(Faction faction)
    {
        return gameFactions.Find(x => x.Faction == faction);
    }

    /// <summary>
    /// Read from the tables by member name and used by FactionIcon to build sprite names, so
    /// renaming a member changes both the accepted cell text and the icon name.
    /// </summary>
    public enum Faction
    {
        None,
        Warden,
        Outlaw,
        Doctor,
        Explorer,
        NPC,
        Boss,
        Max
    }

    /// <summary>
    /// None serves as the no-filter value in RandomPlayableClass. The other members are parsed from
    /// column 4 of the class table and appear in level-cap keys such as TrainingCapEpic.
    /// </summary>
    public enum Rarity
    {
        None,
        Common,
        Uncommon,
        Rare,
        Epic,
        Mythical
    }

    /// <summary>
    /// The numeric values matter: TierForLevel adds its boost to the integer value, and HeroData
    /// passes the integer to the stat equations as the tier parameter, so inserting or reordering
    /// members changes both results.
    /// </summary>
    public enum Tier
    {
        None,
        Novice,
        Adept,
        Veteran,
        Elite,
        Champion
    }

    /// <summary>
    /// Per-faction combat data: damage modifiers against up to two factions, and position offsets
    /// stored in table column order.
    /// </summary>
    public class FactionData
    {
        /// <summary>
        /// One entry per offset column present in the row (columns 6–15). Each accessor below reads
        /// an even index for non-player positions and the next odd index for TeamPosition.Player.
        /// </summary>
        private List<Vector3> Offsets;

        public FactionData(
            Faction faction,
            Faction attack1,
            float mod1,
            Faction attack2,
            float mod2,
            List<Vector3> offsets)
        {
            Faction = faction;
            AttackModifiers = new Dictionary<Faction, float>();
            // If attack1 and attack2 are the same faction, mod2 overwrites mod1 in the dictionary.
            AttackModifiers[attack1] = mod1;
            AttackModifiers[attack2] = mod2;
            Offsets = offsets;
        }

        public Faction Faction { get; private set; }

        public Dictionary<Faction, float> AttackModifiers { get; private  set; }

        /// <summary>
        /// Indexes 0 and 1 come from columns 6 and 7: Player gets column 7's vector, and any other
        /// position gets column 6's.
        /// </summary>
        public Vector3 ShootHitOffset(TeamPosition position)
        {
            if (position == TeamPosition.Player)
            {
                return Offsets[1];
            }
            else
            {
                return Offsets[0];
            }
        }

        /// <summary>
        /// Indexes 2 and 3 come from columns 8 and 9; Player gets index 3.
        /// </summary>
        public Vector3 MeleeHitOffset(TeamPosition position)
        {
            if (position == TeamPosition.Player)
            {
                return Offsets[3];
            }
            else
            {
                return Offsets[2];
            }
        }

        /// <summary>
        /// Indexes 4 and 5 come from columns 10 and 11; Player gets index 5.
        /// </summary>
        public Vector3 BasicAttackOffset1(TeamPosition position)
        {
            if (position == TeamPosition.Player)
            {
                return Offsets[5];
            }
            else
            {
                return Offsets[4];
            }
        }

        /// <summary>
        /// Indexes 6 and 7 come from columns 12 and 13; Player gets index 7.
        /// </summary>
        public Vector3 BasicAttackOffset2(TeamPosition position)
        {
            if (position == TeamPosition.Player)
            {
                return Offsets[7];
            }
            else
            {
                return Offsets[6];
            }
        }

        /// <summary>
        /// Indexes 8 and 9 come from columns 14 and 15; Player gets index 9.
        /// </summary>
        public Vector3 SPAttackOffset1(TeamPosition position)
        {
            if (position == TeamPosition.Player)
            {
                return Offsets[9];
            }
            else
            {
                return Offsets[8];
            }
        }
    }

    // Game data structures initialized with strings from external sources.
    public class CharacterData
    {
        /// <summary>
        /// Suffix of the localization term; LocalizedName prefixes it with "Characters/".
        /// </summary>
        private string localizationKey;

        public CharacterData(
            int id,
            string name,
            string character,
            string localizationKey)
        {
            ID = id;
            Name = name;
            Character = character;
            this.localizationKey = localizationKey;
        }

        public int ID { get; private set; }

        public string Name { get; private set; }

        public string Character { get; private set; }

        public string LocalizedName
        {
            get
            {
                return I2.Loc.ScriptLocalization.Get("Characters/" + localizationKey);
            }
        }
    }

    /// <summary>
    /// Links one CharacterData to its faction, rarity and playability, plus the list of HeroData
    /// tiers that ParseHeroes fills in.
    /// </summary>
    public class ClassData
    {
        private string localizationKey;

        public ClassData(
            int id,
            CharacterData character,
            bool isPlayable,
            Rarity rarity,
            string recipe,
			string localizationKey,
            Faction faction)
        {
            ID = id;
            Character = character;
            IsPlayable = isPlayable;
            Rarity = rarity;
            Recipe = recipe;
			this.localizationKey = localizationKey;
            Tiers = new List<HeroData>();
            Faction = faction;
            // Looks up the faction on the singleton instance at construction time. The result is
            // fixed from then on, and it is null if no faction row matched or the factions were
            // not parsed yet.
            FactionData = BanditsSingleton<CharacterDataManager>.Instance.FindFactionData(Faction);
        }

        public int ID { get; private set; }

        public CharacterData Character { get; private set; }

        public bool IsPlayable { get; private set; }

        public CharacterDataManager.Rarity Rarity { get; private set; }

        public string Recipe { get; private set; }

        public List<HeroData> Tiers { get; private set; }

        public Faction Faction { get; private set; }

        public CharacterDataManager.FactionData FactionData { get; private set; }

		/// <summary>
		/// Localized through the "ClassDescriptions/" term prefix plus this class's key.
		/// </summary>
		public string LocalizedDescription
		{
			get
            {
                return I2.Loc.ScriptLocalization.Get("ClassDescriptions/" + localizationKey);
			}
		}

        public string FactionIcon
        {
            get
            {
                return BanditsSingleton<CharacterDataManager>.Instance.FactionIcon(Faction);
            }
        }

        /// <summary>
        /// Rarity.None and any value not listed fall through to the Common text, because default
        /// shares Common's case.
        /// </summary>
        public string LocalizedRarity
        {
            get
            {
                switch (Rarity)
                {
                    case Rarity.Common:
                    default:
                        return I2.Loc.ScriptLocalization.Rarity.Common;

                    case Rarity.Uncommon:
                        return I2.Loc.ScriptLocalization.Rarity.Uncommon;

                    case Rarity.Rare:
                        return I2.Loc.ScriptLocalization.Rarity.Rare;

                    case Rarity.Epic:
                        return I2.Loc.ScriptLocalization.Rarity.Epic;

                    case Rarity.Mythical:
                        return I2.Loc.ScriptLocalization.Rarity.Mythical;
                }
            }
        }
    }

    /// <summary>
    /// One tier of a class: identity, skin, basic attack, and base/modifier stat pairs. The stat
    /// methods combine these with a HeroProfile's level, tier, training counts and equipment
    /// through named equations.
    /// </summary>
    public class HeroData
    {
        public HeroData(
            int heroId,
            string name,
            string skin,
            ClassData classData,
            Tier tier,
            SpellType basicAttack,
            int baseHealth,
            float modHealth,
            int baseAttack,
            float modAttack,
            int baseDefense,
            float modDefense,
            int baseSpeed,
            float modSpeed,
            int baseAim,
            float modAim)
        {
            ID = heroId;
            Name = name;
            Skin = skin;
            ClassData = classData;
            Tier = tier;
            Spells = new List<SpellData>();
            // The basic attack is inserted first; ability cards are appended later by
            // UpdateSpellsAfterParse.
            Spells.Add(SpellData.CreateBasicAttack(basicAttack));
            BaseHealth = baseHealth;
            ModHealth = modHealth;
            BaseAttack = baseAttack;
            ModAttack = modAttack;
            BaseDefense = baseDefense;
            ModDefense = modDefense;
            BaseSpeed = baseSpeed;
            ModSpeed = modSpeed;
            BaseAim = baseAim;
            ModAim = modAim;
        }

        public int ID { get; private set; }

        public string Name { get; private set; }

        public string Skin { get; private set; }

        public ClassData ClassData { get; private set; }

        public Tier Tier { get; private set; }

        public List<SpellData> Spells { get; private set; }

        public int BaseHealth { get; private set; }

        public float ModHealth  { get; private set; }

        public int BaseAttack { get; private set; }

        public float ModAttack { get; private set; }

        public int BaseDefense { get; private set; }

        public float ModDefense { get; private set; }

        public int BaseSpeed { get; private set; }

        public float ModSpeed { get; private set; }

        public int BaseAim { get; private set; }

        public float ModAim { get; private set; }

        /// <summary>
        /// Builds a sprite name by upper-casing the skin's first letter, so Skin "scout" gives
        /// "portraitScout"; Skin must be non-empty for Skin[0] to exist.
        /// </summary>
        private string Portrait
        {
            get
            {
                return "portrait" + char.ToUpper(Skin[0]) + Skin.Substring(1);
            }
        }

        /// <summary>
        /// Evaluates the Health equation with level, base, mod and tier, using TierOverride when it
        /// is set and the profile's tier otherwise. It then scales by 1 + training count ×
        /// TrainingHealthBoost, adds the equipment Health modifier and rounds up. Example: equation
        /// 200, training 3, boost 0.05 gives 200 × 1.15 = 230, plus 4.5 from equipment = 234.5,
        /// returned as 235.
        /// </summary>
        public int Health(HeroProfile heroProfile)
        {
            EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("Health");
            parser.SetParam("level", (int)heroProfile.HeroLevel);
            parser.SetParam("base", (int)BaseHealth);
            parser.SetParam("mod", (double)ModHealth);
            if (heroProfile.TierOverride != Tier.None)
            {
                parser.SetParam("tier", (int)heroProfile.TierOverride);
            }
            else
            {
                parser.SetParam("tier", (int)heroProfile.HeroTier);
            }
            float fHealth = (float)parser.Evaluate();
            fHealth *= 1.0f + (float)(heroProfile.HeroTrainingHealth) *
                float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingHealthBoost"), CultureInfo.InvariantCulture);
            fHealth += BanditsSingleton<EquipmentDataManager>.Instance.ModifierValueForHero(heroProfile, "Health");

            return (int)System.Math.Ceiling(fHealth);
        }

        /// <summary>
        /// Same pipeline as Health, using the Attack equation, TrainingAttackBoost and the
        /// equipment Attack modifier, also rounded up with Math.Ceiling.
        /// </summary>
        public int Attack(HeroProfile heroProfile)
        {
            EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("Attack");
            parser.SetParam("level", (int)heroProfile.HeroLevel);
            parser.SetParam("base", (int)BaseAttack);
            parser.SetParam("mod", (double)ModAttack);
            if (heroProfile.TierOverride != Tier.None)
            {
                parser.SetParam("tier", (int)heroProfile.TierOverride);
            }
            else
            {
                parser.SetParam("tier", (int)heroProfile.HeroTier);
            }
            float fAttack = (float)parser.Evaluate();
            fAttack *= 1.0f + (float)(heroProfile.HeroTrainingAttack) * 
                float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingAttackBoost"), CultureInfo.InvariantCulture);
            fAttack += BanditsSingleton<EquipmentDataManager>.Instance.ModifierValueForHero(heroProfile, "Attack");

            return (int)System.Math.Ceiling(fAttack);
        }

        /// <summary>
        /// Same pipeline as Health, using the Defense equation, TrainingDefenseBoost and the
        /// equipment Defense modifier, rounded up.
        /// </summary>
        public int Defense(HeroProfile heroProfile)
        {
            EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("Defense");
            parser.SetParam("level", (int)heroProfile.HeroLevel);
            parser.SetParam("base", (int)BaseDefense);
            parser.SetParam("mod", (double)ModDefense);
            if (heroProfile.TierOverride != Tier.None)
            {
                parser.SetParam("tier", (int)heroProfile.TierOverride);
            }
            else
            {
                parser.SetParam("tier", (int)heroProfile.HeroTier);
            }
            float fDefense = (float)parser.Evaluate();
            fDefense *= 1.0f + (float)(heroProfile.HeroTrainingDefense) * 
                float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingDefenseBoost"), CultureInfo.InvariantCulture);
            fDefense += BanditsSingleton<EquipmentDataManager>.Instance.ModifierValueForHero(heroProfile, "Defense");

            return (int)System.Math.Ceiling(fDefense);
        }

        /// <summary>
        /// Raw Speed equation only, with no level curve, training or equipment; Speed and
        /// DisplaySpeed build on this value.
        /// </summary>
        private float _Speed(HeroProfile heroProfile)
        {
            EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("Speed");
            parser.SetParam("level", (int)heroProfile.HeroLevel);
            parser.SetParam("base", (int)BaseSpeed);
            parser.SetParam("mod", (double)ModSpeed);
            if (heroProfile.TierOverride != Tier.None)
            {
                parser.SetParam("tier", (int)heroProfile.TierOverride);
            }
            else
            {
                parser.SetParam("tier", (int)heroProfile.HeroTier);
            }

            return (float)parser.Evaluate();
        }

        /// <summary>
        /// Multiplies raw speed by the SpeedCurve equation for the level, then applies training and
        /// equipment and truncates toward zero rather than rounding up. Example: raw 100 with curve
        /// 1.2 gives 120; training 2 × 0.05 makes it 132; plus 5 from equipment gives 137.
        /// </summary>
        public int Speed(HeroProfile heroProfile)
        {
            EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("SpeedCurve");
            parser.SetParam("level", (int)heroProfile.HeroLevel);
            float fSpeed = _Speed(heroProfile) * (float)parser.Evaluate();
            fSpeed *= 1.0f + (float)(heroProfile.HeroTrainingSpeed) * 
                float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingSpeedBoost"), CultureInfo.InvariantCulture);
            fSpeed += BanditsSingleton<EquipmentDataManager>.Instance.ModifierValueForHero(heroProfile, "Speed");

            return (int)fSpeed;
        }

        /// <summary>
        /// Same as Speed but without the SpeedCurve factor, so the two differ whenever the curve is
        /// not 1. With the numbers above it returns 100 × 1.1 + 5 = 115.
        /// </summary>
        public int DisplaySpeed(HeroProfile heroProfile)
        {
            float fSpeed = _Speed(heroProfile);
            fSpeed *= 1.0f + (float)(heroProfile.HeroTrainingSpeed) *
                float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingSpeedBoost"), CultureInfo.InvariantCulture);
            fSpeed += BanditsSingleton<EquipmentDataManager>.Instance.ModifierValueForHero(heroProfile, "Speed");

            return (int)fSpeed;
        }

        /// <summary>
        /// Raw Aim equation only; DisplayAim adds training and equipment on top of it.
        /// </summary>
        private float _Aim(HeroProfile heroProfile)
        {
            EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("Aim");
            parser.SetParam("level", (int)heroProfile.HeroLevel);
            parser.SetParam("base", (int)BaseAim);
            parser.SetParam("mod", (double)ModAim);
            if (heroProfile.TierOverride != Tier.None)
            {
                parser.SetParam("tier", (int)heroProfile.TierOverride);
            }
            else
            {
                parser.SetParam("tier", (int)heroProfile.HeroTier);
            }

            return (float)parser.Evaluate();
        }

        /// <summary>
        /// Static conversion of any aim value to crit using the AimCurve equation at the profile's
        /// level; the result is not truncated.
        /// </summary>
        public static float AimToCrit(float aim, HeroProfile heroProfile)
        {
            EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("AimCurve");
            parser.SetParam("level", (int)heroProfile.HeroLevel);
            float fCrit = aim * (float)parser.Evaluate();

            return fCrit;
        }

        /// <summary>
        /// Multiplies DisplayAim, which is already truncated to an int, by AimCurve and truncates
        /// again: DisplayAim 83 with curve 0.25 gives 20.75, returned as 20.
        /// </summary>
        public int Crit(HeroProfile heroProfile)
        {
            EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("AimCurve");
            parser.SetParam("level", (int)heroProfile.HeroLevel);
            float fCrit = DisplayAim(heroProfile) * (float)parser.Evaluate();

            return (int)fCrit;
        }

        /// <summary>
        /// Raw aim scaled by 1 + training count × TrainingAimBoost, plus the equipment Aim
        /// modifier, truncated toward zero.
        /// </summary>
        public int DisplayAim(HeroProfile heroProfile)
        {
            float fAim = _Aim(heroProfile);
            fAim *= 1.0f + (float)(heroProfile.HeroTrainingAim) * 
                float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingAimBoost"), CultureInfo.InvariantCulture);
            fAim += BanditsSingleton<EquipmentDataManager>.Instance.ModifierValueForHero(heroProfile, "Aim");

            return (int)fAim;
        }

        /// <summary>
        /// Logs a warning on every call, then sets the sprite from the asset data of the class's
        /// character, using the Portrait name.
        /// </summary>
        public void SetIcon(tk2dBaseSprite spriteToSet)
        {
            Debug.LogWarning("HeroData::SetIcon(tk2dBaseSprite): Portraits are deprecated. Use animations.");
            spriteToSet.SetSprite(
                BanditsSingleton<CharacterAssetManager>.Instance.DataForName(ClassData.Character.Character), Portrait);
        }
    }

    /// <summary>
    /// Runtime description of one castable: its type, cost, target type, group and string
    /// parameters, and whether it is a basic attack or an ability card.
    /// </summary>
    public class SpellData
    {
        /// <summary>
        /// Set from the castable row or by CreateBasicAttack; these two fields drive the Is*
        /// properties.
        /// </summary>
        private SpellGroup Group;

        private SpellTier Tier;

        /// <summary>
        /// Used only by CreateBasicAttack. It leaves CardEntry null, so Name returns an empty
        /// string for basic attacks.
        /// </summary>
        private SpellData(SpellType type)
        {
            CardEntry = null;
            Cost = 0;
            Type = type;
            TargetType = TargetType.None;
            Group = SpellGroup.None;
            Params = new Dictionary<SpellParam, string>();
            Tier = SpellTier.Basic;
        }

        /// <summary>
        /// Copies every field but gives the copy its own Params dictionary; CardEntry is shared
        /// with the source.
        /// </summary>
        public SpellData(SpellData data)
        {
            CardEntry = data.CardEntry;
            Cost = data.Cost;
            Type = data.Type;
            TargetType = data.TargetType;
            Group = data.Group;
            Params = new Dictionary<SpellParam, string>(data.Params);
            Tier = data.Tier;
        }

        /// <summary>
        /// Takes cost and params from the card, and target type and group from the castable row of
        /// the same SpellType. Params is the card's own dictionary object, not a copy, so a change
        /// made through either one shows in both.
        /// </summary>
        public SpellData(CardTable.CardEntry entry, CastableTable table, List<EffectData> effectList)
        {
            CardEntry = entry;
            Cost = entry.Cost;
            Type = entry.Type;
            TargetType = table.Castables[entry.Type].TargetType;
            Group = table.Castables[entry.Type].Group;
            Params = entry.Params;
            Tier = SpellTier.Ability;
        }

        public SpellType Type { get; private set; }

        public int Cost { get; private set; }

        public TargetType TargetType { get; private set; }

        public Dictionary<SpellParam, string> Params { get; private set; }

        public CardTable.CardEntry CardEntry { get; private set; }

        public string Name
        {
            get
            {
                return CardEntry != null ? CardEntry.Name : string.Empty;
            }
        }

        public string Icon
        {
            get
            {
                return GeneralUtils.RemoveSpaces("ability" + CardEntry.Name);
            }
        }

        /// <summary>
        /// Both the basic and the ability checks require the Spell group, so a passive reports
        /// false for both.
        /// </summary>
        public bool IsBasic
        {
            get
            {
                return IsSpell && Tier == SpellTier.Basic;
            }
        }

        public bool IsAbility
        {
            get
            {
                return IsSpell && Tier == SpellTier.Ability;
            }
        }

        public bool IsSpell
        {
            get
            {
                return Group == SpellGroup.Spell;
            }
        }

        public bool IsPassive
        {
            get
            {
                return Group == SpellGroup.Passive;
            }
        }

        /// <summary>
        /// True when the counter param parses to a positive number; a missing counter param gives
        /// 0, so the result is false.
        /// </summary>
        public bool IsCounter
        {
            get
            {
                return GetParam(SpellParam.counter) > 0f;
            }
        }

        public string LocalizedName
        {
            get
            {
                return I2.Loc.ScriptLocalization.Get("AbilityNames/" + CardEntry.NameLocalizationKey);
            }
        }

        /// <summary>
        /// Fills tokens of the form @(paramName) with the raw param strings, so "@(damage)" becomes
        /// "120%" as written, not the numeric value GetParam would return.
        /// </summary>
        public string LocalizedDescription
        {
            get 
            {
                string localizedText = I2.Loc.ScriptLocalization.Get("AbilityDescriptions/" + CardEntry.DescriptionLocalizationKey);
                
                // Replace all tokens with value.
                foreach (KeyValuePair<SpellParam, string> pair in Params)
                {
                    localizedText = localizedText.Replace("@(" + pair.Key.ToString() + ")", pair.Value);
                }

                return localizedText;
            }
        }

        /// <summary>
        /// Dictionary.TryGetValue sets the out value to null on a miss, so a missing param returns
        /// null rather than the empty string it was initialised with; GetParam treats both the
        /// same.
        /// </summary>
        public string GetParamStr(SpellParam param)
        {
            string value = string.Empty;
            if (Params.TryGetValue(param, out value))
            {
                return value;
            }

            return value;
        }

        /// <summary>
        /// Percent strings become fractions: "35%" gives 35 / 100 = 0.35 and "100%" gives 1, while
        /// plain numbers parse as they are, so "2.5" gives 2.5. Only the first % is removed, and
        /// parsing uses the invariant culture.
        /// </summary>
        public float GetParam(SpellParam param)
        {
            string value = GetParamStr(param);

            if (string.IsNullOrEmpty(value))
            {
                return 0f;
            }

            int searchIndex = value.IndexOf("%");
            if (searchIndex >= 0)
            {
                return float.Parse(value.Remove(searchIndex, 1), CultureInfo.InvariantCulture) / 100f;
            }
            else
            {
                return float.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Adds the parsed param directly rather than as a percentage of value: with value 10 and a
        /// param of "20%", the result is 10 + 0.2 = 10.2.
        /// </summary>
        public float AddParam(float value, SpellParam param)
        {
            return ApplyParam(value, param, 1f);
        }

        public float SubtractParam(float value, SpellParam param)
        {
            return ApplyParam(value, param, -1f);
        }

        /// <summary>
        /// Sign is +1 or −1; a missing param leaves value unchanged.
        /// </summary>
        private float ApplyParam(float value, SpellParam param, float sign)
        {
            return value + sign * GetParam(param);
        }

        /// <summary>
        /// A basic attack targets an opponent, belongs to the Spell group and deals damage "100%",
        /// which GetParam reads as 1.0; Tier is already Basic from the private constructor.
        /// </summary>
        public static SpellData CreateBasicAttack(SpellType type)
        {
            SpellData data = new SpellData(type);
            data.TargetType = TargetType.Opponent;
            data.Group = SpellGroup.Spell;
            data.Params[SpellParam.damage] = "100%";
            data.Tier = SpellTier.Basic;
            
            return data;
        }
    }

    /// <summary>
    /// Runtime form of an effect row: its SpellType and whether it counts as a buff or a debuff.
    /// FindEffectData looks these up by type name.
    /// </summary>
    public class EffectData
    {
        public EffectData(EffectTable.EffectEntry entry)
        {
            Type = entry.Type;
            Change = entry.Change;
        }

        public SpellType Type { get; private set; }

        public Change Change { get; private set; }
    }

    public enum Change
    {
        Buff,
        Debuff
    }

    /// <summary>
    /// Parsed from column 1 of the castable table; Spell and Passive drive SpellData.IsSpell and
    /// IsPassive.
    /// </summary>
    public enum SpellGroup
    {
        None,
        Spell,
        Effect,
        Passive
    }

    /// <summary>
    /// Used as param keys in the name columns 4, 6, 8, 10 and 12 of the castable and card tables,
    /// and as @(name) tokens in localized text, so member names must match those spellings exactly.
    /// </summary>
    public enum SpellParam 
    { 
        damage, 
        damageExtra, 
        heal, 
        transfusion, 
        turn, 
        confuseTurn, 
        charge, 
        chance,
        count,  
        shield, 
        hot, 
        dot,
        attackUp, 
        attackDown, 
        defenseUp,
        defenseUpExtra,
        defenseDown,
        healDealUp,
        healDealDown,
        healReceiveUp,
        healReceiveDown,
        speedUp,
        speedDown,
        accuracyUp,
        accuracyDown,
        evasionUp,
        evasionDown,
        aimUp,
        aimDown, 
        healthMax,
        healthMin,
        energy,
        mount, 
        hero, 
        offset, 
        ratio, 
        counter, 
        readyUp, 
        readyDown,
        skillDown, 
        critUp, 
        critDown, 
        critTo,
        spell, 
        spell2, 
        spell3, 
        itemUp,
        itemData,
		zone
    }

    public enum SpellTier
    {
        Basic,
        Ability
    }

    /// <summary>
    /// Each member name is read from table cells through Enum.Parse, and CreateSpell turns it into
    /// a class of the same name, so renaming a member affects both the data and that lookup.
    /// </summary>
    public enum SpellType
    {
        None,
        SpellMeleeDamage,
        SpellMeleeDamageAttackUp,
        SpellMeleeDamageAttackDown,
        SpellMeleeDamageStealBuff,
        SpellMeleeDamageHeal,
        SpellMeleeDamageRandomTarget,
        SpellMeleeDamageRandomTargetConfuse,
        SpellMeleeDamageRandomTargetReadyUp,
        SpellMeleeDamageTargetHealthMod,
        SpellMeleeDamageHealthMod,
        SpellMeleeDamageStealthMod,
        SpellMeleeDamageInStealth,
        SpellMeleeDamageByDefense,
        SpellMeleeDoT,
        SpellMeleeDefenseDown,
        SpellMeleeDamageAgainstTaunt,
        SpellMeleeDamageAgainstSilence,
        SpellMeleeDamageAgainstStun,
        SpellMeleeDamageAgainstZone,
        SpellMeleeDamageFatigue,
        SpellMeleeDamageBlind,
        SpellMeleeDamageDoT,
        SpellMeleeDamageConfuse,
        SpellMeleeSpeedReadyDown,
        SpellShootDamage,
        SpellShootDamageAttackDown,
        SpellShootDamageAttackUp,
        SpellShootDamageDefenseDown,
        SpellShootDamageFatigue,
        SpellShootDamageHyper,
        SpellShootDamageSleep,
        SpellShootAoEDamageSleep,
        SpellShootDamageRandomChance,
        SpellShootDamageRandomTarget,
        SpellShootAoEDamage,
        SpellShootDamageHealthMod,
        SpellShootDamageTargetHealthMod,
        SpellShootDamageChance,
        SpellShootDamageChanceEvasionUp,
        SpellShootDamageChanceReadyUp,
        SpellShootDoT,
        SpellShootStun,
        SpellShootAoEDamageHealReceiveDown,
        SpellShootDamageAgainstBlind,
        SpellShootDamageAgainstConfuse,
        SpellShootDamageSplashOnStun,
        SpellCastShield,
        SpellCastTaunt,
        SpellCastTauntSelf,
        SpellCastTauntAllyTeam,
        SpellCastStealth,
        SpellCastStealthReady,
        SpellCastStealthSelf,
        SpellCastStealthAlly,
        SpellCastIsolate,
        SpellCastRevive,
        SpellCastHeal,
        SpellCastHealCleanse,
        SpellCastHealCleanseStun,
        SpellCastCleanse,
        SpellCastCleanseAll,
        SpellCastCleanseAllSelf,
        SpellCastCleanseStun,
        SpellCastDoT,
        SpellCastHoT,
        SpellCastHoTAndHeal,
        SpellCastDefenseUp,
        SpellCastDefenseDown,
        SpellCastAttackUp,
        SpellCastAttackDown,
        SpellCastAimUp,
        SpellCastHealReceiveUp,
        SpellCastCleanseHealReceiveUp,
        SpellCastEvasionUp,
        SpellCastSpeedUp,
        SpellCastDamagePurgeTaunt,
        SpellCastDamageStun,
        SpellCastDamageSilence,
        SpellCastDamageAllEnergy,
        SpellCastAoEDamage,
        SpellCastAoEDamageHeal,
        SpellCastAoEDefenseUp,
        SpellCastAoEDefenseUpPlus,
        SpellCastAoESilence,
        SpellCastAoEAttackAimUp,
        SpellCastAoEDoT,
        SpellCastAoEEvasionUp,
        SpellCastShieldTauntSelf,
        SpellCastTauntDefenseUp,
        SpellCastDamageSelfAttackUp,
        
        // Effects.
        SpellCastDamage,
        SpellCastKO,
        SpellCastFoxMark,
        SpellCastTrap,
        SpellCastConfuse,
        SpellCastFatigue,
        SpellCastHyper,
        SpellCastHyperStealth,
        SpellCastStun,
        SpellCastReflect,
        SpellCastSecondWind,
        SpellCastPurgeDamage,
        SpellCastSpawnHero,
        SpellCastBlind,
        SpellCastCover,
        SpellCastSilence,
        SpellCastSilenceIsolate,
        SpellCastSleep,
        SpellCastBomb,
        SpellCastCriticalBomb,
        SpellCastDoom,
        SpellCastHoTCleanseDoT,
        SpellCastHoTCleanseDoTImmuneDoT,
        SpellCastAoEHoTImmuneConfuse,
        SpellCastPurge,
        SpellCastPurgeAll,
        SpellCastLullaby,
        SpellCastLullabyHyper,
        SpellCastAoELullaby,
        SpellCastCritical,
        SpellCastEnergy,
        SpellCastLockOn,
        SpellCastGuardian,
        SpellCastDoubleDown,
        SpellCastTripleDown,
        SpellCastStealEnergy,
        SpellCastEffectStealEnergy,
        SpellCastEffectLoseEnergy,
        SpellCastStealHealth,
        SpellCastImmuneRangeAttack,
        SpellCastImmuneMeleeAttack,
        SpellCastMaxHealth,
        SpellCastBlindIsolate,
        SpellCastIsolateSkillDown,
        SpellCastRandomDebuff,
        SpellCastReadyUp,
        SpellStealItem,
        SpellStealItemDamage,
        SpellStealItemBlind,
        SpellDynamiteDamage,
        SpellDynamiteDamageStun,
        SpellDynamiteDamageAimDown,
        SpellDynamiteBlind,
        SpellFoxDamage,
        SpellFoxDamageDoT,
        SpellTeleportDamage,

        // Passives.
        PassiveDefenseUpTeam,
        PassiveAttackUpOnDamage,
        PassiveAttackUpWhileDamage,
        PassiveHealOnStealthBreak,
        PassiveHealReceiveUp,
        PassiveAttackUpHealthMod,
        PassiveSpeedUpOnKO,
        PassiveSpeedUpOnLastHero,
        PassiveGuardianHealReceiveUp,
        PassiveMountEffect,
        PassiveCounter,
        PassiveAllyAimUpHealthMod,
        PassiveAllyDoTOnCritical,
        PassiveAllyDefenseUpOnDamage,
        PassiveTeamEnergyOnCritical,
        PassiveTeamEnergyOnBasic,
        PassiveEnergyOnBasic,
        PassiveEnergyOnBasicImmuneSleep,
        PassiveAimUp,
        PassiveTeamAimUp,
        PassiveTeamAttackUp,
        PassiveImmuneStunDamageAgainstStun,
        PassiveImmuneSleep,
        PassiveImmuneDoT,
        PassiveImmuneBlind,
        PassiveImmuneConfuse,
        PassiveImmuneSilence,
        PassiveImmuneStun,
        PassiveImmuneDebuff,
        PassiveAllyAttackUpStealthMod,
        PassiveRangeAttackUp,
        PassiveHealReceiveDownOnCritical,
        PassiveReduceDoTTurn,
        PassiveSpeedUpOnCritical,
        PassiveHoTOnCritical,
        PassiveHealOnTargetKO,
        PassiveReflectHealthMod,
        PassiveExpUp,
        PassiveRandomAllyBuffOnKO,
        PassiveCounterOnAllyKO,
        PassiveAttackUpOnAllyEvade,
        PassiveSpeedUpOnAllyCritical,
        PassiveReviveOnAllyKO,
        PassiveWATRController,
        PassiveAttackUpOnAllyKO,
        PassiveWestonZone5Controller,
        PassiveWestonZone6Controller,
        PassiveElectroBotController,
        PassiveTankBotController,
        PassiveBombBotController,
        PassiveHealBotController,
        PassiveBuckeyeZone1Controller,
        PassiveBossImmune,
        PassiveAttackUpTeamMod,
        PassiveVengefulSoulController,
        PassiveDefenseUpPerWarden,
        PassiveEvasionUp,
        PassiveEvasionUpGainEnergy,
        PassiveTeamStealthOnCritical,
        PassiveTeamIncreaseBuffTurn,
        PassiveTeamEnergyOnAttackStun,
        PassiveAttackSpeedUpHealthMod,
        PassiveSpeedUpOnEvade,
        PassiveDefenseUp,
        PassiveResetReady,
        PassiveMoleController,
        PassiveItemUpInZone,
        PassiveDamageUpInZone,
        PassiveItemDamageUpInZone,
        PassiveEnergyOnBasicMiss,
        PassiveChanceUpTeamAccuracyUp,
        PassiveAoEDamageOnKO,
        PassiveCEOController,
        PassiveResetReadyOnDamage,

        // Bogus.
        EffectShield,
        EffectTaunt,
        EffectStealth,
        EffectIsolate,
        EffectConfuse,
        EffectFatigue,
        EffectHyper,
        EffectStun,
        EffectReflect,
        EffectHoT,
        EffectHoTImmuneDoT,
        EffectHoTImmuneConfuse,
        EffectHoTSleep,
        EffectHoTSleepHyper,
        EffectDoT,
        EffectFoxMark,
        EffectConfuseTrap,
        EffectBlind,
        EffectCover,
        EffectSilence,
        EffectSleep,
        EffectBomb,
        EffectCriticalBomb,
        EffectDoom,
        EffectCounter,
        EffectCritical,
        EffectLockOn,
        EffectImmuneStunDamageAgainstStun,
        EffectImmuneSleep,
        EffectImmuneDoT,
        EffectImmuneBlind,
        EffectImmuneConfuse,
        EffectImmuneStun,
        EffectImmuneSilence,
        EffectImmuneIsolate,
        EffectImmuneDebuff,
        EffectImmuneRangeAttack,
        EffectImmuneMeleeAttack,
        EffectMeleeOnly,
        EffectRangeOnly,
        EffectMaxHealth,
        EffectGuardian,
        EffectStealEnergy,
        EffectLoseEnergy,
        EffectDamageUpInZone,
        EffectAttackUp,
        EffectRangeAttackUp,
        EffectAttackDown,
        EffectDefenseUp,
        EffectDefenseDown,
        EffectHealDealUp,
        EffectHealDealDown,
        EffectHealReceiveUp,
        EffectHealReceiveDown,
        EffectSpeedUp,
        EffectSpeedDown,
        EffectAimUp,
        EffectAimDown,
        EffectEvasionUp,
        EffectSkillDown,
        EffectAccuracyUp,
        EffectNoMiss,
        EffectDoubleDown,
        EffectTripleDown,
        EffectPassiveController,
        EffectHealOnStealthBreak,
        EffectAttackUpOnDamage,
        EffectAttackUpWhileDamage,
        EffectAttackUpTeamWhileDamage,
        EffectSpeedUpOnKO,
        EffectSpeedUpOnLastHero,
        EffectRemoveHeroOnKO,
        EffectGuardianHealReceiveUp,
        EffectAimUpHealthMod,
        EffectDoTOnCritical,
        EffectAllyDefenseUpOnDamage,
        EffectEnergyOnCritical,
        EffectEnergyOnBasic,
        EffectEnergyOnBasicImmuneSleep,
        EffectAllyAttackUpStealthMod,
        EffectHealReceiveDownOnCritical,
        EffectReduceDoTTurn,
        EffectSpeedUpOnCritical,
        EffectHealOnTargetKO,
        EffectHoTOnCritical,
        EffectReflectHealthMod,
        EffectExpUp,
        EffectRandomAllyBuffOnKO,
        EffectCounterOnAllyKO,
        EffectAttackUpOnAllyEvade,
        EffectSpeedUpOnAllyCritical,
        EffectReviveOnAllyKO,
        EffectWATRController,
        EffectAttackUpOnAllyKO,
        EffectWestonZone5Controller,
        EffectWestonZone6Controller,
        EffectElectroBotController,
        EffectTankBotController,
        EffectBombBotController,
        EffectHealBotController,
        EffectBuckeyeZone1Controller,
        EffectAttackUpTeamMod,
        EffectVengefulSoulController,
        EffectEvasionUpGainEnergy,
        EffectStealthOnCritical,
        EffectIncreaseBuffTurn,
        EffectEnergyOnAttackStun,
        EffectAttackSpeedUpHealthMod,
        EffectSpeedUpOnEvade,
        EffectMoleController,
        EffectEnergyOnBasicMiss,
        EffectAoEDamageOnKO,
        EffectCEOController,
        EffectResetReadyOnDamage
    }

    /// <summary>
    /// Parsed by name from column 2 of the castable table; basic attacks use Opponent.
    /// </summary>
    public enum TargetType
    {
        None,
        Player,
        PlayerAlly,
        PlayerAllyTeam,
        Opponent,
        PlayerTeam,
        OpponentTeam,
        Transfusion,
        Self
    }

    // Helpers for extracting data from csv and inserting into game heirarchy.
    public class CastableTable
    {
        /// <summary>
        /// Holds one Castable per SpellType, built during construction from the castable table
        /// text.
        /// </summary>
        public CastableTable(string csvText)
        {
            Castables = new Dictionary<SpellType, Castable>();
            Parse(csvText);
        }

        public Dictionary<SpellType, Castable> Castables { get; private set; }

        /// <summary>
        /// Columns: 0 is the spell type, 1 the group, 2 the target type and 3 the description key.
        /// Name/value pairs follow in columns 4–5, 6–7, 8–9, 10–11 and 12–13, then the A/B name and
        /// group in 14 and 15.
        /// </summary>
        private void Parse(string csvText)
        {
            Castables.Clear();
            List<List<string>> csvGrid = CSVParser.Parse(csvText);
            for (int i = 1; i < csvGrid.Count; i++)
            {
                SpellType type = SpellType.None;
                SpellGroup group = SpellGroup.None;
                string desc = null;
                TargetType targetType = TargetType.None;
                Dictionary<SpellParam, string> paramList = new Dictionary<SpellParam, string>();
                string tableName = null;
                string tableGroup = null;

                List<string> row = csvGrid[i];
                for (int j = 0; j < row.Count; j++)
                {
                    if (row[j].Length == 0)
                    {
                        continue;
                    }

                    switch (j)
                    {
                        case 0:
                            try
                            {
                                type = (SpellType)Enum.Parse(typeof(SpellType), row[j]);
                            }
                            catch (ArgumentException)
                            {
                                // The row is still processed with type None, so a bad type name
                                // ends up stored under SpellType.None if the A/B check passes.
                                Debug.LogError(row[j] + " is not a valid SpellType in ParseCastable " + j);
                            }
                            break;

                        case 1:
                            group = (SpellGroup)Enum.Parse(typeof(SpellGroup), row[j]);
                            break;

                        case 2:
                            targetType = (TargetType)Enum.Parse(typeof(TargetType), row[j]);
                            break;

                        case 3:
                            desc = row[j];
                            break;

                        case 5:
                        case 7:
                        case 9:
                        case 11:
                        case 13:
                            // Handled at the value column, reading the name from the column before
                            // it. Empty value cells never reach this point because empty cells are
                            // skipped, so a pair needs both cells. Example: "damage" in column 4
                            // and "120%" in column 5 store Params[damage] = "120%"; a repeated
                            // name overwrites the earlier value.
                            if (row[j - 1].Length > 0 && row[j].Length > 0)
                            {
                                paramList[(SpellParam)Enum.Parse(typeof(SpellParam), row[j - 1])] = row[j];
                            }
                            break;

                        case 14:
                            tableName = row[j];
                            break;

                        case 15:
                            tableGroup = row[j];
                            break;
                    }
                }

                if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(tableName, "Castables", tableGroup))
                {
                    // Assigning through the indexer means a later row with the same type replaces
                    // the earlier one instead of throwing.
                    Castables[type] = new Castable(group, desc, targetType, paramList);
                }
            }
        }

        /// <summary>
        /// Looks up the EffectCallouts localization term named by the castable's description and
        /// swaps each @(param) token for its given value; a type with no castable row throws
        /// KeyNotFoundException.
        /// </summary>
        public string LocalizedDescription(SpellType type, Dictionary<SpellParam, string> paramList)
        {
            string desc = string.Copy(I2.Loc.ScriptLocalization.Get("EffectCallouts/" + Castables[type].Description));
            
            // Swap each parameter.
            foreach (KeyValuePair<SpellParam, string> pair in paramList)
            {
                desc = desc.Replace("@(" + pair.Key.ToString() + ")", pair.Value);
            }

            return desc;
        }

        /// <summary>
        /// Debug dump of every castable's type, group and description key.
        /// </summary>
        public void Print()
        {            
            foreach (KeyValuePair<SpellType, Castable> kvp in Castables)
            {
                Debug.Log(kvp.Key.ToString() + " " + kvp.Value.Group.ToString() + " " + kvp.Value.Description);
            }
        }

        public class Castable
        {
            public Castable(
                SpellGroup group, 
                string description,
                TargetType targetType,
                Dictionary<SpellParam, string> spellParams)
            {
                Group = group;
                Description = description;
                TargetType = targetType;
                Params = spellParams;
            }

            public SpellGroup Group { get; protected set; }

            public string Description { get; private set; }

            public TargetType TargetType { get; private set; }

            public Dictionary<SpellParam, string> Params { get; private set; }
        }
    }

    /// <summary>
    /// Holds ability card rows in table order; UpdateSpellsAfterParse turns each one into a
    /// SpellData.
    /// </summary>
    public class CardTable
    {
        public CardTable(string csvText)
        {
            CardEntries = new List<CardEntry>();
            Parse(csvText);
        }

        public List<CardEntry> CardEntries { get; private set; }

        /// <summary>
        /// Columns: 0 is the card name, 1 the hero name, 2 the spell type and 3 the cost. Param
        /// pairs fill columns 4–13 as in the castable table, columns 14 and 15 hold the name and
        /// description localization keys, and 16 and 17 the A/B name and group.
        /// </summary>
        private void Parse(string csvText)
        {
            CardEntries.Clear();
            List<List<string>> csvGrid = CSVParser.Parse(csvText);
            for (int i = 1; i < csvGrid.Count; i++)
            {
                string name = null;
                string hero = null;
                SpellType type = SpellType.None;
                int cost = 0;
                Dictionary<SpellParam, string> paramList = new Dictionary<SpellParam, string>();
                string localizedNameKey = null;
                string localizedDescriptionKey = null;
                string tableName = null;
                string tableGroup = null;

                List<string> row = csvGrid[i];
                for (int j = 0; j < row.Count; j++)
                {
                    if (row[j].Length == 0)
                    {
                        continue;
                    }

                    switch (j)
                    {
                        case 0:
                            name = row[j];
                            break;

                        case 1:
                            hero = row[j];
                            break;

                        case 2:
                            try
                            {
                                // Catches any exception, not only ArgumentException; after
                                // logging, the card keeps type None.
                                type = (SpellType)Enum.Parse(typeof(SpellType), row[j]);
                            }
                            catch (Exception)
                            {
                                Debug.LogError(row[j] + " is not a valid SpellType in ParseAbility " + j);
                            }
                            break;

                        case 3:
                            cost = int.Parse(row[j]);
                            break;

                        case 5:
                        case 7:
                        case 9:
                        case 11:
                        case 13:
                            if (row[j - 1].Length > 0 && row[j].Length > 0)
                            {
                                paramList[(SpellParam)Enum.Parse(typeof(SpellParam), row[j - 1])] = row[j];
                            }
                            break;

                        case 14:
                            localizedNameKey = row[j];
                            break;

                        case 15:
                            localizedDescriptionKey = row[j];
                            break;

                        case 16:
                            tableName = row[j];
                            break;

                        case 17:
                            tableGroup = row[j];
                            break;
                    }
                }

                // Accepted rows keep table order, which becomes the order in which spells are
                // appended to heroes.
                if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(tableName, "Abilities", tableGroup))
                {
                    CardEntries.Add(new CardEntry(name, hero, type, cost, paramList, localizedNameKey, localizedDescriptionKey));
                }
            }
        }

        /// <summary>
        /// Logs each card along with its castable description, params substituted; every card's
        /// type must exist in the given castable table.
        /// </summary>
        public void Print(CastableTable castableTable)
        {
            foreach (CardEntry entry in CardEntries)
            {
                Debug.Log(entry.Name + " " + entry.Hero + " " + entry.Type + " " + entry.Cost);
                Debug.Log(castableTable.LocalizedDescription(entry.Type, entry.Params));
            }
        }

        /// <summary>
        /// Read-only from outside apart from the contents of Params, which is the same dictionary
        /// object held by each SpellData built from this entry through its card constructor.
        /// </summary>
        public class CardEntry
        {
            public CardEntry(
                string name,
                string hero,
                SpellType type,
                int cost,
                Dictionary<SpellParam, string> paramList,
                string nameLocalizationKey,
                string descriptionLocalizationKey)
            {
                Name = name;
                Hero = hero;
                Type = type;
                Cost = cost;
                Params = paramList;
                NameLocalizationKey = nameLocalizationKey;
                DescriptionLocalizationKey = descriptionLocalizationKey;
            }

            public string Name { get; private set; }

            public string Hero { get; private set; }

            public SpellType Type { get; private set; }

            public int Cost { get; private set; }

            public Dictionary<SpellParam, string> Params { get; private set; }

            public string NameLocalizationKey { get; private set; }

            public string DescriptionLocalizationKey { get; private set; }
        }
    }

    public class EffectTable
    {
        public EffectTable(string csvText)
        {
            Effects = new List<EffectEntry>();
            Parse(csvText);
        }

        public List<EffectEntry> Effects { get; private set; }

        /// <summary>
        /// Columns: 0 is the spell type, 1 the change, and 2 and 3 the A/B name and group.
        /// </summary>
        private void Parse(string csvText)
        {
            Effects.Clear();
            List<List<string>> csvGrid = CSVParser.Parse(csvText);
            for (int i = 1; i < csvGrid.Count; i++)
            {
                SpellType type = SpellType.None;
                Change change = Change.Buff;
                string tableName = null;
                string tableGroup = null;

                List<string> row = csvGrid[i];
                for (int j = 0; j < row.Count; j++)
                {
                    if (row[j].Length == 0)
                    {
                        continue;
                    }

                    switch (j)
                    {
                        case 0:
                            try
                            {
                                type = (SpellType)Enum.Parse(typeof(SpellType), row[j]);
                            }
                            catch (ArgumentException)
                            {
                                Debug.LogError(row[j] + " is not a valid SpellType in ParseEffect " + j);
                            }
                            break;

                        case 1:
                            // Exactly "Buff" gives Buff and any other non-empty text gives Debuff;
                            // an empty cell is skipped and keeps the default Buff.
                            if (row[j].Equals("Buff"))
                            {
                                change = Change.Buff;
                            }
                            else
                            {
                                change = Change.Debuff;
                            }
                            break;

                        case 2:
                            tableName = row[j];
                            break;

                        case 3:
                            tableGroup = row[j];
                            break;
                    }
                }

                if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(tableName, "Effects", tableGroup))
                {
                    Effects.Add(new EffectEntry(type, change));
                }
            }
        }

        public class EffectEntry
        {
            public EffectEntry(SpellType type, Change change)
            {
                Type = type;
                Change = change;
            }

            public SpellType Type { get; private set; }

            public Change Change { get; private set; }
        }
    }
}
