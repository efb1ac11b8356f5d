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

        foreach (List<string> row in TableRows(data, table, 3, 3))
        {
            namedValues[row[1]] = row[2];
        }

        return namedValues;
    }

    /// <summary>
    /// The rows of a table after its header that have at least minColumns cells and are in the player's AB test
    /// groups; the AB test name and group stand in the two columns from abColumn.
    /// </summary>
    public static IEnumerable<List<string>> TableRows(string csvText, string table, int minColumns, int abColumn)
    {
        List<List<string>> rows = CSVParser.Parse(csvText);
        for (int i = 1; i < rows.Count; i++)
        {
            List<string> row = rows[i];
            if (row.Count < minColumns)
            {
                continue;
            }

            string abTestName = row.Count > abColumn ? row[abColumn] : string.Empty;
            string abTestGroup = row.Count > abColumn + 1 ? row[abColumn + 1] : string.Empty;
            if (KongregateManager.Instance.CheckABTestGroup(abTestName, table, abTestGroup))
            {
                yield return row;
            }
        }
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
