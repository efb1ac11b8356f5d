/*
 * Base for buildings that hold one resource, named by ResourceID. After each completed upgrade
 * that has upgrade data, it recomputes player capacity first and only then raises a change for
 * that resource ID, so listeners run after the capacity update.
 */
using UnityEngine;

public abstract class StorageBuilding : Building
{
    #region Properties

    /// <summary>
    /// Returns null unless a subclass overrides it.
    /// </summary>
    public override BuildingProfile Profile
    {
        get
        {
            // No profile
            return null;
        }
    }

    public abstract int ResourceID {get;}

    #endregion

    #region Protected Methods

    protected override void HandleUpgradeComplete ()
    {
        base.HandleUpgradeComplete ();

        SetParameters ();
    }

    protected virtual void SetParameters ()
    {
        if (UpgradeData == null)
        {
            // No upgrade data
            return;
        }

        // Update player capactiy
        BanditsSingleton<PlayerManager>.Instance.UpdateCapacity ();
        BanditsSingleton<PlayerManager>.Instance.InvokeResourceChange (ResourceID);
    }

    #endregion
}
