using UnityEngine;
using System;

[Serializable]
public class ContextualTutorialProfile
{
    [SerializeField]
    protected string Name;
    [SerializeField]
    protected bool TutorialActive;
    [SerializeField]
    protected bool TutorialCompleted;

    public ContextualTutorialProfile() {}

    public ContextualTutorialProfile(string name)
    {
        Name = name;
    }

    public string TutorialName
    {
        get { return Name; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    Name = value;
                },
            true);
        }
    }

    public bool Active
    {
        get { return TutorialActive; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    TutorialActive = value;
                },
            true);
        }
    }

    public bool Completed
    {
        get { return TutorialCompleted; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    TutorialCompleted = value;
                },
            true);
        }
    }
}
