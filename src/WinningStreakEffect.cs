/*
 * Plays post-duel streak animations on a row of Spine skeletons. A win marks the earlier slots as
 * filled and plays a one-shot fill on the next slot, then waits for Spine's Complete event.
 * Filling the last slot chains a complete animation on every slot and then hides them all. A loss
 * plays break on the earned slots and reports completion at once, and both paths end by raising
 * OnEffectComplete.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class WinningStreakEffect : BanditsBehaviour
{
    // Delegates
    public delegate void WinningStreakEffectDelegate();

    // Public Variables
    public List<SkeletonAnimation> StreakAnimations;
    SkeletonAnimation fillAnimation;
    int currentStreak;

    // Events
    public event WinningStreakEffectDelegate OnEffectComplete;

    public void StartWinEffect(int currentStreak)
    {
        // Capped at the last index so the slot to fill always exists: with 5 slots, a streak of 7
        // fills slot 4.
        this.currentStreak = Mathf.Min(currentStreak, StreakAnimations.Count - 1);
        SetupEffect();
        int i = 0;
        for (; i < this.currentStreak; ++i)
        {
            StreakAnimations[i].AnimationName = "fillIdle";
        }
        // After the loop, i equals the capped streak, so this is the first slot not yet filled.
        fillAnimation = StreakAnimations[i];
        fillAnimation.state.Complete += new Spine.AnimationState.CompleteDelegate(HandleFillComplete);
        fillAnimation.loop = false;
        fillAnimation.AnimationName = "fill";

        S13Audio.AudioManager.Instance.PlayAudio("sfx_winstreak_token");
    }

    public void StartLoseEffect(int previousEffect)
    {
        SetupEffect();

        if (previousEffect > 0)
        {
            // Breaks the first previousEffect slots, bounded by the number of slots.
            for (int i = 0; i < previousEffect && i < StreakAnimations.Count; ++i)
            {
                StreakAnimations[i].loop = false;
                StreakAnimations[i].AnimationName = "break";
            }
        }

        S13Audio.AudioManager.Instance.PlayAudio("sfx_winstreak_token_lost");

        // Raised without waiting for the break animations to finish.
        CompleteEffect();
    }

    /// <summary>
    /// Reactivates every slot first, because HandleCompleteComplete deactivates them all, then
    /// resets each slot to a looping empty animation.
    /// </summary>
    void SetupEffect()
    {
        for (int i = 0; i < StreakAnimations.Count; ++i)
        {
            StreakAnimations[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < StreakAnimations.Count; ++i)
        {
            StreakAnimations[i].loop = true;
            StreakAnimations[i].AnimationName = "empty";
        }
    }

    void HandleFillComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        fillAnimation.state.Complete -= new Spine.AnimationState.CompleteDelegate(HandleFillComplete);

        // Only filling the last slot starts the full-row complete animation; the listener moves
        // from fill to complete on the same skeleton state.
        if (currentStreak == StreakAnimations.Count - 1)
        {
            fillAnimation.state.Complete += new Spine.AnimationState.CompleteDelegate(HandleCompleteComplete);
            for (int i = 0; i < StreakAnimations.Count; ++i)
            {
                StreakAnimations[i].loop = false;
                StreakAnimations[i].AnimationName = "complete";
            }
        }
        else
        {
            fillAnimation.loop = true;
            fillAnimation.AnimationName = "fillIdle";
            CompleteEffect();
        }
    }

    void HandleCompleteComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        fillAnimation.state.Complete -= new Spine.AnimationState.CompleteDelegate(HandleCompleteComplete);

        for (int i = 0; i < StreakAnimations.Count; ++i)
        {
            StreakAnimations[i].gameObject.SetActive(false);
        }

        fillAnimation = null;
        CompleteEffect();
    }

    void CompleteEffect()
    {
        if (OnEffectComplete != null)
            OnEffectComplete();
    }
}
