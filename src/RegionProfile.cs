/*
 * Per-region state held by MasteryProfile: an id, a completed flag and an incomplete-team warning
 * flag. Every setter wraps its assignment in PlayerManager's PerformHashCheck. All three values
 * start at their defaults: id 0 and both flags false.
 */
using System;
using UnityEngine;

[Serializable]
public class RegionProfile
{
	[SerializeField]
	protected int ID;

	[SerializeField]
	protected bool Completed = false;

    [SerializeField]
    protected bool IncompleteTeamWarning = false;

	public RegionProfile() {}

	public int RegionID {
		get { return ID; }
		set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
				    ID = value;
                }, 
            true);
		}
	}

    public bool RegionCompleted {
        get { return Completed; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
				    Completed = value;
                }, 
            true);
        }
    }

    /// <summary>
    /// The getter only reports the stored flag; any logic that sets or clears it lives in the code
    /// that uses it.
    /// </summary>
    public bool RegionIncompleteTeamWarning {
        get { return IncompleteTeamWarning; }
        set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
				    IncompleteTeamWarning = value;
                }, 
            true);
        }
    }
}
