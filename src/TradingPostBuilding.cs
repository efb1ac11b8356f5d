/*
 * Building with no saved profile: on first access it creates one at rank 1 and reuses it after
 * that. Activating it opens the trading post menu after the base activation, and CanClick always
 * returns true.
 */
using UnityEngine;

public class TradingPostBuilding : Building
{
    #region Properties

    private BuildingProfile profile;

    public override BuildingProfile Profile
    {
        get
        {
            // No profile
            return profile ?? (profile = new BuildingProfile() { BuildingRank = 1 });
        }
    }

    #endregion

    #region Public Methods

    public override void HandleBuildingActivate ()
    {
        base.HandleBuildingActivate ();

        BanditsSingleton<TownUIManager>.Instance.OpenTradingPostMenu ();
    }

    public override bool CanClick ()
    {
        return true;
    }

    #endregion
}
