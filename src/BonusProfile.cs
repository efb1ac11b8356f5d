using UnityEngine;
using System;

[Serializable]
public class BonusProfile
{
    [SerializeField]
    protected int ID;
    [SerializeField]
    protected int EndTime;

    public BonusProfile() {}

    public BonusProfile(int id, int endTime)
    {
        ID = id;
        EndTime = endTime;
    }

    public int BonusID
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

    public int Time
    {
        get { return EndTime; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    EndTime = value;
                },
            true);
        }
    }
}
