/*
 * Plays the town level-up celebration. StartEffect shows the level being left, fills up to two
 * reward slots from the town level data plus an optional water refill slot, hides them all, and
 * starts the Spine "levelUp" animation with a sound. Animation events swap the label to the new
 * level with screen shakes and fade it back in. When the animation completes it loops "idle" and
 * reveals the filled slots one at a time. A backdrop click before the end skips to the finished
 * state, and a click after that returns through DuelOverLayer.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using TMPro;
using S13Audio;
using Holoville.HOTween;

public class TownLevel : BanditsSceneSingleton<TownLevel> 
{
    public SkeletonAnimation Animation;
    public TextMeshPro Label;
    public List<IconAlignment> Rewards;
    public List<TextMeshPro> NewLabels;
    public ObjectShake InterfaceShake;
    public ObjectShake WorldShake;

    /// <summary>
    /// The level being reached; the label shows one less until the textDisappear event.
    /// </summary>
    int nextLevel;
    /// <summary>
    /// Number of slots StartEffect filled, from 0 to 3; the reveal loop and JumpToEnd only touch
    /// slots below this.
    /// </summary>
    int rewardIndex;
    /// <summary>
    /// Next slot BloopNextReward will reveal.
    /// </summary>
    int bloopIndex;
    /// <summary>
    /// Set once every slot is revealed or the effect is skipped; it decides what a backdrop click
    /// does.
    /// </summary>
    bool ReadyToReturn = false;
	
	protected override void Init()
    {
		base.Init ();

        // The squeeze camera changes our z position
        transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z);

        // Stays hidden until StartEffect activates it.
        gameObject.SetActive(false);
	}
	
    public void StartEffect(int nextLevel)
    {
        this.nextLevel = nextLevel;
        ReadyToReturn = false;

        gameObject.SetActive(true);
        // Shows the level being left, so a nextLevel of 5 shows 4 here; the textDisappear event
        // later writes 5.
        Label.SetText("{0}", nextLevel - 1);
        
        // Every slot starts invisible, including unused ones, so only slots revealed by
        // BloopNextReward or JumpToEnd appear.
        for(int index = 0; index < Rewards.Count; index++)
        {
            GeneralUtils.SetAlpha(Rewards[index].gameObject, 0.0f);
        }

        TownDataManager.TownLevelData data = BanditsSingleton<TownDataManager>.Instance.FindTownLevel(nextLevel);

        rewardIndex = 0;

        for(int dataIndex = 0; dataIndex < data.Rewards.Count; dataIndex++)
        {
            data.Rewards[dataIndex].SetIcon(Rewards[rewardIndex].Icon.gameObject, BanditsUtils.IconType.Small);

            // Gold shows its quantity before the name, so a RawQuantity of 250 gives "250 "
            // followed by the localized name; other rewards show only the name.
            if (data.Rewards[dataIndex].Name.Equals("Gold"))
            {
                Rewards[rewardIndex].Label.text = data.Rewards[dataIndex].RawQuantity.ToString() + " " + data.Rewards[dataIndex].LocalizedName;
            }
            else
            {
                Rewards[rewardIndex].Label.text = data.Rewards[dataIndex].LocalizedName;
            }
            Rewards[rewardIndex].Refresh();

            NewLabels[rewardIndex].gameObject.SetActive(false);
            rewardIndex++;

            // Hard coded to only 2 rewards max, because TMPro goes out of bounds with 3.
            if (rewardIndex == 2)
            {
                break;
            }
        }

        // They can only have 2 buildings per level, so this will never clash
        if (data.RefillStamina)
        {
            // The water refill takes the slot after the building rewards, so with two rewards it
            // lands in slot 2.
            Rewards[rewardIndex].SetData("iconWater", "+5 Water", true);
            Rewards[rewardIndex].Refresh();

            NewLabels[rewardIndex].gameObject.SetActive(false);
            rewardIndex++;
        }

        // These handlers are removed again in HandleAnimationEvent, HandleAnimationComplete or
        // JumpToEnd.
        Animation.state.Event += HandleAnimationEvent;
        Animation.state.Complete += HandleAnimationComplete;
        // Assigning an empty name first makes "levelUp" a changed value, so the animation is set
        // again even when "levelUp" was the previous name.
        Animation.AnimationName = string.Empty;
        Animation.AnimationName = "levelUp";

        AudioManager.Instance.PlayAudio("sfx_town_level_up");
    }

    void HandleAnimationEvent(AnimationState state, int trackIndex, Spine.Event e)
    {
        // The label is made invisible and given the new number here, so textFadeIn fades it in
        // already correct over one second.
        if (e.Data.Name.Equals("textDisappear"))
        {
            InterfaceShake.Shake();
            WorldShake.Shake();

            GeneralUtils.SetMaterialFloat(Label.gameObject, "_Val", 1.0f);
            GeneralUtils.SetAlpha(Label.gameObject, 0.0f);

            Label.SetText("{0}", nextLevel);
        }
        else if (e.Data.Name.Equals("textFadeIn"))
        {
            // textFadeIn is the last event this effect needs, so the handler unsubscribes here.
            Animation.state.Event -= HandleAnimationEvent;
            GeneralUtils.TweenAlpha(Label.gameObject, 1.0f, 1.0f);
        }
    }

    void HandleAnimationComplete(AnimationState state, int trackIndex, int loopCount)
    {
        // Runs once for the levelUp animation, then switches to a looping idle and starts reveals
        // from slot 0.
        Animation.state.Complete -= HandleAnimationComplete;
        Animation.loop = true;
        Animation.AnimationName = "idle";

        bloopIndex = 0;
        BloopNextReward();
    }

    void BloopNextReward()
    {
        // Each call reveals one slot, fading it in and scaling it from 1.5 down to 1 over 0.325s,
        // then schedules itself 0.5s later. With three slots, reveals start at 0, 0.5 and 1.0s,
        // and ReadyToReturn is set at 1.5s.
        if (bloopIndex < rewardIndex)
        {
            GeneralUtils.TweenAlpha(Rewards[bloopIndex].gameObject, 1.0f, 0.325f);
            Rewards[bloopIndex].transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
            HOTween.To(Rewards[bloopIndex].transform, 0.325f, new TweenParms().AutoKill(true).Prop("localScale", Vector3.one).Ease(EaseType.EaseInQuint));

            bloopIndex++;
            Invoke("BloopNextReward", 0.5f);
        }
        else
        {
            ReadyToReturn = true;
        }
    }

    void HandleBackdropClick()
    {
        // A first click during the effect skips to the end and sets the flag, so only the next
        // click returns.
        if (!ReadyToReturn)
        {
            ReadyToReturn = true;
            JumpToEnd();
        }
        else
        {
            BanditsSingleton<DuelOverLayer>.Instance.OnReturn();
        }
    }

    void JumpToEnd()
    {
        // Stops pending reveals and removes the handlers so late events cannot hide or rewrite the
        // label. Then it forces the final look: idle loop, the new level at full alpha, and every
        // filled slot at scale 1 and full alpha with its tweens killed.
        CancelInvoke("BloopNextReward");
        Animation.state.Event -= HandleAnimationEvent;
        Animation.state.Complete -= HandleAnimationComplete;
        Animation.loop = true;
        Animation.AnimationName = "idle";

        Label.SetText("{0}", nextLevel);
        GeneralUtils.KillTween(Label.gameObject);
        GeneralUtils.SetAlpha(Label.gameObject, 1.0f);
        for (int index = 0; index < rewardIndex; index++)
        {
            GeneralUtils.KillTween(Rewards[index].gameObject);
            HOTween.Kill(Rewards[index].transform);
            Rewards[index].transform.localScale = Vector3.one;
            GeneralUtils.SetAlpha(Rewards[index].gameObject, 1.0f);
        }
    }
}
