using UnityEngine;
using System;

[Serializable]
public class FlagProfile
{
    [SerializeField]
    protected string Name;
    [SerializeField]
    protected bool FlagValue;

    public FlagProfile() {}

    public FlagProfile(string name, bool flagValue)
    {
        Name = name;
        FlagValue = flagValue;
    }

    public string FlagName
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

    public bool Value
    {
        get { return FlagValue; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    FlagValue = value;
                },
            true);
        }
    }
}
