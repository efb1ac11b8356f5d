/*
 * Builds an in-memory model of zones from five CSV tables, attaching regions, masteries and
 * treasures to each zone and keeping a separate list of digging drops. ParseServer takes the
 * tables in a fixed order: zones, regions, masteries, treasures, digging. Zones must come first
 * because the later tables find their parent zone by its Zone string in the list the zone pass
 * just built. Each row first passes through the A/B test group check. After parsing, the Find
 * methods do linear searches over that list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using DisableLogging;
using I2.Loc;

/// <summary>
/// Holds the parsed tables for the rest of the game. Nothing is available through ParsedZones or
/// the Find methods until ParseLocal or ParseServer has run.
/// </summary>
public class ZoneDataManager : DataManager<ZoneDataManager> {

  /// <summary>
  /// Standard and None share Bronze's value, so parsing "None" from a CSV gives Bronze, and
  /// searching for Mastery.None matches Bronze entries. All is a separate value and is the default
  /// for a mastery row whose type cell is empty.
  /// </summary>
  public enum Mastery {
    Bronze,
    Silver,
    Gold,
    Champion,
    All,
    Standard = Bronze,
    None = Bronze
  };

  /// <summary>
  /// The treasure CSV's type column is parsed into these names with Enum.Parse, so a cell must
  /// spell one of them exactly. An empty cell leaves the row at Normal, not None.
  /// </summary>
  public enum Treasure {
    None,
    Normal,
    Rare,
    Epic,
    Key
  };

  public enum ZoneType {
    None,
    Campaign,
    Event
  };

  public TextAsset Zones;
  public TextAsset Regions;
  public TextAsset Masteries;
  public TextAsset Treasures;
  public TextAsset Digging;

  /// <summary>
  /// Replaced by a new list on each zone parse. Regions, masteries and treasures hang off these
  /// ZoneData objects, so re-parsing drops everything attached to the old zones.
  /// </summary>
  [SerializeField]
  private List<ZoneData> parsedZones;

  [SerializeField]
  private List<DiggingData> parsedDigging;

  /// <summary>
  /// One row of the zone table. It gathers its regions, masteries and treasures as the later CSV
  /// passes add them.
  /// </summary>
  public class ZoneData {

    private string localizationKey;

    /// <summary>
    /// requiredZones is a comma list of zone IDs, such as "3,5". Each part must parse as an
    /// integer, otherwise int.Parse throws and ParseServer fails. Values of zero or less are
    /// dropped, so "0" gives an empty list and "0,4" gives [4].
    /// </summary>
    public ZoneData(int id, string zone, string label, string localizationKey, ZoneType zoneType, string requiredZones, Vector2 flag, Vector2 camera, float zoom, RewardDataManager.RewardData rewardData) {
      ZoneRegions = new List<RegionData>();
      ZoneMasteries = new List<MasteryData>();
      ZoneTreasures = new List<TreasureData>();
      ID = id;
      Zone = zone;
      Label = label;
      this.localizationKey = localizationKey;
      ZoneType = zoneType;
      FlagPosition = flag;
      CameraPosition = camera;
      CameraZoom = zoom;
      Reward = rewardData;

      RequiredZones = new List<int>();

      string[] requiredZonesSplit = requiredZones.Split(',');
      foreach (string requiredZone in requiredZonesSplit) {
        int requiredZoneInt = int.Parse(requiredZone);
        if (requiredZoneInt > 0) {
          RequiredZones.Add(requiredZoneInt);
        }
      }
    }

    public int ID { get; private set; }

    public string Zone { get; private set; }

    public string Label { get; private set; }

    public ZoneType ZoneType { get; private set; }

    public List<int> RequiredZones { get; private set; }

    public Vector2 FlagPosition { get; private set; }

    public Vector2 CameraPosition { get; private set; }

    public float CameraZoom { get; private set; }

    public RewardDataManager.RewardData Reward { get; private set; }

    /// <summary>
    /// Looks the name up on every read under the "ZoneNames/" prefix, so the text follows the
    /// current language. Nothing is cached.
    /// </summary>
    public string LocalizedName {
      get { return ScriptLocalization.Get("ZoneNames/" + localizationKey); }
    }

    public string LocalizedDescription {
      get { return ScriptLocalization.Get("ZoneDescriptions/" + localizationKey); }
    }

    public List<RegionData> ZoneRegions { get; private set; }

    public List<MasteryData> ZoneMasteries { get; private set; }

    public List<TreasureData> ZoneTreasures { get; private set; }

    public void AddRegion(RegionData regionData) {
      ZoneRegions.Add(regionData);
    }

    /// <summary>
    /// Matches on the region's number within the zone, not on its table ID. Returns the first
    /// match, or null if none exists.
    /// </summary>
    public RegionData FindRegion(int regionNumber) {
      return ZoneRegions.Find(x => x.Region == regionNumber);
    }

    /// <summary>
    /// Returns the region with the highest Region number, whatever order the regions were added in.
    /// For numbers 1, 3, 2 it returns the one numbered 3. When two regions tie, the earlier one is
    /// kept because the test is strictly greater. An empty zone gives null.
    /// </summary>
    public RegionData FindLastRegion() {
      RegionData foundRegion = null;

      int regionNumber = int.MinValue;

      for (int i = 0; i < ZoneRegions.Count; i++) {
        if (ZoneRegions[i].Region > regionNumber) {
          foundRegion = ZoneRegions[i];
          regionNumber = ZoneRegions[i].Region;
        }
      }

      return foundRegion;
    }

    public RegionData FindRegionWithID(int regionId) {
      return ZoneRegions.Find(x => x.ID == regionId);
    }

    /// <summary>
    /// Because None and Standard equal Bronze, asking for either returns the first Bronze mastery.
    /// FindMasteries returns every match instead.
    /// </summary>
    public MasteryData FindMastery(Mastery type) {
      return ZoneMasteries.Find(x => x.Type == type);
    }

    public List<MasteryData> FindMasteries(Mastery type) {
      return ZoneMasteries.FindAll(x => x.Type == type);
    }

    public void AddTreasure(TreasureData treasureData) {
      ZoneTreasures.Add(treasureData);
    }

    public void AddMastery(MasteryData masteryData) {
      ZoneMasteries.Add(masteryData);
    }
  }

  /// <summary>
  /// Stores its own reward clone built from the table reward and the override cell. It does not
  /// keep the shared RewardData found by name.
  /// </summary>
  public class MasteryData {
    public MasteryData(int id, ZoneData zone, Mastery type, RewardDataManager.RewardData rewardData, string rewardOverride, int amount) {
      ID = id;
      Zone = zone;
      Type = type;
      // Passes true as the clone's third argument, while TreasureData passes false for the same
      // call.
      Reward = BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(rewardData, rewardOverride, true);
      Amount = amount;
    }

    public int ID { get; private set; }

    public ZoneData Zone { get; private set;  }

    public Mastery Type { get; private set;  }

    public RewardDataManager.RewardData Reward { get; private set;  }

    public int Amount { get; private set;  }
  }

  /// <summary>
  /// The three int arrays come from four consecutive CSV columns each, so every array has exactly
  /// four slots. A slot whose cell was empty stays 0.
  /// </summary>
  public class RegionData {

    private string localizationKey;

    public RegionData(int id, string name, ZoneData zone, int region, string localizationKey, int minOffset, int maxOffset, int[] levels, int[] heroXP, int[] townXP, string townStory, string tileset, string audio, Vector2 nodePosition) {
      ID = id;
      Name = name;
      Zone = zone;
      Region = region;
      this.localizationKey = localizationKey;
      MinOffset = minOffset;
      MaxOffset = maxOffset;
      LevelBoostPerMastery = levels;
      HeroXPPerMastery = heroXP;
      TownXPPerMastery = townXP;
      TownStory = townStory;
      Tileset = tileset;
      Audio = audio;
      NodePosition = nodePosition;
    }

    public int ID { get; private set; }

    public string Name { get; private set; }

    public ZoneData Zone { get; private set; }

    public int Region { get; private set; }

    public int MinOffset { get; private set; }

    public int MaxOffset { get; private set; }

    public int[] LevelBoostPerMastery { get; private set; }

    public int[] HeroXPPerMastery { get; private set; }

    public int[] TownXPPerMastery { get; private set; }

    public string TownStory { get; private set; }

    public string Tileset { get; private set; }

    public string Audio { get; private set; }

    public Vector2 NodePosition { get; private set; }

    public string LocalizedName {
      get { return ScriptLocalization.Get("RegionNames/" + localizationKey); }
    }
  }

  /// <summary>
  /// DropChance is the only value here with a public setter, so it can be changed after parsing.
  /// Every other value is fixed by the constructor.
  /// </summary>
  public class TreasureData {
    public TreasureData(int id, Treasure treasure, Mastery mastery, RewardDataManager.RewardData rewardData, string overrideSubtype, float dropChance) {
      ID = id;
      Treasure = treasure;
      Mastery = mastery;
      DropChance = dropChance;
      // The clone gets overrideSubtype, which is null when its CSV cell was empty.
      RewardData = BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(rewardData, overrideSubtype, false);
    }

    public int ID { get; private set; }

    public Treasure Treasure { get; private set; }

    public Mastery Mastery { get; private set; }

    public RewardDataManager.RewardData RewardData { get; private set; }

    public float DropChance { get; set; }
  }

  /// <summary>
  /// RewardData stays null when the given reward reports a random subtype. Callers must handle a
  /// digging entry with no reward.
  /// </summary>
  public class DiggingData {
    public DiggingData(int id, RewardDataManager.RewardData rewardData, float dropChance) {
      ID = id;
      DropChance = dropChance;
      if (!rewardData.IsRandomSubType()) {
        RewardData = rewardData;
      }
    }

    public int ID { get; private set; }

    public RewardDataManager.RewardData RewardData { get; private set; }

    public float DropChance { get; private set; }
  }


  /// <summary>
  /// Returns the field itself, not a copy. Changes made by callers affect the manager's data, and
  /// after a re-parse the property returns a new list.
  /// </summary>
  public List<ZoneData> ParsedZones { get { return parsedZones; } }
  public List<DiggingData> ParsedDigging { get { return parsedDigging; } }

  /// <summary>
  /// Feeds the five bundled text assets through the same path as server data, in the order
  /// ParseServer expects.
  /// </summary>
  public override void ParseLocal() {
    ParseServer(new List<string>() { Zones.text, Regions.text, Masteries.text, Treasures.text, Digging.text });
  }

  /// <summary>
  /// Any exception from any of the five passes, such as a bad int.Parse, an unknown enum name or a
  /// list with fewer than five entries, is logged and turns into false. Results from passes that
  /// finished before the failure stay in place.
  /// </summary>
  public override bool ParseServer(List<string> serverData) {

    try {
      ParseZones(serverData[0]);
      ParseRegions(serverData[1]);
      ParseMasteries(serverData[2]);
      ParseTreasures(serverData[3]);
      ParseDigging(serverData[4]);

      return true;
    } catch (Exception e) {
      DisableLogging.Logger.LogError(e.Message + e.StackTrace);
    }

    return false;
  }

  /// <summary>
  /// Row 0 of every table is treated as a header and skipped, which is why each loop starts at 1.
  /// </summary>
  private void ParseZones(string data) {
    parsedZones = new List<ZoneData>();

    List<List<string>> csvLines = CSVParser.Parse(data);

    for (int i = 1; i < csvLines.Count; i++) {
      int id = 0;
      string zone = null;
      string label = null;
      string localizationKey = null;
      ZoneType type = ZoneType.None;
      string requiredZones = null;
      Vector2 flag = Vector2.zero;
      Vector2 camera = Vector2.zero;
      float zoom = 1f;
      string jp_reward = null;
      string jp_base_debug_amount = null;
      string ab_test_group = null;
      string ab_test_variant = null;

      List<string> rowValues = csvLines[i];
      // Each cell is matched to a field by its column index. An empty cell is skipped, so the
      // field keeps its default: zoom 1, a zero vector, null strings or ZoneType.None. Columns
      // past the known ones are ignored.
      for (int j = 0; j < rowValues.Count; j++) {
        if (rowValues[j].Length == 0) {
          continue;
        }

        switch (j) {
        case 0:
          id = int.Parse(rowValues[j]);
          break;
        case 1:
          zone = rowValues[j];
          break;
        case 2:
          label = rowValues[j];
          break;
        case 3:
          localizationKey = rowValues[j];
          break;
        case 4:
          type = (ZoneType)Enum.Parse(typeof(ZoneType), rowValues[j]);
          break;
        case 5:
          requiredZones = rowValues[j];
          break;
        case 6:
          flag = GeneralUtils.ParseVector2(rowValues[j]);
          break;
        case 7:
          camera = GeneralUtils.ParseVector2(rowValues[j]);
          break;
        case 8:
          // Invariant culture means "1.5" parses the same on every device locale, with a dot as
          // the decimal point.
          zoom = float.Parse(rowValues[j], CultureInfo.InvariantCulture);
          break;
        case 9:
          jp_reward = rowValues[j];
          break;
        case 10:
          jp_base_debug_amount = rowValues[j];
          break;
        case 11:
          ab_test_group = rowValues[j];
          break;
        case 12:
          ab_test_variant = rowValues[j];
          break;
        }
      }

      // A row is kept only when the A/B check accepts its group and variant for the "Zones" table.
      // Rows with empty group cells pass null for both.
      if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(ab_test_group, "Zones",
          ab_test_variant)) {
        RewardDataManager.RewardData rewardData = null;
        // Without a reward name the zone's Reward stays null. With one, the found reward is cloned
        // using the debug amount cell as the override.
        if (!String.IsNullOrEmpty(jp_reward)) {
          rewardData = BanditsSingleton<RewardDataManager>.Instance
                                                          .FindReward(jp_reward);
          rewardData = BanditsSingleton<RewardDataManager>.Instance
                           .CreateRewardClone(rewardData, jp_base_debug_amount, true);
        }
        parsedZones.Add(new ZoneData(id, zone, label, localizationKey, type, requiredZones, flag, camera, zoom, rewardData));
      }
    }
  }

  /// <summary>
  /// Does not clear anything first. Regions go into the fresh zone objects created by ParseZones,
  /// which is why that pass must run first.
  /// </summary>
  private void ParseRegions(string data) {

    List<List<string>> csvLines = CSVParser.Parse(data);

    for (int i = 1; i < csvLines.Count; i++) {
      int id = 0;
      string name = null;
      string zone = null;
      int region = 0;
      string localizationKey = null;
      int minOffset = 0;
      int maxOffset = 0;
      int[] level = new int[4];
      int[] heroXP = new int[4];
      int[] townXP = new int[4];
      string townStory = null;
      string tileset = null;
      Vector2 nodePosition = Vector2.zero;
      string audio = null;
      string ab_test_group = null;
      string ab_test_variant = null;

      List<string> rowValues = csvLines[i];
      for (int j = 0; j < rowValues.Count; j++) {
        if (rowValues[j].Length == 0) {
          continue;
        }

        switch (j) {
        case 0:
          id = int.Parse(rowValues[j]);
          break;
        case 1:
          name = rowValues[j];
          break;
        case 2:
          zone = rowValues[j];
          break;
        case 3:
          region = int.Parse(rowValues[j]);
          break;
        case 4:
          minOffset = int.Parse(rowValues[j]);
          break;
        case 5:
          maxOffset = int.Parse(rowValues[j]);
          break;
        // Columns 6 to 9 fill level slots 0 to 3; column 8, for example, lands in level[2]. Hero
        // XP uses columns 10 to 13 and town XP uses columns 14 to 17 in the same way.
        case 6:
        case 7:
        case 8:
        case 9:
          level[j - 6] = int.Parse(rowValues[j]);
          break;
        case 10:
        case 11:
        case 12:
        case 13:
          heroXP[j - 10] = int.Parse(rowValues[j]);
          break;
        case 14:
        case 15:
        case 16:
        case 17:
          townXP[j - 14] = int.Parse(rowValues[j]);
          break;
        case 18:
          townStory = rowValues[j];
          break;
        case 19:
          tileset = rowValues[j];
          break;
        case 20:
          localizationKey = rowValues[j];
          break;
        case 21:
          audio = rowValues[j];
          break;
        case 22:
          nodePosition = GeneralUtils.ParseVector2(rowValues[j]);
          break;
        case 23:
          ab_test_group = rowValues[j];
          break;
        case 24:
          ab_test_variant = rowValues[j];
          break;
        }
      }

      if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(ab_test_group, "Regions",
          ab_test_variant)) {
        // The parent is matched on the zone's Zone string, not its numeric ID. A region naming an
        // unknown zone, or a zone dropped by its own A/B check, is skipped without error.
        ZoneData parentZone = parsedZones.Find(x => x.Zone == zone);
        if (parentZone == null) {
          continue;
        }
        parentZone.AddRegion(new RegionData(id, name, parentZone, region, localizationKey, minOffset, maxOffset,
              level, heroXP, townXP, townStory, tileset, audio, nodePosition));
      }
    }
  }

  /// <summary>
  /// Rows whose zone cell does not match a parsed zone are dropped, the same as in the region pass.
  /// </summary>
  private void ParseMasteries(string data) {

    List<List<string>> csvLines = CSVParser.Parse(data);

    for (int i = 1; i < csvLines.Count; i++) {
      int id = 0;
      string zone = null;
      Mastery mastery = Mastery.All;
      RewardDataManager.RewardData rewardData = null;
      // Starts as an empty string rather than null, so the reward clone always gets a non-null
      // override even when the cell is blank.
      string rewardOverride = String.Empty;
      int amount = 0;
      string ab_test_group = null;
      string ab_test_variant = null;

      List<string> rowValues = csvLines[i];
      for (int j = 0; j < rowValues.Count; j++) {
        if (rowValues[j].Length == 0) {
          continue;
        }

        switch (j) {
        case 0:
          id = int.Parse(rowValues[j]);
          break;
        case 1:
          zone = rowValues[j];
          break;
        case 2:
          mastery = (Mastery)Enum.Parse(typeof(Mastery), rowValues[j]);
          break;
        case 3:
          // FindReward is resolved by name while the row is read. An empty cell leaves the reward
          // null.
          rewardData = BanditsSingleton<RewardDataManager>.Instance.FindReward(rowValues[j]);
          break;
        case 4:
          rewardOverride = rowValues[j];
          break;
        case 5:
          amount = int.Parse(rowValues[j]);
          break;
        case 6:
          ab_test_group = rowValues[j];
          break;
        case 7:
          ab_test_variant = rowValues[j];
          break;
        }
      }

      if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(ab_test_group, "Masteries",
          ab_test_variant)) {
        ZoneData parentZone = parsedZones.Find(x => x.Zone == zone);
        if (parentZone == null) {
          continue;
        }
        parentZone.AddMastery(new MasteryData(id, parentZone, mastery, rewardData, rewardOverride, amount));
      }
    }
  }

  /// <summary>
  /// Unlike the region and mastery passes, this one resolves the zone while reading column 1
  /// through FindZone(string). An empty or unknown zone cell leaves it null, and the row is then
  /// skipped after the A/B check.
  /// </summary>
  private void ParseTreasures(string data) {
    List<List<string>> csvLines = CSVParser.Parse(data);

    for (int i = 1; i < csvLines.Count; i++) {
      int id = 0;
      ZoneData zone = null;
      Treasure treasure = Treasure.Normal;
      Mastery mastery = Mastery.Bronze;
      RewardDataManager.RewardData reward = null;
      string overrideSubtype = null;
      float dropChance = 0f;
      string ab_test_group = null;
      string ab_test_variant = null;

      List<string> rowValues = csvLines[i];
      for (int j = 0; j < rowValues.Count; j++) {
        if (rowValues[j].Length == 0) {
          continue;
        }

        switch (j) {
        case 0:
          id = int.Parse(rowValues[j]);
          break;
        case 1:
          zone = FindZone(rowValues[j]);
          break;
        case 2:
          treasure = (Treasure)Enum.Parse(typeof(Treasure), rowValues[j]);
          break;
        case 3:
          mastery = (Mastery)Enum.Parse(typeof(Mastery), rowValues[j]);
          break;
        case 4:
          reward = BanditsSingleton<RewardDataManager>.Instance.FindReward(rowValues[j]);
          break;
        case 5:
          overrideSubtype = rowValues[j];
          break;
        // Strips any percent sign and keeps the number as written: "12.5%" becomes 12.5, not
        // 0.125. Columns 7 to 10 are not read.
        case 6:
          string percentageString = rowValues[j].Replace("%", String.Empty);
          dropChance = float.Parse(percentageString, CultureInfo.InvariantCulture);
          break;
        case 11:
          ab_test_group = rowValues[j];
          break;
        case 12:
          ab_test_variant = rowValues[j];
          break;
        }
      }

      if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(ab_test_group, "Treasures",
          ab_test_variant)) {
        if (zone == null) {
          continue;
        }
        zone.AddTreasure(new TreasureData(id, treasure, mastery, reward, overrideSubtype, dropChance));
      }
    }
  }

  /// <summary>
  /// Digging rows pass through no A/B check or zone lookup. Every data row after the header adds
  /// exactly one entry, with the same percent handling as treasures.
  /// </summary>
  private void ParseDigging(string data) {
    parsedDigging = new List<DiggingData>();
    List<List<string>> csvLines = CSVParser.Parse(data);

    for (int i = 1; i < csvLines.Count; i++) {
      int id = 0;
      RewardDataManager.RewardData reward = null;
      float dropChance = 0f;

      List<string> rowValues = csvLines[i];
      for(int j = 0; j < rowValues.Count; j++) {
        if(rowValues[j].Length == 0) {
          continue;
        }

        switch(j) {
        case 0:
          id = int.Parse(rowValues[j]);
          break;
        case 1:
          reward = BanditsSingleton<RewardDataManager>.Instance.FindReward(rowValues[j]);
          break;
        case 2:
          string percentageString = rowValues[j].Replace("%", String.Empty);
          dropChance = float.Parse(percentageString, CultureInfo.InvariantCulture);
          break;
        }
      }

      parsedDigging.Add(new DiggingData(id, reward, dropChance));
    }
  }

  /// <summary>
  /// Both FindZone overloads return the first zone that matches, in CSV order, or null when none
  /// does.
  /// </summary>
  public ZoneData FindZone(int zoneID) {
    return parsedZones.Find(x => x.ID == zoneID);
  }

  public ZoneData FindZone(string zoneName) {
    return parsedZones.Find(x => x.Zone == zoneName);
  }

  /// <summary>
  /// Scans zones in parse order and returns the first one holding a region with that table ID, or
  /// null.
  /// </summary>
  public ZoneData FindZoneWithRegion(int regionID) {
    foreach (ZoneData zone in parsedZones) {
      if (zone.FindRegionWithID(regionID) != null) {
        return zone;
      }
    }
    return null;
  }

  /// <summary>
  /// Looks across all zones by region table ID. FindRegion on ZoneData, by contrast, matches a
  /// region number inside a single zone.
  /// </summary>
  public RegionData FindRegion(int regionID) {
    foreach (ZoneData zone in parsedZones) {
      RegionData region = zone.FindRegionWithID(regionID);
      if (region != null) {
        return region;
      }
    }
    return null;
  }

  /// <summary>
  /// Compares against the region's Name column, not the localized name, so the lookup does not
  /// change with the current language.
  /// </summary>
  public RegionData FindRegion(string regionName) {
    foreach (ZoneData zone in parsedZones) {
      RegionData region = zone.ZoneRegions.Find(x => x.Name == regionName);
      if (region != null) {
        return region;
      }
    }
    return null;
  }
}
