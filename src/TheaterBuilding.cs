/*
 * Theater building that shows itself only when region 1 of Zone1 is complete at Bronze mastery,
 * the TheaterBonusPerDay setting is not 0, and the Android API level is at least 11. It shows a
 * callout while theater bonuses remain and the HUD is visible. When none remain, it schedules
 * itself to run again at the theater reset time, and it also reruns on PlayerManager's bonus
 * change event.
 */
using UnityEngine;

public class TheaterBuilding : Building
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Theater;
        }
    }

    #endregion

    #region Unity Methods

    protected override void Start ()
    {
        ZoneDataManager.ZoneData zone2 = BanditsSingleton<ZoneDataManager>.Instance.FindZone ("Zone1");
        if (BanditsSingleton<PlayerManager>.Instance.IsRegionComplete (zone2.FindRegion (1), ZoneDataManager.Mastery.Bronze) == false)
        {
            gameObject.SetActive (false);
        }
        else if (int.Parse (BanditsSingleton<GeneralDataManager>.Instance.FindValue ("TheaterBonusPerDay")) == 0)
        {
            gameObject.SetActive (false);
        }
        else
        {
            gameObject.SetActive (true);
        }

        // Checked after the branch above, so an API level below 11 hides the building even when
        // the other checks would show it.
        int apiLevel = GeneralUtils.AndroidAPILevel;
        if (apiLevel < 11)
        {
            gameObject.SetActive (false);
        }

        if (BanditsSingleton<PlayerManager>.Initialized == true)
        {
            BanditsSingleton<PlayerManager>.Instance.OnTheaterBonusChange += HandleTheaterBonusChange;
        }
        // Runs once right away whether or not the event was hooked, so the callout and the reset
        // timer are set at start.
        HandleTheaterBonusChange ();
    }

    protected override void OnDestroy ()
    {
        if (BanditsSingleton<PlayerManager>.Initialized == true)
        {
            BanditsSingleton<PlayerManager>.Instance.OnTheaterBonusChange -= HandleTheaterBonusChange;
        }
    }

    #endregion

    #region Public Methods

    public override bool RefreshCallout ()
    {
        // Do we have bonuses to give out
        if (BanditsSingleton<PlayerManager>.Instance.TheaterBonusesRemaining > 0 && IsHUDVisible == true)
        {
            // Callout
            BuildingInterface.ShowCallout ("iconViewCallout");
        }
        else
        {
            BuildingInterface.HideCallout ();
        }

        return true;
    }

    #endregion

    #region Private Methods

    private void HandleTheaterBonusChange ()
    {
        // Refresh
        RefreshCallout ();

        // Already have max bonuses
        if (BanditsSingleton<PlayerManager>.Instance.TheaterBonusesRemaining > 0)
        {
            return;
        }

        // Invoke for end of day
        float invokeTime = BanditsSingleton<PlayerManager>.Instance.TheaterResetTime - BanditsSingleton<GameManager>.Instance.CurrentTime;
        // The difference is passed to Invoke as seconds; for example, a reset time of 1000 and a
        // current time of 940 rerun this handler in 60 seconds.
        Invoke ("HandleTheaterBonusChange", invokeTime);
    }

    private void HandleClick ()
    {
        BanditsSingleton<TheaterPopup>.Instance.OpenPopup ();
    }

    #endregion
}
