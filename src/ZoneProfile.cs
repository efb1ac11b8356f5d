/*
 * Tracks one zone: a fixed id, a list of MasteryProfile entries, and two ZoneDataManager.Mastery
 * values, the current one and a cached one. AddMastery and both setters run inside PlayerManager's
 * PerformHashCheck.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

[System.Serializable]
public class ZoneProfile
{
	/// <summary>
	/// Set only by the id constructor; ZoneID has no setter, and the parameterless constructor
	/// leaves it at 0.
	/// </summary>
	[SerializeField]
	protected int ID;

	[SerializeField]
	protected List<MasteryProfile> Masteries = new List<MasteryProfile>();

	[SerializeField]
	protected ZoneDataManager.Mastery Mastery;

    /// <summary>
    /// Kept apart from Mastery with its own setter, so the two values can differ until the code
    /// that uses them copies one into the other.
    /// </summary>
    [SerializeField]
    protected ZoneDataManager.Mastery cachedMastery;

    public ZoneProfile() {}

    public ZoneProfile(int id) {
        ID = id;
    }

    public int ZoneID {
        get { return ID; }
    }

    public ReadOnlyCollection<MasteryProfile> ZoneMasteries {
        get { return Masteries.AsReadOnly(); }
    }

    /// <summary>
    /// Appends without checking, so the same profile can be added more than once.
    /// </summary>
    public void AddMastery(MasteryProfile profile) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                Masteries.Add(profile);
            }, 
        true);
    }

    public ZoneDataManager.Mastery ZoneMastery {
        get { return Mastery; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    Mastery = value;
                }, 
            true);
        }
    }

    public ZoneDataManager.Mastery CachedMastery {
        get { return cachedMastery; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    cachedMastery = value;
                }, 
            true);
        }
    }
}
