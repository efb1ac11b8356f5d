using UnityEngine;
using System;

[Serializable]
public class NotificationIconProfile
{
    [SerializeField]
    protected string Name;

    public NotificationIconProfile() {}

    public NotificationIconProfile(string name)
    {
        Name = name;
    }

    public string IconName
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
