using UnityEngine;

public class TradingPostBuilding : Building
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            // No profile
            return null;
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
