using UnityEngine;
using System;

[Serializable]
public class EquipmentProfile
{
    [SerializeField]
    protected int ID;
    [SerializeField]
    protected ulong UniqueID;

    public EquipmentProfile() {}

    public EquipmentProfile(int id, ulong uniqueId)
    {
        ID = id;
        UniqueID = uniqueId;
    }

    public int EquID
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

    public ulong EquUID
    {
        get { return UniqueID; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()
                {
                    UniqueID = value;
                },
            true);
        }
    }
}
