/*
 * A duel spell in which the caster runs to its target, plays a steal animation and, if a chance
 * roll succeeds, spawns a treasure effect whose reward is rolled from weighted configuration
 * values. Select makes the roll before the base selection runs. Cast either drives the animated
 * melee path or, when IsDropOnKO is set, spawns the treasure at once. Spine events drive the rest:
 * the first "start" sends the caster forward, the second brings it back, and "hit" spawns the
 * treasure and plays the target reactions. Progress is reported to the base class through
 * EventComplete calls.
 */
using UnityEngine;
using Spine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;
using System.Globalization;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

public class SpellStealItem : SpellBase
{
	private const float baseTime = 0.5f;

	/// <summary>
	/// Each holds a running tween with its parameters and transform, so UpdateSpeed can rebuild it
	/// at a new speed. Each is null while no tween in that direction is active.
	/// </summary>
	private TweenInfo forwardInfo;
	private TweenInfo backwardInfo;

	private Vector3 basePosition;

	/// <summary>
	/// Marks whether the first "start" event has been handled. The next "start" event then triggers
	/// the return run instead of the approach.
	/// </summary>
	private bool firstStart;

	public bool IsDropOnKO;

	private SkeletonAnimation treasure;
	private ZoneTreasureReward treasureReward;

	/// <summary>
	/// Set by a successful roll in Select and cleared as the treasure spawns, so that a cast spawns
	/// at most one treasure.
	/// </summary>
	private bool toSpawnTreasure;

	/// <summary>
	/// Offset from the target at which the treasure effect and its collect particle appear.
	/// </summary>
	private Vector3 treasureOffset = new Vector3(-31f, -35f, -50f);

	public SpellStealItem()
	{
		Type = SpellBase.SpellType.Steal;
		totalEventCount = 2;
	}

	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		// Rolls against the spell's chance parameter. On success the target plays "hit" and a
		// treasure will spawn.
		if (GeneralUtils.IsInRandomRange(0f, 1f, spellData.GetParam(CharacterDataManager.SpellParam.chance)))
		{
			targetAnimation = "hit";
			toSpawnTreasure = true;
		}
		else
		{
			targetAnimation = string.Empty;
			toSpawnTreasure = false;
			
			// A failed roll is recorded as a miss only on the animated path. A drop-on-KO failure
			// records no result.
			if (!IsDropOnKO)
			{
				ResultMiss(target, true);
			}
		}
		
