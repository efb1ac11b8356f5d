/// <summary>
/// Scene-level variant of BanditsSingleton whose MaintainBanditsSingleton override always returns
/// false for each subclass.
/// </summary>
public abstract class BanditsSceneSingleton<T> : BanditsSingleton<T> where T : BanditsSceneSingleton<T>
{
    protected BanditsSceneSingleton()
    {
    }

    #region implemented abstract members of BanditsSingleton

    protected override bool MaintainBanditsSingleton 
    {
        get 
        {
            return false;
        }
    }

    #endregion
}
