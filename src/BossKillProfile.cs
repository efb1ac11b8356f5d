using UnityEngine;
using System;

[Serializable]
public class BossKillProfile
{
    [SerializeField]
    protected string DuelName;
    [SerializeField]
    protected ZoneDataManager.Mastery DuelMastery;

    public BossKillProfile() {}

    public BossKillProfile(string duelName, ZoneDataManager.Mastery duelMastery)
    {
        DuelName = duelName;
        DuelMastery = duelMastery;
    }

    public string Name
    {
        get { return DuelName; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    DuelName = value;
                },
            true);
        }
    }

    public ZoneDataManager.Mastery Mastery
    {
        get { return DuelMastery; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    DuelMastery = value;
                },
            true);
        }
    }
}
