using UnityEngine;
using System;

[Serializable]
public class MountProfile
{
    [SerializeField]
    protected int ID;

    public MountProfile() {}

    public MountProfile(int id)
    {
        ID = id;
    }

    public int MountID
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
