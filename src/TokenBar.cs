/// <summary>
/// On Start, sets up the inherited resource bar for the token resource.
/// </summary>
public class TokenBar : ResourceBar
{
    private void Start()
    {
        Setup(BanditsSingleton<ResourceDataManager>.Instance.TokenID);
    }
}
