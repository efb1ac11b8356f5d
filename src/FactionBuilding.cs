/// <summary>
/// A building that trains the heroes of one faction.
/// </summary>
public abstract class FactionBuilding : Building
{
    #region Properties

    public abstract CharacterDataManager.Faction Faction { get; }

    #endregion

    #region Protected Methods

    protected override void HandleUpgradeComplete()
    {
        base.HandleUpgradeComplete();

        BanditsSingleton<PlayerManager>.Instance.UpdateCapacity();
    }

    #endregion
}
