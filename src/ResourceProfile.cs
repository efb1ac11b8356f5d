using UnityEngine;
using System;

[Serializable]
public class ResourceProfile
{
    [SerializeField]
    protected int ID;
    [SerializeField]
    protected int Amount;
    [SerializeField]
    protected int RegenTime;

    public ResourceProfile() {}

    public ResourceProfile(int id, int amount)
    {
        ID = id;
        Amount = amount;
    }

    public int ResourceID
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

    public int Quantity
    {
        get { return Amount; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Amount = value;
                },
            true);
        }
    }

    public int Time
    {
        get { return RegenTime; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    RegenTime = value;
                },
            true);
        }
    }
}
