using UnityEngine;
using System;

[Serializable]
public class ObstacleProfile
{
    [SerializeField]
    protected int ID;
    [SerializeField]
    protected bool Unlocked;

    public ObstacleProfile() {}

    public ObstacleProfile(int id)
    {
        ID = id;
    }

    public int ObstacleID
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

    public bool IsUnlocked
    {
        get { return Unlocked; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Unlocked = value;
                },
            true);
        }
    }
}
