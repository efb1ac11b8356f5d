using System.IO;
using UnityEngine;

/// <summary>
/// Reads the game's data tables from the build's Resources folder, as the server hands them over.
/// </summary>
public static class GameData
{
    public static string Table(string name)
    {
        return File.ReadAllText(Path.Combine(Host.ResourcesFolder, "Data", name + ".csv"));
    }

    public static void ParseCharacters()
    {
        GeneralDataManager.Instance.ParseServer(Table("General"));
        EquationDataManager.Instance.ParseServer(Table("Equations"));
        CharacterDataManager.Instance.ParseServer(Table("Faction"), Table("Characters"), Table("Classes"), Table("Heroes"),
            Table("Castables"), Table("Abilities"), Table("Effects"));
    }
}
