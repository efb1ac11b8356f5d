using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages a singleton for the game's equations (Equations.csv: ID, Name, Equation, AB test name, AB test group).
/// </summary>
public class EquationDataManager : BanditsSingleton<EquationDataManager>
{
    public TextAsset EquationCSV;

    private Dictionary<string, string> equations = new Dictionary<string, string>();

    public void ParseLocal()
    {
        if (Application.isEditor)
        {
            ParseServer(EquationCSV.text);
        }
    }

    public void ParseServer(string data)
    {
        equations = GeneralDataManager.ParseNamedValues(data, "Equations");
    }

    /// <summary>
    /// Gives a new parser for the named equation; throws if the game data lacks it.
    /// </summary>
    public EquationParser FindParser(string name)
    {
        string equation;
        if (!equations.TryGetValue(name, out equation))
        {
            throw new KeyNotFoundException("EquationDataManager::FindParser(string): No equation named " + name + ".");
        }

        return new EquationParser(equation);
    }
}
