using UnityEngine;

/// <summary>
/// A broken road tile in the town: the road behind it opens when the player repairs it (RepairRoadPopup).
/// A tap on it opens the popup, once the town has reached its level.
/// </summary>
[RequireComponent(typeof(MapObject))]
public class Obstacle : BanditsBehaviour
{
    public int ObstacleID;
    public SkeletonAnimation Animation;

    public ObstacleDataManager.ObstacleData ObstacleData
    {
        get { return BanditsSingleton<ObstacleDataManager>.Instance.FindObstacle(ObstacleID); }
    }

    private void Start()
    {
        if (ObstacleData != null && BanditsSingleton<PlayerManager>.Instance.IsObstacleUnlock(ObstacleData))
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does what a tap on the obstacle does.
    /// </summary>
    public void HandleClick()
    {
        if (ObstacleData == null || BanditsSingleton<PlayerManager>.Instance.IsObstacleUnlock(ObstacleData))
        {
            return;
        }

        BanditsSingleton<RepairRoadPopup>.Instance.SetData(this);
        BanditsSingleton<RepairRoadPopup>.Instance.OpenWoodPopup();
    }

    public void PlayUnlockEffect()
    {
        if (Animation != null)
        {
            Animation.state.Complete += HandleUnlockComplete;
            Animation.loop = false;
            Animation.AnimationName = "unlock";
        }
        else
        {
            gameObject.SetActive(false);
        }

        GetComponent<MapObject>().UnoccupyGrid();
    }

    private void HandleUnlockComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Animation.state.Complete -= HandleUnlockComplete;
        gameObject.SetActive(false);
    }
}
