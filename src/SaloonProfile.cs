/*
 * Keeps a list of ulong hero ids, the same type as HeroProfile.UID. Add and Remove change it
 * inside PlayerManager's PerformHashCheck.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
using System.Collections.ObjectModel;

[Serializable]
public class SaloonProfile : BuildingProfile
{
    [SerializeField]
    protected List<ulong> Heroes = new List<ulong>();

    public SaloonProfile() {}

    public ReadOnlyCollection<ulong> SaloonHeroes {
        get { return Heroes.AsReadOnly(); }
    }

    /// <summary>
    /// Duplicates are not checked, so the same id can be listed twice.
    /// </summary>
    public void Add(ulong id) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                Heroes.Add(id);
            },
        true);
    }

    /// <summary>
    /// List.Remove drops only the first matching id and does nothing when the id is absent.
    /// </summary>
    public void Remove(ulong id) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                Heroes.Remove(id);
            },
        true);
    }
}
