using UnityEngine;
using System;

[Serializable]
public class InboxProfile
{
    [SerializeField]
    protected int ID;
    [SerializeField]
    protected string Type;
    [SerializeField]
    protected int Amount;
    [SerializeField]
    protected int Received;
    [SerializeField]
    protected bool Seen;

    public InboxProfile() {}

    public InboxProfile(int id, string type, int amount, int received)
    {
        ID = id;
        Type = type;
        Amount = amount;
        Received = received;
    }

    public int RewardID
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

    public string SubType
    {
        get { return Type; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Type = value;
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
        get { return Received; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Received = value;
                },
            true);
        }
    }

    public bool Viewed
    {
        get { return Seen; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Seen = value;
                },
            true);
        }
    }
}
