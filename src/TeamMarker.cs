using UnityEngine;

/// <summary> The team marker that sits on the campaign map circle the current region node. </summary>
public class TeamMarker : BanditsSceneSingleton<TeamMarker>
{
    #region Public Properties

    public int RegionProgressID                             { get; set; }

    #endregion

    #region Public Properties

    public CharacterAnimation Animation;

    #endregion

    #region Unity

    private void Start()
    {
        BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset += HandleProgressReset;
        BanditsSingleton<ResetEventPopup>.Instance.OnProgressReset += HandleProgressReset;
        Refresh();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (BanditsSingleton<ResetProgressPopup>.Initialized)
        {
            BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset -= HandleProgressReset;
        }
        if (BanditsSingleton<ResetEventPopup>.Initialized)
        {
            BanditsSingleton<ResetEventPopup>.Instance.OnProgressReset -= HandleProgressReset;
        }
    }

    #endregion

    #region Public Methods

    /// <summary> Refreshes the team marker to the current state (enabled and displays heroes, or disabled and no heroes). </summary>
    public void Refresh()
    {
        var isProgressValid = BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress();
        if (isProgressValid)
        {
            gameObject.SetActive(true);

            var teamLeader = BanditsSingleton<PlayerManager>.Instance.FindTeamLeaderProfile();
			if (teamLeader == null) {
				gameObject.SetActive(false);
			} else {
	            var currentHero = BanditsSingleton<CharacterDataManager>.Instance.FindHero(teamLeader.HeroClass, teamLeader.HeroTier);
	            Animation.SpawnHeroAnimation(currentHero.ClassData.Character.Character, currentHero.Tier, "head");
			}
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    #endregion

    #region Handlers

    /// <summary> When the player resets progress, the marker is hidden. </summary>
    private void HandleProgressReset(bool didReset)
    {
        if (didReset)
        {
            gameObject.SetActive(false);
        }
    }

    #endregion
}
