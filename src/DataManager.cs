using System.Collections.Generic;

public abstract class DataManager<T> : BanditsSingleton<T> where T : DataManager<T>
{
    #region Protected Properties
    protected override bool MaintainBanditsSingleton
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region Public Methods
    public abstract void ParseLocal();

    public abstract bool ParseServer(List<string> serverData);

    public virtual void ParseEditor()
    {
        ParseLocal();
    }
    #endregion
}
