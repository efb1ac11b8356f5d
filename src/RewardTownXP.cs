using UnityEngine;
using Spine;
using Holoville.HOTween;

/// <summary>
/// Reward town XP.
/// </summary>
public class RewardTownXP : BanditsBehaviour
{
    #region Variables
    /// <summary>
    /// The experience fill speed.
    /// </summary>
    private const float XPFillSpeed = 0.5f;
    
    /// <summary>
    /// The experience bar.
    /// </summary>
    public ExperienceBar experienceBar;
    #endregion
    #region Event Handling
    /// <summary>
    /// On experience complete.
    /// </summary>
    public event RewardTownDelegate OnExpComplete;
    
    /// <summary>
    /// Gets called at the start.
    /// </summary>
    private void Start()
    {
        experienceBar.OnExperienceBarComplete += OnMyExpComplete;
        experienceBar.OnExperienceBarFill += OnMyExpFill;
    }
    
    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
        experienceBar.OnExperienceBarComplete -= OnMyExpComplete;
        experienceBar.OnExperienceBarFill -= OnMyExpFill;
    }
    #endregion
    #region Functions
    /// <summary>
    /// Set Data
    /// </summary>
    public void SetData(TownProfile profile, int expGain)
    {
        experienceBar.SetData(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile);
        BanditsSingleton<PlayerManager>.Instance.AddTownExperience(expGain);
    }

    /// <summary>
    /// Plays the data.
    /// </summary>
    public void PlayData()
    {
        experienceBar.PlayExperience(XPFillSpeed);
        BanditsSingleton<AudioHelper>.Instance.PlayAudioWithTracking("ui_xp_filling_up");
    }

    /// <summary>
    /// Raises the experience bar fill event.
    /// </summary>
    private void OnMyExpFill()
    {
    }
    
    /// <summary>
    /// Raises the experience bar complete event.
    /// </summary>
    private void OnMyExpComplete()
    {
        if (OnExpComplete != null)
        {
            OnExpComplete();
        }
        BanditsSingleton<AudioHelper>.Instance.StopAudioWithTracking("ui_xp_filling_up");
    }

    /// <summary>
    /// Jumps to the finish.
    /// </summary>
    public void JumpToFinish()
    {
        experienceBar.SetData(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile);
        OnMyExpComplete();
    }
    #endregion
    #region Delegate
    /// <summary>
    /// The Reward Town delegate.
    /// </summary>
    public delegate void RewardTownDelegate();
    #endregion
}