		base.Select(caster, target, data);
	}

	public override void Cast()
	{
		if (!IsDropOnKO)
		{
			spellCaster.AddAnimationComplete(OnAnimationComplete);
			spellCaster.AddAnimationEvent(OnEventComplete);
			spellCaster.ChangeAnimation("steal", false, false);
			S13Audio.AudioManager.Instance.PlayAudio("sfx_melee-spell-03");
		}
		else
		{
			// The drop-on-KO path skips all animation. Its two EventComplete calls take the place
			// of the ones the melee path receives from OnAnimationComplete and OnMoveComplete.
			if (toSpawnTreasure)
			{
				toSpawnTreasure = false;
				SpawnTreasure();
			}
			
			EventComplete();
			EventComplete();
		}
		
		base.Cast();
	}

	public override void UpdateSpeed()
	{
		if (forwardInfo != null)
		{
			// Fraction of the tween still left to run. For example, 0.2 elapsed of 0.5 gives 0.6,
			// and the rebuilt tween then lasts 0.5 × TimeModifier × 0.6 from the caster's current
			// position to the same destination.
			float progress = 1f - forwardInfo.tweener.elapsed / forwardInfo.tweener.duration;

			// A tween that has already finished is not restarted.
			if (progress > 0f)
			{
				forwardInfo.tweener.Kill();
				forwardInfo.tweener = HOTween.To(forwardInfo.transform, 0.5f * DuelManager.TimeModifier * progress, forwardInfo.param);
			}
		}

		if (backwardInfo != null)
		{
			float progress = 1f - backwardInfo.tweener.elapsed / backwardInfo.tweener.duration;

			if (progress > 0f)
			{
				backwardInfo.tweener.Kill();
				backwardInfo.tweener = HOTween.To(backwardInfo.transform, 0.5f * DuelManager.TimeModifier * progress, backwardInfo.param);
			}
		}

		base.UpdateSpeed();
	}

	private void OnEventComplete(AnimationState state, int trackIndex, Event e)
	{
		if (e.Data.Name.Equals("start"))
		{
			if (!firstStart)
			{
				firstStart = true;

				// Remembers the starting point that the return tween moves back to.
				basePosition = spellCaster.transform.position;
				Vector3 offset = spellCaster.MeleeHitOffset;
				TweenParms parms = new TweenParms().AutoKill(true)
                      .Prop("position", new Vector3(spellTarget.transform.position.x + offset.x, spellTarget.transform.position.y + offset.y, spellCaster.transform.position.z));
				Tweener tweener = HOTween.To(spellCaster.transform, 0.5f * DuelManager.TimeModifier, parms);

				forwardInfo = new TweenInfo(tweener, parms, spellCaster.transform);

				S13Audio.AudioManager.Instance.PlayAudio("sfx_anim_melee_run");
			}
			else
			{
				// Clears the forward tween and kills anything still tweening the transform.
				// Without this the approach and the return would move the same transform at the
				// same time.
				forwardInfo = null;
				HOTween.Kill(spellCaster.transform);
				TweenParms parms = new TweenParms().Prop("position", basePosition).AutoKill(true)
					.OnComplete(OnMoveComplete);
				Tweener tweener = HOTween.To(spellCaster.transform, 0.5f * DuelManager.TimeModifier, parms);

				backwardInfo = new TweenInfo(tweener, parms, spellCaster.transform);

				// While running back, the caster faces toward its own side of the field.
				// OnMoveComplete turns it around again.
				if (spellCaster.CurrentTeam.Position == TeamPosition.Left)
				{
					spellCaster.FaceDirection(Actor.Direction.Left);
				}
				else
				{
					spellCaster.FaceDirection(Actor.Direction.Right);
				}
			}
		}
		else if (e.Data.Name.Equals("hit"))
		{
			S13Audio.AudioManager.Instance.PlayAudio("sfx_melee_impact");
			S13Audio.AudioManager.Instance.PlayAudio("sfx_anim_hit");
			
			// On the melee path, the treasure spawns at the moment of the hit.
			OnMeleeComplete();
		}
	}

	private void OnMoveComplete()
	{
		backwardInfo = null;

		HOTween.Kill(spellCaster.transform);

		if (spellCaster.CurrentTeam.Position == TeamPosition.Left)
		{
			spellCaster.FaceDirection(Actor.Direction.Right);
		}
		else
		{
			spellCaster.FaceDirection(Actor.Direction.Left);
		}

		// Reports the end of the return run.
		EventComplete();
	}

	private void OnAnimationComplete(AnimationState state, int trackIndex, int loopCount)
	{
		EventComplete();
	}

	protected virtual void OnMeleeComplete()
	{
		if (toSpawnTreasure)
		{
			toSpawnTreasure = false;
			SpawnTreasure();
		}
		
		// Plays reactions only for heroes in the results that count as spell targets.
		foreach (KeyValuePair<Hero, CastResult> iter in results)
		{
			if (IsSpellTarget(iter.Key))
			{
				PlayTarget(iter.Key);
			}
		}

		PlayStatusQueue();
	}

	protected override void SpellComplete()
	{
		// Unhooks both handlers so that later animations of the caster no longer reach this spell.
		spellCaster.RemoveAnimationComplete(OnAnimationComplete);
		spellCaster.RemoveAnimationEvent(OnEventComplete);

		base.SpellComplete();
	}

	private void SpawnTreasure()
	{
		S13Audio.AudioManager.Instance.PlayAudio("sfx_resource_common_appear");
		
		// Records the target as stolen from in the current duel.
		BanditsSingleton<DuelManager>.Instance.StolenHeroes.Add(spellTarget);

		EffectInfo info = new EffectInfo(spellTarget, "Reward", "land", "default", treasureOffset);
		treasure = CreateEffect(info);
		// Once the effect's "land" animation completes, OnTreasureComplete starts collection.
		treasure.state.Complete += OnTreasureComplete;

		treasureReward = treasure.GetComponent<ZoneTreasureReward>();

		// A chest is rolled only while the zone manager is initialized. Weights map 0 to a normal
		// chest, 1 to a rare chest and 2 to a resource. A sample of 2 sets nothing, which leaves
		// the reward to the resource roll below if its type is still None.
		if (BanditsSingleton<ZoneManager>.Initialized)
		{
			float[] weights = new float[3];		
			weights[0] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigChanceNormalChest"), CultureInfo.InvariantCulture);
			weights[1] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigChanceRareChest"), CultureInfo.InvariantCulture);
			weights[2] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigChanceResource"), CultureInfo.InvariantCulture);
			
			DiscreteFinitePDF random = new DiscreteFinitePDF(0, weights.Length - 1, weights);
			int sample = random.Sample();
			
			if (sample == 0)
			{
				treasureReward.SetTreasureData(ZoneDataManager.Treasure.Normal);
			}
			else if (sample == 1)
			{
				treasureReward.SetTreasureData(ZoneDataManager.Treasure.Rare);
			}
		}
		
		if (treasureReward.TreasureType == ZoneDataManager.Treasure.None)
		{
			// Each weight's key is also the name of the equation that gives the amount. That
			// equation is evaluated at the target hero's level and truncated to an int, so 12.7
			// becomes 12.
			float[] weights = new float[4];		
			weights[0] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigResourceCopperNormal"), CultureInfo.InvariantCulture);
			weights[1] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigResourceCopperRare"), CultureInfo.InvariantCulture);
			weights[2] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigResourceEssenceNormal"), CultureInfo.InvariantCulture);
			weights[3] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigResourceEssenceRare"), CultureInfo.InvariantCulture);

			DiscreteFinitePDF random = new DiscreteFinitePDF(0, weights.Length - 1, weights);
			int sample = random.Sample();

			RewardDataManager.RewardData reward = null;
			int amount = 0;
			EquationParser parser = null;

			if (sample == 0)
			{
				reward = BanditsSingleton<RewardDataManager>.Instance.FindReward("Copper");
				parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("DigResourceCopperNormal");
			}
			else if (sample == 1)
			{
				reward = BanditsSingleton<RewardDataManager>.Instance.FindReward("Copper");
				parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("DigResourceCopperRare");
			}
			else if (sample == 2)
			{
				reward = BanditsSingleton<RewardDataManager>.Instance.FindReward("Essence");
				parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("DigResourceEssenceNormal");
			}
			else if (sample == 3)
			{
				reward = BanditsSingleton<RewardDataManager>.Instance.FindReward("Essence");
				parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("DigResourceEssenceRare");
			}

			parser.SetParam("level", spellTarget.DuelProfile.HeroProfile.HeroLevel);
			amount = (int)parser.Evaluate();

			treasureReward.SetResourceData(reward.ID, amount);
		}

		// A chest is handed to the zone manager. A resource is delivered straight away as an
		// earned duel transaction.
		if (BanditsSingleton<ZoneManager>.Initialized && treasureReward.RewardData == null)
		{
			BanditsSingleton<ZoneManager>.Instance.AddTreasureReward(treasureReward.TreasureType);
		}
		else if (treasureReward.RewardData.RewardType == RewardDataManager.RewardType.Resource)
		{
			PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord("Receive Reward", "Duel", PlayerManager.TransactionRecord.AcquireType.Earned);
			treasureReward.RewardData.DeliverReward(record, "Duel Treasure");
		}
	}

	private void OnTreasureComplete(AnimationState state, int trackIndex, int loopCount)
	{
		// Unsubscribes first so that the handler runs only once.
		treasure.state.Complete -= OnTreasureComplete;

		string animation = null;

		// Chest rewards pick their collect particle by type. Normal, and any type other than Rare,
		// use "TreasureCollect".
		if (treasureReward.RewardData == null)
		{
			switch (treasureReward.TreasureType)
			{
				case ZoneDataManager.Treasure.Normal:
				default:
					animation = "TreasureCollect";
					break;

				case ZoneDataManager.Treasure.Rare:
					animation = "TreasureRareCollect";
					break;
			}
		}
		else if (treasureReward.RewardData.ResourceData.ID == BanditsSingleton<ResourceDataManager>.Instance.CopperID)
		{
			animation = "CopperCollect";
		}
		else if (treasureReward.RewardData.ResourceData.ID == BanditsSingleton<ResourceDataManager>.Instance.EssenceID)
		{
			animation = "EssenceCollect";
		}

		// When no particle matches, as with a resource other than copper or essence, the treasure
		// is destroyed at once rather than after a collect animation.
		if (!string.IsNullOrEmpty(animation))
		{
			S13Audio.AudioManager.Instance.PlayAudio("ui_collect_burst_common");
			
			treasureReward.Collect.state.Complete += HandleCollectAnimationComplete;
			treasureReward.StartCollect();

			ParticleInfo info = new ParticleInfo(spellTarget, animation, treasureOffset);
			ParticleSystem particle = CreateParticle(info, true);
		}
		else
		{
			HandleCollectAnimationComplete(null, 0, 0);
		}

		// Progress is reported as soon as collection starts, without waiting for the collect
		// animation.
		EventComplete();
	}

	private void HandleCollectAnimationComplete(AnimationState state, int trackIndex, int loopCount)
	{
		// Runs once the collect animation finishes, or is called directly when there is no
		// animation. It then removes the treasure object.
		treasureReward.Collect.state.Complete -= HandleCollectAnimationComplete;

		Object.Destroy(treasure.gameObject);
	}
}
