/*
 * Shows a building's floating progress bar with a countdown label, plus a callout icon.
 * SetNormalProgress and SetCraftingProgress both go through SetProgress. SetProgress hides both
 * bars, shows one of them, and starts two linear HOTween tweens. One tween widens the bar's fill
 * clip. The other counts ProgressRemaining down to zero, refreshes the label on each update and
 * raises OnProgressComplete when it ends. EndProgress stops both tweens and does not raise the
 * event.
 */
using UnityEngine;
using Holoville.HOTween;
using TMPro;
using I2.Loc;

public class BuildingInterface : BanditsBehaviour
{
    enum ProgressType
    {
        Normal,
        Crafting
    }

    /// <summary>
    /// Applied as the local z in Awake.
    /// </summary>
    public const float InterfaceZ = -500;

    public delegate void BuildingInterfaceDelegate();
    public event BuildingInterfaceDelegate OnProgressComplete;

    public GameObject NormalProgress;
    public tk2dClippedSprite NormalProgressFill;
    public tk2dSprite NormalProgressIcon;
    public TextMeshPro NormalProgressLabel;

    public GameObject CraftingProgress;
    public tk2dClippedSprite CraftingProgressFill;
    public tk2dSprite CraftingProgressIcon;
    public TextMeshPro CraftingProgressLabel;

    public GameObject Top;
    public GameObject Callout;
    public tk2dSprite CalloutIcon;

    /// <summary>
    /// Seconds left. SetProgress writes it, then HOTween tweens it to zero by its string name, so
    /// it must stay a public settable property named ProgressRemaining.
    /// </summary>
    public int ProgressRemaining { get; set; }


    void Awake()
    {
        // Both bars and the callout start hidden and appear only through SetProgress or
        // ShowCallout.
        transform.SetLocalZ(InterfaceZ);
        NormalProgress.SetActive(false);
        CraftingProgress.SetActive(false);
        HideCallout();
    }

    public void SetNormalProgress(int elapsedTime, int totalTime, string progressIcon = null)
    {
        SetProgress(ProgressType.Normal, elapsedTime, totalTime);
        if (!string.IsNullOrEmpty(progressIcon))
            NormalProgressIcon.SetSprite(progressIcon);
    }

    public void SetCraftingProgress(int elapsedTime, int totalTime, RewardDataManager.RewardData rewardData)
    {
        SetProgress(ProgressType.Crafting, elapsedTime, totalTime);
        rewardData.SetIcon(CraftingProgressIcon.gameObject, BanditsUtils.IconType.Medium);
    }

    void SetProgress(ProgressType progressType, int elapsedTime, int totalTime)
    {
        // Kills any running countdown on this object first, so a second call does not leave two
        // tweens writing ProgressRemaining and two OnComplete calls.
        HOTween.Kill(this);
        NormalProgress.SetActive(false);
        CraftingProgress.SetActive(false);
        int remainingTime = totalTime - elapsedTime;
        ProgressRemaining = remainingTime;
        // When elapsed time already reaches the total, both bars stay hidden and no tween starts.
        // OnProgressComplete is not raised, and ProgressRemaining can be zero or negative.
        if (ProgressRemaining > 0)
        {
            switch (progressType)
            {
                case ProgressType.Normal:
                    HOTween.Kill(NormalProgressFill);
                    NormalProgress.SetActive(true);
                    // Sets the label before the first tween update, so it shows the starting value
                    // at once.
                    HandleNormalProgressUpdate();
                    // The fill starts at the elapsed fraction and grows to full over the remaining
                    // seconds. For example, elapsed 30 of total 120 gives clip x 0.25, tweened to
                    // 1 over 90 seconds. The float cast keeps the fraction from truncating to 0.
                    NormalProgressFill.clipTopRight = new Vector2((float)elapsedTime / totalTime, 1);
                    HOTween.To(NormalProgressFill, remainingTime, new TweenParms().AutoKill(true).Prop("clipTopRight", new Vector2(1, 1)).Ease(EaseType.Linear));
                    HOTween.To(this, remainingTime, new TweenParms().AutoKill(true).Prop("ProgressRemaining", 0).Ease(EaseType.Linear).OnComplete(HandleProgressComplete).OnUpdate(HandleNormalProgressUpdate));
                    break;
                case ProgressType.Crafting:
                    HOTween.Kill(CraftingProgressFill);
                    CraftingProgress.SetActive(true);
                    HandleCraftingProgressUpdate();
                    CraftingProgressFill.clipTopRight = new Vector2((float)elapsedTime / totalTime, 1);
                    HOTween.To(CraftingProgressFill, remainingTime, new TweenParms().AutoKill(true).Prop("clipTopRight", new Vector2(1, 1)).Ease(EaseType.Linear));
                    HOTween.To(this, remainingTime, new TweenParms().AutoKill(true).Prop("ProgressRemaining", 0).Ease(EaseType.Linear).OnComplete(HandleProgressComplete).OnUpdate(HandleCraftingProgressUpdate));
                    break;
            }
        }
    }

    /// <summary>
    /// Stops all tweens and hides both bars without raising OnProgressComplete, so completion
    /// handling is left to the caller.
    /// </summary>
    public void EndProgress()
    {
        HOTween.Kill(this);
        HOTween.Kill(NormalProgressFill);
        HOTween.Kill(CraftingProgressFill);
        NormalProgress.SetActive(false);
        CraftingProgress.SetActive(false);
        ProgressRemaining = 0;
    }

    void HandleNormalProgressUpdate()
    {
        // Above 86400 the label uses ConvertToBanditsTime, otherwise clock format. A value of
        // 90000 takes the first branch and 3600 takes the second.
        if (ProgressRemaining > 86400)
            NormalProgressLabel.text = BanditsUtils.ConvertToBanditsTime(ProgressRemaining, true, false);
        else
            NormalProgressLabel.text = GeneralUtils.ConvertToClockTime(ProgressRemaining);
    }

    void HandleCraftingProgressUpdate()
    {
        if (ProgressRemaining > 86400)
            CraftingProgressLabel.text = BanditsUtils.ConvertToBanditsTime(ProgressRemaining, true, false);
        else
            CraftingProgressLabel.text = GeneralUtils.ConvertToClockTime(ProgressRemaining);
    }

    /// <summary>
    /// Runs when the countdown tween completes, and hides the bars before notifying subscribers.
    /// </summary>
    void HandleProgressComplete()
    {
        NormalProgress.SetActive(false);
        CraftingProgress.SetActive(false);
        if (OnProgressComplete != null)
            OnProgressComplete.Invoke();
    }

    public void ShowCallout(string calloutIcon = null)
    {
        // A null or empty name keeps the icon that was last set.
        if (!string.IsNullOrEmpty(calloutIcon))
            CalloutIcon.SetSprite(calloutIcon);
        Callout.SetActive(true);
    }

    public void HideCallout()
    {
        Callout.SetActive(false);
    }
}
