using UnityEngine;
using System;

[Serializable]
public class TutorialStepProfile
{
    [SerializeField]
    protected string Name;

    public TutorialStepProfile() {}

    public TutorialStepProfile(string name)
    {
        Name = name;
    }

    public string StepName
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
}
