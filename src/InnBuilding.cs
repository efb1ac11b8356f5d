/*
 * Building backed by the town profile's Inn entry. After each completed upgrade it asks
 * PlayerManager to recompute player capacity, but skips that when no upgrade data is loaded.
 */
using UnityEngine;

public class InnBuilding : Building
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Inn;
        }
    }

    #endregion

    #region Protected Methods

    protected override void HandleUpgradeComplete ()
    {
        base.HandleUpgradeComplete ();

        SetParameters ();
    }

    /// <summary>
    /// Virtual so a subclass can replace or extend what runs once the base upgrade handling has
    /// finished.
    /// </summary>
    protected virtual void SetParameters ()
    {
        if (UpgradeData == null)
        {
            // No upgrade data
            return;
        }

        // Update player capactiy
        BanditsSingleton<PlayerManager>.Instance.UpdateCapacity ();
    }

    #endregion
}
