using UnityEngine;
using System;

[Serializable]
public class OneTimeProductProfile
{
    [SerializeField]
    protected int ID;

    public OneTimeProductProfile() {}

    public OneTimeProductProfile(int id)
    {
        ID = id;
    }

    public int ProductID
    {
        get { return ID; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    ID = value;
                },
            true);
        }
    }
}
