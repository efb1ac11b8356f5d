/*
 * Keeps a static registry of the scene's buildings and finds one by type or by a running upgrade
 * time. Because the list is static, AddBuilding works without an instance, and destroying the
 * singleton empties the list.
 */
using System.Collections.Generic;

public class BuildingManager : BanditsSceneSingleton<BuildingManager>
{
    static List<Building> currentBuildings = new List<Building>();
    public List<Building> CurrentBuildings
    {
        get { return currentBuildings; }
    }
    
    public static void AddBuilding(Building buildingToAdd)
    {
        currentBuildings.Add(buildingToAdd);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        currentBuildings.Clear();
    }

    public Building FindBuilding(string buildingType)
    {
        // Returns the first building whose type equals the argument, or null.
        return currentBuildings.Find(x => x.BuildingType.Equals(buildingType));
    }

    public Building FindRepairingOrUpgradingBuilding()
    {
        // Returns the first building with an upgrade time above 0, or null when none has one.
        for (int i = 0; i < currentBuildings.Count; i++)
        {
            if (currentBuildings[i].Profile.BuildingUpgradeTime > 0)
                return currentBuildings[i];
        }
        return null;
    }
}
