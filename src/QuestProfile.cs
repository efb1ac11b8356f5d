using UnityEngine;
using System;

[Serializable]
public class QuestProfile
{
    [SerializeField]
    protected int ID;
    [SerializeField]
    protected int CurrentProgress;
    [SerializeField]
    protected bool QuestActive;
    [SerializeField]
    protected bool QuestTracked;
    [SerializeField]
    protected bool QuestClaimed;
    [SerializeField]
    protected bool QuestNew;

    public QuestProfile() {}

    public QuestProfile(int id)
    {
        ID = id;
    }

    public int QuestID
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

    public bool Active
    {
        get { return QuestActive; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    QuestActive = value;
                },
            true);
        }
    }

    public bool Tracked
    {
        get { return QuestTracked; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    QuestTracked = value;
                },
            true);
        }
    }

    public bool Claimed
    {
        get { return QuestClaimed; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    QuestClaimed = value;
                },
            true);
        }
    }

    public bool IsNew
    {
        get { return QuestNew; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    QuestNew = value;
                },
            true);
        }
    }
}
