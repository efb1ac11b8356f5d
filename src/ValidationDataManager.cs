using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages a singleton for all Validation item data.
/// Use to query information on Validation items.
/// </summary>

public class ValidationDataManager : DataManager<ValidationDataManager>
{
    public TextAsset Validation;

    [SerializeField]
    private Dictionary<string, List<string>> parsedValidations;

    public Dictionary<string, List<string>> ParsedValidations
    {
        get
        {
            return parsedValidations;
        }
    }

    /// <summary>
    /// Parse the local Validation CSV data.
    /// </summary>
    public override void ParseLocal()
    {
        ParseServer(new List<string>() { Validation.text });
    }

    /// <summary>
    /// Parse the server's Validation CSV data.
    /// </summary>
    public override bool ParseServer(List<string> serverData)
    {
        try
        {
            ParseValidation(serverData[0]);
            return true;
        }
        catch (System.Exception e)
        {
            DisableLogging.Logger.LogError(e.Message + e.StackTrace);
        }

        return false;
    }

    /// <summary>
    /// Parses the specified CSV data.
    /// </summary>
    /// <param name="data">CSV data.</param>
    private void ParseValidation(string data)
    {
        // Clear old results
        parsedValidations = new Dictionary<string, List<string>>();

        // Parse 
        var validationGrid = CSVParser.Parse(data);

        for (int i = 0; i < validationGrid[0].Count; ++i)
        {
            List<string> validationList = new List<string>();
            for (int j = 1; j < validationGrid.Count; j++)
            {
                if (i >= validationGrid[j].Count)
                    break;

                var validation = validationGrid[j][i];
                if (!string.IsNullOrEmpty(validation))
                {
                    validationList.Add(validation);
                }
            }

            parsedValidations.Add(validationGrid[0][i], validationList);
        }
    }

    /// <summary>
    /// Find the validation list given a string name.
    /// </summary>
    /// <returns>The validation list.</returns>
    /// <param name="validationName">Validation list's name.</param>
    public List<string> FindValidation(string validationName)
    {
        return parsedValidations[validationName];
    }
}
