using UnityEngine;
using TMPro;
using Spine;
using Holoville.HOTween;

/// <summary>
/// Region Over Resource.
/// </summary>
public class RewardResource : RewardPage
{
    #region Variables
    /// <summary>
    /// The reward text.
    /// </summary>
    public TextMeshPro RewardText;
    
    /// <summary>
    /// The resource text.
    /// </summary>
    public TextMeshPro ResourceText;
    
    /// <summary>
    /// The resource description.
    /// </summary>
    public TextMeshPro ResourceDescription;
    
    /// <summary>
    /// The reward icon.
    /// </summary>
    public IconBox RewardIcon;
    
    /// <summary>
    /// The resource animation.
    /// </summary>
    public SkeletonAnimation ResourceAnimation;

    /// <summary>
    /// The resource collider.
    /// </summary>
    public GameObject ResourceCollider;

    /// <summary>
    /// The resource UI item.
    /// </summary>
    public tk2dUIItem ResourceUIItem;
    #endregion
    #region Functions
    /// <summary>
    /// Gets or sets fade in count.
    /// </summary>
    /// <value>Fade's in count.</value>
    public float FadeInCount
    {
        get;
        set;
    }
    
    /// <summary>
    /// Set data
    /// </summary>
    public void SetData(ZoneDataManager.Treasure treasureType, RewardDataManager.RewardData rewardData, bool hasNext)
    {
        RewardIcon.GetComponent<Collider>().enabled = false;
        GeneralUtils.ToggleCollider(ResourceUIItem.gameObject, false);
        GeneralUtils.ToggleCollider(ResourceCollider.gameObject, false);
        RewardIcon.SetData(rewardData, false, 0, BanditsUtils.IconType.Large);
        GeneralUtils.SetAlpha(RewardIcon.gameObject, 0.0f, true);
        ResourceText.text = rewardData.LocalizedName;
        ResourceDescription.text = rewardData.LocalizedDescription;
        GeneralUtils.SetAlpha(RewardText.gameObject, 0.0f, true);
        GeneralUtils.SetAlpha(ResourceText.gameObject, 0.0f, true);
        GeneralUtils.SetAlpha(ResourceDescription.gameObject, 0.0f, true);

        string chestSkin = (treasureType == ZoneDataManager.Treasure.Normal ? "common" : "rare");
        ResourceAnimation.skeleton.SetSkin(chestSkin);
        ResourceAnimation.skeleton.SetSlotsToSetupPose();
        ResourceAnimation.AnimationName = "chestIdle";
        GeneralUtils.SetAlpha(DoneButton, 0f, true);

        if (hasNext)
        {
            DoneText.text = I2.Loc.ScriptLocalization.Other.Next;
        }
        else
        {
            DoneText.text = I2.Loc.ScriptLocalization.Other.Done;
        }
        DoneButton.SetActive(false);
    }

    /// <summary>
    /// Start idle.
    /// </summary>
    public override void StartIdle()
    {
        base.StartIdle();
        ResourceUIItem.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Plays the data.
    /// </summary>
    public override void PlayData()
    {
        base.PlayData();
        ResourceUIItem.GetComponent<Collider>().enabled = false;
        RewardIcon.GetComponent<Collider>().enabled = false;

        ResourceAnimation.state.Complete += OnAnimationComplete;
        ResourceAnimation.AnimationName = "chestOpen";
        S13Audio.AudioManager.Instance.PlayAudio("ui_chest_open");

        FadeInCount = 0.0f;
        HOTween.To(this, 0.75f,
                   new TweenParms().AutoKill(true)
                   .Prop("FadeInCount", 1.0f)
                   .OnComplete(FadeInReward)); 
    }
    
    /// <summary>
    /// Fades the in reward.
    /// </summary>
    public void FadeInReward()
    {  
        GeneralUtils.TweenAlpha(RewardIcon.gameObject, 1.0f, 1.0f);
        GeneralUtils.TweenAlpha(RewardText.gameObject, 1.0f, 1.0f);
        GeneralUtils.TweenAlpha(ResourceText.gameObject, 1.0f, 1.0f);
        GeneralUtils.TweenAlpha(ResourceDescription.gameObject, 1.0f, 1.0f);
    }

    /// <summary>
    /// Raises the animation complete event.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="trackIndex">Track index.</param>
    /// <param name="loopCount">Loop count.</param>
    private void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        RewardIcon.GetComponent<Collider>().enabled = true;
        ResourceAnimation.state.Complete -= OnAnimationComplete;
        ResourceAnimation.AnimationName = "rewardIdle";
        GeneralUtils.ToggleCollider(ResourceCollider.gameObject, true);
        DoneButton.SetActive(true);
        GeneralUtils.TweenAlpha(DoneButton, 1.0f, 1.0f);
    }
    #endregion
}
