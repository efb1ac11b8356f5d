using UnityEngine;
using System;

[Serializable]
public class EventGachaProfile
{
    [SerializeField]
    protected int ID;
    [SerializeField]
    protected int Amount;

    public EventGachaProfile() {}

    public EventGachaProfile(int id)
    {
        ID = id;
    }

    public int GachaID
    {
        get { return ID; }
    }

    public int AmountCollected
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
