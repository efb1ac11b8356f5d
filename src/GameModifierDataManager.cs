using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages a singleton for the game modifiers (GameModifiers.csv: ID, Name, Building, Parameter, Default, AB test
/// name, AB test group). A modifier's value is its default plus the parameter of its building's current upgrade.
/// </summary>
public class GameModifierDataManager : BanditsSingleton<GameModifierDataManager>
{
    public class ModifierData
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Building { get; set; }
        public string Parameter { get; set; }
        public float Default { get; set; }
        public float Value { get; set; }
    }

    public TextAsset ModifierCSV;

    private Dictionary<string, ModifierData> modifiers = new Dictionary<string, ModifierData>();

    public void ParseLocal()
    {
        if (Application.isEditor)
        {
            ParseServer(ModifierCSV.text);
        }
    }

    public void ParseServer(string data)
    {
        modifiers = new Dictionary<string, ModifierData>();

        foreach (List<string> row in GeneralDataManager.TableRows(data, "GameModifiers", 5, 5))
        {
            ModifierData modifier = new ModifierData();
            modifier.ID = int.Parse(row[0]);
            modifier.Name = row[1];
            modifier.Building = row[2];
            modifier.Parameter = row[3];
            modifier.Default = float.Parse(row[4], System.Globalization.CultureInfo.InvariantCulture);
            modifier.Value = modifier.Default;
            modifiers[modifier.Name] = modifier;
        }
    }

    /// <summary>
    /// Recomputes every modifier from the ranks of its building.
    /// </summary>
    public void Refresh(System.Func<string, int> buildingRank)
    {
        foreach (ModifierData modifier in modifiers.Values)
        {
            modifier.Value = modifier.Default;

            if (string.IsNullOrEmpty(modifier.Building))
            {
                continue;
            }

            BuildingDataManager.UpgradeData upgrade = BuildingDataManager.Instance.FindUpgrade(modifier.Building, buildingRank(modifier.Building));
            string parameter;
            if (upgrade != null && upgrade.Params.TryGetValue(modifier.Parameter, out parameter))
            {
                modifier.Value += float.Parse(parameter, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    public ModifierData FindModifier(string name)
    {
        ModifierData modifier;
        if (!modifiers.TryGetValue(name, out modifier))
        {
            modifier = new ModifierData() { Name = name };
        }

        return modifier;
    }

    public float ModifierValue(string name)
    {
        return FindModifier(name).Value;
    }
}
