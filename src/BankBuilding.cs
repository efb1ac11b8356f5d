/// <summary>
/// Storage building whose profile is the player's town bank entry and whose stored resource is
/// copper.
/// </summary>
public class BankBuilding : StorageBuilding
{
    public override BuildingProfile Profile
    {
        get
        {
            return PlayerManager.Instance.ProfileData.TownProfile.Bank;
        }
    }

    public override int ResourceID
    {
        get
        {
            return ResourceDataManager.Instance.CopperID;
        }
    }
}
