using UnityEngine;

/// <summary>
/// Reward page.
/// </summary>
public class RewardPage : BanditsBehaviour
{
    #region Variables
    /// <summary>
    /// The done button.
    /// </summary>
    public GameObject DoneButton;

    /// <summary>
    /// The done text.
    /// </summary>
    public TMPro.TextMeshPro DoneText;
    #endregion
    #region Functions
    /// <summary>
    /// Start idle.
    /// </summary>
    public virtual void StartIdle()
    {
    }

    /// <summary>
    /// Plays the data.
    /// </summary>
    public virtual void PlayData()
    {
    }
    #endregion
}
