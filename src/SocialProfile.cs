using UnityEngine;
using System;

[Serializable]
public class SocialProfile
{
    [SerializeField]
    protected string ID;
    [SerializeField]
    protected int CurrentProgress;
    [SerializeField]
    protected bool Reported;

    public SocialProfile() {}

    public SocialProfile(string id)
    {
        ID = id;
    }

    public string SocialID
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

    public int Progress
    {
        get { return CurrentProgress; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    CurrentProgress = value;
                },
            true);
        }
    }

    public bool Completed
    {
        get { return Reported; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Reported = value;
                },
            true);
        }
    }
}
