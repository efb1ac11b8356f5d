using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// Manages a singleton for the town's buildings and their upgrades.
/// Buildings.csv: ID, Type, Available, LocKey, Params ("key=value;key=value"), AB test name, AB test group.
/// Upgrades.csv: ID, Building, Rank, RequiresLevel, Time, Resource, Cost, Params, LocKey, AB test name, AB test group.
/// </summary>
public class BuildingDataManager : BanditsSingleton<BuildingDataManager>
{
    #region Public Classes
    public class BuildingData
    {
        public int ID { get; set; }
        public string Type { get; set; }
        public bool Available { get; set; }
        public string LocalizationKey { get; set; }
        public Dictionary<string, string> Params { get; set; }
        public List<UpgradeData> Upgrades { get; set; }

        public string LocalizedName
        {
            get { return ScriptLocalization.Get("BuildingNames/" + LocalizationKey); }
        }

        public string LocalizedDescription
        {
            get { return ScriptLocalization.Get("BuildingDescriptions/" + LocalizationKey); }
        }

        public UpgradeData FindUpgrade(int rank)
        {
            return Upgrades.Find(x => x.Rank == rank);
        }
    }

    public class UpgradeData
    {
        public int ID { get; set; }
        public BuildingData Building { get; set; }
        public int Rank { get; set; }
        public int RequiresLevel { get; set; }
        public int Time { get; set; }
        public ResourceDataManager.ResourceData Resource { get; set; }
        public int Cost { get; set; }
        public Dictionary<string, string> Params { get; set; }
        public string LocalizationKey { get; set; }

        public string LocalizedDescription
        {
            get { return ScriptLocalization.Get("UpgradeDescriptions/" + LocalizationKey); }
        }
    }
    #endregion

    #region Public Members
    public TextAsset BuildingCSV;
    public TextAsset UpgradeCSV;
    #endregion

    #region Private Members
    private List<BuildingData> gameBuildings = new List<BuildingData>();
    #endregion

    #region Public Properties
    public List<BuildingData> GameBuildings
    {
        get { return gameBuildings; }
    }
    #endregion

    #region Public Methods
    public void ParseLocal()
    {
        if (Application.isEditor)
        {
            ParseServer(BuildingCSV.text, UpgradeCSV.text);
        }
    }

    public void ParseServer(string buildingData, string upgradeData)
    {
        gameBuildings = new List<BuildingData>();

        List<List<string>> rows = CSVParser.Parse(buildingData);
        for (int i = 1; i < rows.Count; i++)
        {
            List<string> row = rows[i];
            if (row.Count < 2 || !KongregateManager.Instance.CheckABTestGroup(Cell(row, 5), "Buildings", Cell(row, 6)))
            {
                continue;
            }

            BuildingData data = new BuildingData();
            data.ID = int.Parse(row[0]);
            data.Type = row[1];
            data.Available = Cell(row, 2) == "Yes";
            data.LocalizationKey = Cell(row, 3);
            data.Params = ParseParams(Cell(row, 4));
            data.Upgrades = new List<UpgradeData>();
            gameBuildings.Add(data);
        }

        rows = CSVParser.Parse(upgradeData);
        for (int i = 1; i < rows.Count; i++)
        {
            List<string> row = rows[i];
            if (row.Count < 3 || !KongregateManager.Instance.CheckABTestGroup(Cell(row, 9), "Upgrades", Cell(row, 10)))
            {
                continue;
            }

            BuildingData building = FindBuilding(row[1]);
            if (building == null)
            {
                DisableLogging.Logger.LogError("BuildingDataManager::ParseServer(string, string): Upgrade " + row[0] + " names unknown building " + row[1] + ".");
                continue;
            }

            UpgradeData upgrade = new UpgradeData();
            upgrade.ID = int.Parse(row[0]);
            upgrade.Building = building;
            upgrade.Rank = int.Parse(row[2]);
            upgrade.RequiresLevel = int.Parse(Cell(row, 3, "0"));
            upgrade.Time = int.Parse(Cell(row, 4, "0"));
            upgrade.Resource = string.IsNullOrEmpty(Cell(row, 5)) ? null : BanditsSingleton<ResourceDataManager>.Instance.FindResource(row[5]);
            upgrade.Cost = int.Parse(Cell(row, 6, "0"));
            upgrade.Params = ParseParams(Cell(row, 7));
            upgrade.LocalizationKey = Cell(row, 8);
            building.Upgrades.Add(upgrade);
        }

        foreach (BuildingData building in gameBuildings)
        {
            building.Upgrades.Sort((a, b) => a.Rank.CompareTo(b.Rank));
        }
    }

    public BuildingData FindBuilding(string type)
    {
        return gameBuildings.Find(x => x.Type == type);
    }

    public UpgradeData FindUpgrade(string type, int rank)
    {
        BuildingData building = FindBuilding(type);

        return (building != null) ? building.FindUpgrade(rank) : null;
    }

    public UpgradeData FindMaxUpgrade(string type)
    {
        BuildingData building = FindBuilding(type);

        if (building == null || building.Upgrades.Count == 0)
        {
            return null;
        }

        return building.Upgrades[building.Upgrades.Count - 1];
    }
    #endregion

    #region Private Methods
    private static string Cell(List<string> row, int index, string fallback = "")
    {
        return (index < row.Count && !string.IsNullOrEmpty(row[index])) ? row[index] : fallback;
    }

    private static Dictionary<string, string> ParseParams(string text)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        foreach (string pair in text.Split(';'))
        {
            int equals = pair.IndexOf('=');
            if (equals > 0)
            {
                parameters[pair.Substring(0, equals).Trim()] = pair.Substring(equals + 1).Trim();
            }
        }

        return parameters;
    }
    #endregion
}
