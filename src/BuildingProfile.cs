using UnityEngine;
using System;

[Serializable]
public class BuildingProfile
{
    [SerializeField]
    protected int Rank;
    [SerializeField]
    protected int UpgradeTime;
    [SerializeField]
    protected bool ShowBow;
    [SerializeField]
    protected int Notification;

    public BuildingProfile() {}

    public int BuildingRank
    {
        get { return Rank; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Rank = value;
                },
            true);
        }
    }

    public int BuildingUpgradeTime
    {
        get { return UpgradeTime; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    UpgradeTime = value;
                },
            true);
        }
    }

    public bool BuildingShowBow
    {
        get { return ShowBow; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    ShowBow = value;
                },
            true);
        }
    }

    public int NotificationID
    {
        get { return Notification; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Notification = value;
                },
            true);
        }
    }
}
