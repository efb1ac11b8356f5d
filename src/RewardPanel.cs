/*
 * Slides the season reward table in and out horizontally with HOTween. ShowPanel first fills each
 * RewardCell by index from the current season's rewards. It then tweens the panel to the x of the
 * RewardPanelShow marker and raises OnShow. HidePanel tweens back to a local x of -80 and raises
 * OnHide.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

public class RewardPanel : BanditsBehaviour
{
    // Delegates
    public delegate void RewardPanelDelegate();

    // Constants
    const float HidePosition = -80.0f;

    // Public Variables
    public GameObject RewardPanelShow;
    public List<RewardCell> RewardCells;

    // Events
    public event RewardPanelDelegate OnShow;
    public event RewardPanelDelegate OnHide;

    void Awake()
    {
        // Starts at the hidden x, so the first ShowPanel slides the panel in.
        transform.SetLocalX(HidePosition);
    }

    public void ShowPanel()
    {
        PvPDataManager.SeasonData seasonData = BanditsSingleton<PvPDataManager>.Instance.CurrentSeason;

        // Cell i gets reward i, and cells beyond the reward count are cleared with null. With 10
        // cells and 8 rewards, cells 8 and 9 are emptied; with 12 rewards, the last two rewards
        // are not shown and the error below is logged.
        for (int i = 0; i < RewardCells.Count; i++)
        {
            if (i < seasonData.Rewards.Count)
            {
                PvPDataManager.PvPRewardData rewardData = seasonData.Rewards[i];
                RewardCells[i].SetData(rewardData);
            }
            else
            {
                RewardCells[i].SetData(null);
            }
        }
        if (seasonData.Rewards.Count > RewardCells.Count)
        {
            DisableLogging.Logger.LogError("RewardPanel::ShowPanel(void): The current season reward list overflows the reward table.");
        }

        // Kills any running show or hide tween first, so the two never move the transform at the
        // same time.
        HOTween.Kill(transform);
        // Showing targets world position while hiding targets local position; only x changes in
        // either case.
        HOTween.To(transform, 0.35f, new TweenParms().AutoKill(true)
                                                     .Prop("position", new Vector3(RewardPanelShow.transform.position.x,
                                                                                   transform.position.y,
                                                                                   transform.position.z))
                                                     .OnComplete(OnPanelOpen));
    }

    void OnPanelOpen()
    {
        if (OnShow != null)
            OnShow();
    }

    public void HidePanel()
    {
        HOTween.Kill(transform);
        HOTween.To(transform, 0.35f, new TweenParms().AutoKill(true)
                                                     .Prop("localPosition", new Vector3(HidePosition,
                                                                                        transform.localPosition.y,
                                                                                        transform.localPosition.z))
                                                     .OnComplete(OnPanelHide));
    }

    void OnPanelHide()
    {
        if (OnHide != null)
        {
            OnHide();
        }
    }
}
