/*
 * Runs the post-match PvP sequence as a click-driven state machine: win-streak animation, then
 * badge collection, then a treasure reward, ending by raising OnEffectComplete. A Start method
 * stores the streak and rewards, PreEffect shows the object, and each child effect's completion
 * callback reveals a button whose label says what happens next. Each HandleButtonClick moves
 * currentState one step on. A loss stores streak -1, so the sequence ends after the streak
 * animation.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PvPEffect : BanditsSceneSingleton<PvPEffect>
{
    // Delegates
    public delegate void PvPEffectDelegate();

    // Enumerators
    enum State
    {
        None,
        WinStreak,
        Badges,
        Reward
    }

    // Public Variables
    public WinningStreakEffect WinningStreakEffect;
    public BadgeCollectEffect BadgeCollectEffect;
    public GameObject Button;
    public TextMeshPro ButtonText;

    // Private Variables
    State currentState;
    int currentStreak;
    /// <summary>
    /// Holds its own copy of the rewards, so later changes to the caller's list do not alter what
    /// is granted.
    /// </summary>
    List<PvPDataManager.PvPRewardData> rewardData = new List<PvPDataManager.PvPRewardData>();

    // Events
    public event PvPEffectDelegate OnEffectComplete;

    protected override void Init()
    {
        base.Init();
        // Centres the effect on x and y but keeps its existing depth.
        transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z);
        gameObject.SetActive(false);
        Button.SetActive(false);
        WinningStreakEffect.gameObject.SetActive(false);
        BadgeCollectEffect.gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clean up the back button callback.
        if (BanditsSingleton<GameManager>.Initialized)
        {
            BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
        }
    }

    public void StartWinEffect(int currentStreak, List<PvPDataManager.PvPRewardData> rewardData)
    {
        this.currentStreak = currentStreak;
        // Cleared before copying so a repeated call does not add the previous run's rewards on
        // top.
        this.rewardData.Clear();
        for (int i = 0; i < rewardData.Count; ++i)
        {
            this.rewardData.Add(rewardData[i]);
        }
        PreEffect();

        WinningStreakEffect.OnEffectComplete += new WinningStreakEffect.WinningStreakEffectDelegate(HandleWinningStreakWinComplete);
        WinningStreakEffect.StartWinEffect(currentStreak);
    }

    public void StartWinEffect(int currentStreak, PvPDataManager.PvPRewardData rewardData)
    {
        this.currentStreak = currentStreak;
        this.rewardData.Clear();
        this.rewardData.Add(rewardData);
        PreEffect();

        WinningStreakEffect.OnEffectComplete += new WinningStreakEffect.WinningStreakEffectDelegate(HandleWinningStreakWinComplete);
        WinningStreakEffect.StartWinEffect(currentStreak);

        // Set a back button delegate.
        BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, null);
    }

    public void StartLoseEffect(int previousStreak)
    {
        // A negative streak marks a loss; HandleButtonClick checks it to skip the badge and reward
        // steps.
        currentStreak = -1;
        PreEffect();

        WinningStreakEffect.OnEffectComplete += new WinningStreakEffect.WinningStreakEffectDelegate(HandleWinningStreakLoseComplete);
        WinningStreakEffect.StartLoseEffect(previousStreak);

        // Set a back button delegate.
        BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, null);
    }

    public void PreEffect()
    {
        // Every run restarts at WinStreak, so button clicks always begin with the streak step.
        currentState = State.WinStreak;
        gameObject.SetActive(true);
        WinningStreakEffect.gameObject.SetActive(true);
    }

    // Callbacks
    void HandleWinningStreakWinComplete()
    {
        // Removing a newly built delegate works because delegates compare equal by target and
        // method; unsubscribing keeps this handler from firing on later runs of the child effect.
        WinningStreakEffect.OnEffectComplete -= new WinningStreakEffect.WinningStreakEffectDelegate(HandleWinningStreakWinComplete);
        ShowButton(I2.Loc.ScriptLocalization.Get("Other/Next"));
    }

    void HandleWinningStreakLoseComplete()
    {
        WinningStreakEffect.OnEffectComplete -= new WinningStreakEffect.WinningStreakEffectDelegate(HandleWinningStreakLoseComplete);
        ShowButton(I2.Loc.ScriptLocalization.Get("Other/Done"));
    }

    // Show Button
    void ShowButton(string buttonText)
    {
        ButtonText.text = buttonText;
        Button.SetActive(true);
        // Starts fully transparent, then tweens the button to alpha 1 so it fades in.
        GeneralUtils.SetAlpha(Button, 0.0f);
        GeneralUtils.TweenAlpha(Button, 1.0f, 0.5f);
    }

    // Button Pressed
    void HandleButtonClick()
    {
        Button.SetActive(false);
        // Each click advances one step: WinStreak goes to Badges on a win or ends on a loss;
        // Badges goes to Reward, or ends when there are no rewards; any other state ends.
        if (currentState == State.WinStreak)
        {
            WinningStreakEffect.gameObject.SetActive(false);

            if (currentStreak >= 0)
            {
                currentState = State.Badges;
                BadgeCollectEffect.gameObject.SetActive(true);
                BadgeCollectEffect.OnEffectComplete += new BadgeCollectEffect.BadgeCollectEffectDelegate(HandleBadgeCollectComplete);
                BadgeCollectEffect.StartEffect(currentStreak);
            }
            else
            {
                CompleteEffect();
            }
        }
        else if (currentState == State.Badges)
        {
            BadgeCollectEffect.gameObject.SetActive(false);

            if (rewardData.Count == 0)
            {
                CompleteEffect();
            }
            else
            {
                currentState = State.Reward;
                // Hides itself while the shared treasure effect plays; the sequence resumes only
                // through HandleRewardComplete.
                gameObject.SetActive(false);

                BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete += new TreasureReceiveEffect.TreasureReceiveEffectDelegate(HandleRewardComplete);
                // Unwraps each PvP entry into the plain reward data the treasure effect takes.
                List<RewardDataManager.RewardData> rewards = new List<RewardDataManager.RewardData>();
                for (int i = 0; i < rewardData.Count; ++i)
                {
                    rewards.Add(rewardData[i].RewardData);
                }
                BanditsSingleton<TreasureReceiveEffect>.Instance.BeginEffect(rewards, "PvP Menu", "Badge Reward", ZoneDataManager.Treasure.Normal);
                // Saves the player right after the rewards are passed to the treasure effect.
                BanditsSingleton<PlayerManager>.Instance.Save();
            }
        }
        else
        {
            CompleteEffect();
        }
    }

    void HandleBadgeCollectComplete()
    {
        // The label matches the next click: with no rewards that click completes the sequence,
        // otherwise it opens the reward step.
        if (rewardData == null || rewardData.Count == 0)
        {
            ShowButton(I2.Loc.ScriptLocalization.Get("Other/Done"));
        }
        else
        {
            ShowButton(I2.Loc.ScriptLocalization.Get("Other/Next"));
        }
    }

    void HandleRewardComplete()
    {
        BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete -= new TreasureReceiveEffect.TreasureReceiveEffectDelegate(HandleRewardComplete);
        CompleteEffect();
    }

    void CompleteEffect()
    {
        gameObject.SetActive(false);
        // With state None, a further click would fall to the final branch and complete again.
        currentState = State.None;
        // Listeners run before the back-button callback is removed.
        if (OnEffectComplete != null)
            OnEffectComplete();

        // Clean up the back button callback.
        BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
    }
}
