using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages a singleton for the general game values (General.csv: ID, Key, Value, AB test name, AB test group).
/// </summary>
public class GeneralDataManager : BanditsSingleton<GeneralDataManager>
{
    public TextAsset GeneralCSV;

    private Dictionary<string, string> values = new Dictionary<string, string>();

    public void ParseLocal()
    {
        if (Application.isEditor)
        {
            ParseServer(GeneralCSV.text);
        }
    }

    public void ParseServer(string data)
    {
        values = ParseNamedValues(data, "General");
    }

    /// <summary>
    /// Reads a table of ID, name, value, AB test name and AB test group into name → value, keeping the rows of the
    /// player's AB test groups.
    /// </summary>
    public static Dictionary<string, string> ParseNamedValues(string data, string table)
    {
        Dictionary<string, string> namedValues = new Dictionary<string, string>();

        List<List<string>> rows = CSVParser.Parse(data);
        for (int i = 1; i < rows.Count; i++)
        {
            List<string> row = rows[i];
            if (row.Count < 3)
            {
                continue;
            }

            string abTestName = row.Count > 3 ? row[3] : string.Empty;
            string abTestGroup = row.Count > 4 ? row[4] : string.Empty;
            if (KongregateManager.Instance.CheckABTestGroup(abTestName, table, abTestGroup))
            {
                namedValues[row[1]] = row[2];
            }
        }

        return namedValues;
    }

    /// <summary>
    /// Finds the value of the given key; throws if the game data lacks it.
    /// </summary>
    public string FindValue(string key)
    {
        string value;
        if (!values.TryGetValue(key, out value))
        {
            throw new KeyNotFoundException("GeneralDataManager::FindValue(string): No value for key " + key + ".");
        }

        return value;
    }
}
