/*
 * Runs the dig-up sequence for a treasure spot. Start shows the dirt mound, hooks every reward
 * slot's click, collect and animation events, and hides the slots. StartDigSequence plays the
 * leader actor's dig animation; its "hit" event hides the mound, fills slots from the encounter's
 * saved state and tweens them out around the spot, and its completion swaps to an item-get pose.
 * Clicking any slot collects every active slot at once; each finished collect is counted, and when
 * the count reaches the number of filled slots the story continues and the player is saved.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using S13Audio;
using Spine;

public class ZoneTreasure : BanditsBehaviour
{
	public delegate void ZoneTreasureDelegate ();
    public event ZoneTreasureDelegate OnTreasureShowComplete;

	/// <summary>
	/// Local offsets of the four corners where rewards land, 15 units from the centre on each axis.
	/// </summary>
	private static Vector3 TopLeft = new Vector3(-15, 15, 0);
	private static Vector3 TopRight = new Vector3(15, 15, 0);
	private static Vector3 BottomLeft = new Vector3(-15, -15, 0);
	private static Vector3 BottomRight = new Vector3(15, -15, 0);
	
    public tk2dSprite DirtMound;
	public List<ZoneTreasureReward> TreasureRewards;
	public ParticleSystem ParticleSystem;

    private ZoneEncounter zoneEncounter;

    private Actor digActor;

    /// <summary>
    /// collectCount counts finished collects; collectTotal is how many slots got data. Both are
    /// reset at each "hit".
    /// </summary>
    private int collectCount;
    private int collectTotal;

    #region Unity Events

	void Start ()
	{
        DirtMound.gameObject.SetActive(true);

        for (int i = 0; i < TreasureRewards.Count; i++)
        {
            TreasureRewards[i].OnClick += HandleTreasureRewardClick;
			TreasureRewards[i].OnCollectComplete += HandleTreasureCollectComplete;
			TreasureRewards[i].Animation.state.Event += HandleTreasureRewardEvent;

            TreasureRewards[i].gameObject.SetActive(false);
        }

		// The mound sprite comes from the decoration set of the campaign's current tileset.
		DirtMound.SetSprite(BanditsSingleton<TilesetAssetManager>.Instance.DecorationsForName(BanditsSingleton<WorldSerializer>.Instance.CampaignData.Tileset), "diggingRock");
	}

	/// <summary>
	/// Removes the handlers added in Start so reward objects no longer call back into this one.
	/// </summary>
	void OnDestroy ()
	{
		for (int i = 0; i < TreasureRewards.Count; i++)
		{
			TreasureRewards[i].OnClick -= HandleTreasureRewardClick;
			TreasureRewards[i].OnCollectComplete -= HandleTreasureCollectComplete;
			TreasureRewards[i].Animation.state.Event -= HandleTreasureRewardEvent;
		}
	}
	
	#endregion

    public void StartDigSequence (ZoneEncounter zoneEncounter)
    {
        this.zoneEncounter = zoneEncounter;

        BanditsSingleton<RecoverPanel>.Instance.ToggleShow(true);

        // The leader is set by ZonePlayer on load; its child Actor is the one that digs.
        digActor = BanditsSingleton<ZoneManager>.Instance.Leader.GetComponentInChildren<Actor>();

        // For Mount and Both the dig plays on the mount body, so the handlers go on the mount's
        // animation state; Character uses the character animation.
        switch (digActor.ActorType)
        {
            case Actor.Type.Character:
            digActor.ChangeCharacterAnimation("dig", true, false);
            digActor.CharacterAnimation.CurrentAnimation.state.Event += HandleDigEvent;
            digActor.CharacterAnimation.CurrentAnimation.state.Complete += HandleDigComplete;
            break;
            
            case Actor.Type.Mount:
            digActor.ChangeMountAnimation("dig", true, false);
            digActor.MountAnimation.CurrentBodyAnimation.state.Event += HandleDigEvent;
            digActor.MountAnimation.CurrentBodyAnimation.state.Complete += HandleDigComplete;
            break;

            case Actor.Type.Both:
            digActor.ChangeMountAnimation("dig", true, false);
            digActor.MountAnimation.CurrentBodyAnimation.state.Event += HandleDigEvent;
            digActor.MountAnimation.CurrentBodyAnimation.state.Complete += HandleDigComplete;
            break;
        }
    }

    #region Private Methods

    private void HandleDigEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
	    // Only the first "hit" matters: the handler unhooks itself right away so later hits in the
	    // dig animation do nothing.
	    if (e.Data.Name.Equals("hit"))
	    {
		    switch (digActor.ActorType)
		    {
			    case Actor.Type.Character:
			    digActor.CharacterAnimation.CurrentAnimation.state.Event -= HandleDigEvent;
			    break;
            
			    case Actor.Type.Mount:
			    digActor.MountAnimation.CurrentBodyAnimation.state.Event -= HandleDigEvent;
			    break;
            
			    case Actor.Type.Both:
			    digActor.MountAnimation.CurrentBodyAnimation.state.Event -= HandleDigEvent;
			    break;
		    }

			ParticleSystem.Play(true);

		    DirtMound.gameObject.SetActive(false);

			Vector3[] rewardPositions = new Vector3[3];

		    // The landing corners depend on facing, indexed by slot. For Right, slot 0 goes to
		    // TopRight, slot 1 to TopLeft, slot 2 to BottomRight.
		    switch (digActor.CurrentDirection)
		    {
			    case Actor.Direction.Up:
				    rewardPositions[0] = TopLeft;
				    rewardPositions[1] = BottomLeft;
				    rewardPositions[2] = TopRight;
					break;
				case Actor.Direction.Down:
				    rewardPositions[0] = BottomRight;
				    rewardPositions[1] = TopRight;
				    rewardPositions[2] = BottomLeft;
				    break;
				case Actor.Direction.Left:
				    rewardPositions[0] = BottomLeft;
				    rewardPositions[1] = TopLeft;
				    rewardPositions[2] = BottomRight;
				    break;
				case Actor.Direction.Right:
				    rewardPositions[0] = TopRight;
				    rewardPositions[1] = TopLeft;
				    rewardPositions[2] = BottomRight;
					break;
		    }

            collectCount = collectTotal = 0;

            float duration = 0.5f;

            // Encounter state is looked up by the encounter object's name.
            RegionProgress.EncounterState encounterState = BanditsSingleton<PlayerManager>.Instance.FindEncounterState(this.zoneEncounter.gameObject.name);

            int treasuresCount = 0;
            int rewardsCount = 0;
            int resourcesCount = 0;

			// Slots are filled in order from treasures, then rewards, then resources; the first
			// slot with nothing left stops the loop and it and later slots stay hidden. With 1
			// treasure, 1 reward and no resources, slot 0 gets the treasure, slot 1 the reward,
			// slot 2 stays hidden, and collectTotal is 2.
			for (int i = 0; i < TreasureRewards.Count; i++)
			{
			    if (treasuresCount < encounterState.EncounterTreasures.Count)
			    {
			        TreasureRewards[i].SetTreasureData(encounterState.EncounterTreasures[treasuresCount]);

			        treasuresCount ++;
			        collectTotal ++;
                }
                else if (rewardsCount < encounterState.EncounterRewards.Count)
			    {
			        TreasureRewards[i].SetRewardData(encounterState.EncounterRewards[rewardsCount]);

			        rewardsCount ++;
			        collectTotal ++;
                }
                else if (resourcesCount < encounterState.EncounterResourceRewards.Count)
			    {
			        TreasureRewards[i].SetResourceData(encounterState.EncounterResourceRewards[resourcesCount].ID, encounterState.EncounterResourceRewards[resourcesCount].Amount);

			        resourcesCount ++;
			        collectTotal ++;
                }
				else
				{
				    break;
				}

                TreasureRewards[i].gameObject.SetActive(true);

				// A random time scale from 1 to 1.15 keeps the landing animations from playing in
				// step.
				TreasureRewards[i].Animation.timeScale = UnityEngine.Random.Range(1f, 1.15f);

				TreasureRewards[i].Animation.AnimationName = "land";

				// Each slot moves to its corner with a random offset of up to 7 units per axis,
				// keeping its own z; for TopRight x ends between 8 and 22.
				HOTween.To(TreasureRewards[i].transform, duration, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(rewardPositions[i].x + UnityEngine.Random.Range(-7f, 7f), rewardPositions[i].y + UnityEngine.Random.Range(-7f, 7f), TreasureRewards[i].transform.localPosition.z)));
			}
            
			AudioManager.Instance.PlayAudio("sfx_anim_dig");

            // Invoke finds the method by name, so renaming HandleTreasureShowComplete stops the
            // event without an error. The delay matches the tween length.
            Invoke("HandleTreasureShowComplete", duration);
        }
    }

	private void HandleTreasureRewardEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (e.Data.Name.Equals("hit"))
		{
			AudioManager.Instance.PlayAudio("sfx_resource_common_appear");
		}
	}

    /// <summary>
    /// After the dig ends, a character on foot plays itemGet; a mounted one plays rideItemGet while
    /// the mount goes back to looping idle.
    /// </summary>
    private void HandleDigComplete (Spine.AnimationState state, int trackIndex, int loopCount)
    {
        switch (digActor.ActorType)
        {
            case Actor.Type.Character:
            digActor.CharacterAnimation.CurrentAnimation.state.Complete -= HandleDigComplete;
            digActor.ChangeCharacterAnimation("itemGet", false, true);
            break;

            case Actor.Type.Mount:
            digActor.MountAnimation.CurrentBodyAnimation.state.Complete -= HandleDigComplete;
            digActor.ChangeCharacterAnimation("rideItemGet", false, true);
            digActor.ChangeMountAnimation("idle", true, false);
            break;

            case Actor.Type.Both:
            digActor.MountAnimation.CurrentBodyAnimation.state.Complete -= HandleDigComplete;
            digActor.ChangeCharacterAnimation("rideItemGet", false, true);
            digActor.ChangeMountAnimation("idle", true, false);
            break;
        }
    }

    private void HandleTreasureShowComplete ()
    {
        if (OnTreasureShowComplete != null)
        {
            OnTreasureShowComplete();
        }
    }

    private void HandleTreasureRewardClick (ZoneTreasureReward zoneTreasureReward)
    {
        // One click collects all active slots, so region progress advances once per dig, not once
        // per slot.
        BanditsSingleton<PlayerManager>.Instance.AdvanceRegionProgress();
        
        AudioManager.Instance.PlayAudio("ui_collect_burst_common");
        
		// With collect effects on, each slot's completion is counted through its OnCollectComplete
		// event; without them, rewards are delivered and the count is bumped directly.
		if (BanditsSingleton<ZoneManager>.Instance.EnableCollectEffects)
		{
			for (int i = 0; i < TreasureRewards.Count; i++)
			{
				ZoneTreasureReward treasureReward = TreasureRewards[i];

				if (treasureReward.Active)
				{
                    treasureReward.StartCollect();

				    // A slot with no reward data holds a treasure, which goes to the zone manager
				    // by type instead of being delivered.
				    if (treasureReward.RewardData == null)
				    {
					    BanditsSingleton<ZoneManager>.Instance.AddTreasureReward(treasureReward.TreasureType, null);

				        BanditsSingleton<TreasureParticleEffects>.Instance.CreateTreasureEffect(treasureReward);
				    }
				    else if (treasureReward.RewardData.RewardType == RewardDataManager.RewardType.Resource)
				    {
					    PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord("Receive Reward", "Digging", PlayerManager.TransactionRecord.AcquireType.Earned, true);

                        treasureReward.RewardData.DeliverReward(transactionRecord, BanditsSingleton<GameManager>.Instance.Zone.LocalizedName);

                        BanditsSingleton<TreasureParticleEffects>.Instance.CreateResourceEffect(treasureReward);
                    }
				    else if (treasureReward.RewardData.RewardType == RewardDataManager.RewardType.Item)
				    {
					    PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord("Receive Reward", "Digging", PlayerManager.TransactionRecord.AcquireType.Earned, true);
					    
					    treasureReward.RewardData.DeliverReward(transactionRecord, BanditsSingleton<GameManager>.Instance.Zone.LocalizedName);
					    
					    BanditsSingleton<TreasureParticleEffects>.Instance.CreateItemEffect(treasureReward);
				    }
                }
            }
        }
		else
		{
			for (int i = 0; i < TreasureRewards.Count; i++)
			{
				ZoneTreasureReward treasureReward = TreasureRewards[i];

				if (treasureReward.Active)
				{
				    if (treasureReward.RewardData == null)
				    {
					    BanditsSingleton<ZoneManager>.Instance.AddTreasureReward(treasureReward.TreasureType, null);
				    }
				    else
				    {
					    PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord("Receive Reward", "Digging", PlayerManager.TransactionRecord.AcquireType.Earned, true);

					    treasureReward.RewardData.DeliverReward(transactionRecord, BanditsSingleton<GameManager>.Instance.Zone.LocalizedName);
				    }

					treasureReward.StartCollect();
					
					HandleTreasureCollectComplete(treasureReward);
				}
            }
        }
    }

	private void HandleTreasureCollectComplete (ZoneTreasureReward zoneTreasureReward)
	{
		collectCount ++;

		if (collectCount == collectTotal)
		{
			// Equality, not greater-than, so the finish runs once when the last filled slot is
			// collected; the name string must match SequenceComplete.
			this.Invoke("SequenceComplete", 0.5f);
		}
	}

	private void SequenceComplete ()
    {
        // Story continues before saving, so the save includes the progress made by this dig.
        BanditsSingleton<ZoneManager>.Instance.ContinueStory();
        
        BanditsSingleton<PlayerManager>.Instance.Save();
    }
    #endregion
}
