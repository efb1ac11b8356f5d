/*
 * Spawns collect particle effects where a reward sits on screen and hands each one to an attractor
 * for its kind. The reward's position is projected through the world camera to screen space, then
 * back out through the UI camera. particleRewards pairs each spawned system with its reward. When
 * an attractor reports that a system arrived, HandleParticleArrived looks the reward up, plays
 * feedback and completes it. Treasure effects also preview the type in TreasureHUD and slide the
 * panel in.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureParticleEffects : BanditsSceneSingleton<TreasureParticleEffects>
{
public ParticleAttracter CopperAttractor;
public ParticleAttracter EssenceAttractor;
public ParticleAttracter NormalAttractor;
public ParticleAttracter RareAttractor;
public ParticleAttracter CampaignKeyAttractor;

public tk2dCamera WorldCamera;
public tk2dCamera UICamera;

/// <summary>
/// Links a spawned system to its reward so the shared arrival handler can find the reward.
/// </summary>
private class ParticleReward
{
    public ZoneTreasureReward Reward;
    public ParticleSystem System;
}

/// <summary>
/// Holds one entry for each system in flight; an entry is removed when its system arrives.
/// </summary>
List<ParticleReward> particleRewards = new List<ParticleReward>();
List<ZoneTreasure> zoneTreasures = new List<ZoneTreasure>();

protected override void Init()
{
	base.Init();

    // All five attractors share one handler, which tells rewards apart by matching the arriving
    // system.
    CopperAttractor.OnParticleArrived += HandleParticleArrived;
    EssenceAttractor.OnParticleArrived += HandleParticleArrived;
    NormalAttractor.OnParticleArrived += HandleParticleArrived;
    RareAttractor.OnParticleArrived += HandleParticleArrived;
	CampaignKeyAttractor.OnParticleArrived += HandleParticleArrived;
}

protected override void OnDestroy()
{
    base.OnDestroy();
    // The same handler is removed from each attractor so they stop calling back into this
    // destroyed object.
    CopperAttractor.OnParticleArrived -= HandleParticleArrived;
    EssenceAttractor.OnParticleArrived -= HandleParticleArrived;
    NormalAttractor.OnParticleArrived -= HandleParticleArrived;
    RareAttractor.OnParticleArrived -= HandleParticleArrived;
    CampaignKeyAttractor.OnParticleArrived -= HandleParticleArrived;
}

public void CreateResourceEffect(ZoneTreasureReward zoneTreasureReward)
{
    //Convert world position of the ZQLbert to UI screen space
    Vector3 worldPosition = WorldCamera.GetComponent<Camera>().WorldToScreenPoint(zoneTreasureReward.transform.position);
    //Convert screen position of ZQLbert to UI world position
    worldPosition = UICamera.GetComponent<Camera>().ScreenToWorldPoint(worldPosition);

    GameObject particleObject = null;
    ParticleAttracter particleAttracter = null;

    // Only copper and essence get an effect. Any other resource returns before spawning, so no
    // entry is added and no arrival will complete it.
    if (zoneTreasureReward.RewardData.ResourceData.ID == ResourceDataManager.Instance.CopperID)
    {
        particleObject = DefaultObjectSpawner.Instance.CloneForName("CopperCollect");
        particleAttracter = CopperAttractor;
    }
    else if (zoneTreasureReward.RewardData.ResourceData.ID == ResourceDataManager.Instance.EssenceID)
    {
        particleObject = DefaultObjectSpawner.Instance.CloneForName("EssenceCollect");
        particleAttracter = EssenceAttractor;
    }
    else
    {
        return;
    }

    particleObject.transform.position = worldPosition;
    ParticleSystem particleSystem = particleObject.GetComponent<ParticleSystem>();

    particleSystem.Play();
    // The attractor now owns the system's flight; its arrival callback is what completes the
    // reward.
    particleAttracter.AddSystem(particleSystem);

    ParticleReward particleReward = new ParticleReward();
    particleReward.Reward = zoneTreasureReward;
    particleReward.System = particleSystem;
    particleRewards.Add(particleReward);
}

public void CreateItemEffect(ZoneTreasureReward zoneTreasureReward)
{
}

public void CreateTreasureEffect(ZoneTreasureReward zoneTreasureReward)
{
    //Convert world position of the ZQLbert to UI screen space
    Vector3 worldPosition = WorldCamera.GetComponent<Camera>().WorldToScreenPoint(zoneTreasureReward.transform.position);
    //Convert screen position of ZQLbert to UI world position
    worldPosition = UICamera.GetComponent<Camera>().ScreenToWorldPoint(worldPosition);

    string particlePrefabName = null;

    // The prefab is chosen by treasure type; unknown types return before anything is spawned or
    // previewed.
    switch (zoneTreasureReward.TreasureType)
    {
        case ZoneDataManager.Treasure.Normal:
            particlePrefabName = "TreasureCollect";
            break;
        case ZoneDataManager.Treasure.Rare:
            particlePrefabName = "TreasureRareCollect";
            break;
		case ZoneDataManager.Treasure.Key:
			particlePrefabName = "KeyCollect";
			break;
        default:
            return;
    }

    GameObject particleObject = DefaultObjectSpawner.Instance.CloneForName(particlePrefabName);
    particleObject.transform.position = worldPosition;
    ParticleSystem particleSystem = particleObject.GetComponent<ParticleSystem>();

    particleSystem.Play();

    switch (zoneTreasureReward.TreasureType)
    {
        case ZoneDataManager.Treasure.Normal:
            NormalAttractor.AddSystem(particleSystem);
            break;
        case ZoneDataManager.Treasure.Rare:
            RareAttractor.AddSystem(particleSystem);
            break;
		case ZoneDataManager.Treasure.Key:
			CampaignKeyAttractor.AddSystem(particleSystem);
			break;
        default:
            return;
    }
    // The type is previewed before ShowHUD, so the slide-in completion can grow the panel to
    // include it.
    TreasureHUD.Instance.AddPreviewTreasure(zoneTreasureReward.TreasureType);
    TreasureHUD.Instance.ShowHUD();

    ParticleReward particleReward = new ParticleReward();
    particleReward.Reward = zoneTreasureReward;
    particleReward.System = particleSystem;
    particleRewards.Add(particleReward);
}

void HandleParticleArrived(ParticleSystem particleSystem)
{
    ParticleReward particleReward = null;
    // Linear search by system; the first match is handled, then the loop stops.
    for (int index = 0; index < particleRewards.Count; index++)
    {
        if (particleSystem == particleRewards[index].System)
        {
            particleReward = particleRewards[index];

            // A null RewardData marks a chest or key, so its HUD box blurps and refreshes;
            // resource rewards get no sound here.
            if (particleReward.Reward.RewardData == null)
            {
                // This is a treasure chest
                TreasureHUD.Instance.BlurpTreasure(particleReward.Reward.TreasureType);
                S13Audio.AudioManager.Instance.PlayAudio("ui_anything_added");
            }
            else if (particleReward.Reward.RewardData.RewardType == RewardDataManager.RewardType.Item)
            {
                // This is an item (though we no longer collect them)
                S13Audio.AudioManager.Instance.PlayAudio("ui_anything_added");
            }

            // Every matched reward is completed, whatever its kind.
            particleReward.Reward.CollectComplete();
            break;
        }
    }

    // If nothing matched, particleReward is still null, and the list has no null entries, so
    // nothing is removed.
    particleRewards.Remove(particleReward);
}
}
