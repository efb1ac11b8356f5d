using UnityEngine;
using System;

[Serializable]
public class ItemProfile
{
    [SerializeField]
    protected int ID;
    [SerializeField]
    protected int Amount;

    public ItemProfile() {}

    public ItemProfile(int id, int amount)
    {
        ID = id;
        Amount = amount;
    }

    public int ItemID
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
}
