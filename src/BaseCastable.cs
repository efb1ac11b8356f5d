/*
 * Records and then plays back the outcome of one cast in a duel. The Result methods change game
 * state at once (buffs, debuffs, health, team energy, ready value) and log each change as a
 * CastInfo in the hero's CastResult inside results. AddEffect, AddDamageEffect, AddHealEffect and
 * AddHitParticle queue visuals alongside that log. PlayStatusQueue later walks results, updating
 * each hero's bars and status icons, spawning queued effects and particles and starting hero
 * animations, then clears the queues. Every spawned effect and hero animation raises the expected
 * event count, and each completion calls EventComplete; when the count is reached, SpellComplete
 * raises OnSpellComplete and reports duelEvent to DuelManager.
 */
using UnityEngine;
using S13Audio;
using Spine;
using System.Collections.Generic;
using System;
using AnimationState = Spine.AnimationState;

public class BaseCastable : ICloneable
{
	/// <summary>
	/// Per-hero log of the current cast; each Result method and IsCastHit adds a key on first use,
	/// and the whole map is cleared at the end of PlayStatusQueue.
	/// </summary>
	public Dictionary<Hero, CastResult> results            = new Dictionary<Hero, CastResult>();
	/// <summary>
	/// currentEventCount counts EventComplete calls, and currentTotalEventCount is how many are
	/// needed to finish the spell. The total starts at totalEventCount, grows by one per
	/// CreateEffect and PlayHeroAnimation, and is restored by SetEventCount.
	/// </summary>
	private int                         currentEventCount;
	protected DuelEvent                 duelEvent;
	protected int                       totalEventCount        = 1;
	protected int                       currentTotalEventCount = 1;
	/// <summary>
	/// Visuals queued by AddEffect and the hit, damage and heal helpers; PlayTargetEffect spawns
	/// only the entries whose target is being played, and PlayStatusQueue discards the rest.
	/// </summary>
	protected List<EffectInfo>          effectInfos            = new List<EffectInfo>();
	protected List<ParticleInfo>        particleInfos          = new List<ParticleInfo>();
	/// <summary>
	/// Played instead of targetAnimation when a hit hero's displayed health has reached zero.
	/// </summary>
	public string                       knockOutAnimation      = "knockoutHit";
	/// <summary>
	/// Reaction animation for hit heroes; null or empty means they don't animate for ready,
	/// add-effect or health changes.
	/// </summary>
	public string                       targetAnimation;

	/// <summary>
	/// None means no roll has been made yet for that target in this cast; IsCastHit caches Hit or
	/// Miss so later calls reuse it.
	/// </summary>
	public enum AccuracyState
	{
		None,
		Hit,
		Miss,
	}

	public enum Status
	{
		AimDown,
		AimUp,
		AttackDown,
		AttackUp,
		DefenseDown,
		DefenseUp,
		EvasionUp,
		AccuracyUp,
		HealDealDown,
		HealDealUp,
		HealReceiveDown,
		HealReceiveUp,
		SpeedDown,
		SpeedUp,
		Blind,
		Bomb,
		Confuse,
		ConfuseTrap,
		Counter,
		Cover,
		Critical,
		DoT,
		Doom,
		ExpUp,
		Fatigue,
		FoxMark,
		Guardian,
		HoT,
		Hyper,
		Isolate,
		Reflect,
		Shield,
		Silence,
		Sleep,
		Stealth,
		Stun,
		Taunt,
		LockOn,
		MaxHealth,
		ImmuneBlind,
		ImmuneConfuse,
		ImmuneDebuff,
		ImmuneDoT,
		ImmuneMelee,
		ImmuneRange,
		ImmuneSilence,
		ImmuneSleep,
		ImmuneStun,
		ImmuneIsolate,
	}

	/// <summary>
	/// One logged change; each CastResult builder fills in exactly one of the change fields plus
	/// IsSpellTarget, so PlayTarget's else-if chain sees one kind of change per entry.
	/// </summary>
	public class CastInfo
	{
		public bool              IsSpellTarget;
		public Hero.HealthModifierData       HealthData;
		public BaseEffect               EffectAdded;
		public BaseEffect               EffectRemoved;
		public BaseEffect               EffectModified;
		public BaseEffect				EffectMissed;
		public int                      EnergyChange;
		public Hero                       EnergyTarget;
		public float                    ReadyChange;
		public bool                     MissGeneral;
		public string                   ModifyGeneral;
	}

	/// <summary>
	/// All changes to one hero in this cast, in the order they were made. IsProcessed stops
	/// PlayTarget from playing the same result twice.
	/// </summary>
	public class CastResult
	{
		public bool            IsProcessed;
		public List<CastInfo> Changes { get; private set; }
		public AccuracyState   Accuracy;

		public CastResult()
		{
			Changes = new List<CastInfo>();
		}

		/// <summary>
		/// Builders append a new entry per call and return this for chaining; a null health record
		/// is ignored here, as are zero deltas in the energy and ready builders below.
		/// </summary>
		public CastResult SetHealthChange(Hero.HealthModifierData data, bool isSpellTarget)
		{
			if (data != null)
			{
				CastInfo info = new CastInfo();
				info.IsSpellTarget = isSpellTarget;
				info.HealthData    = data;
				Changes.Add(info);
			}
			return this;
		}

		public CastResult AddEffect(BaseEffect effect, bool isSpellTarget)
		{
			CastInfo info = new CastInfo();
			info.IsSpellTarget = isSpellTarget;
			info.EffectAdded = effect;
			Changes.Add(info);
			return this;
		}

		public CastResult RemoveEffect(BaseEffect effect, bool isSpellTarget)
		{
			CastInfo info = new CastInfo();
			info.IsSpellTarget = isSpellTarget;
			info.EffectRemoved = effect;
			Changes.Add(info);
			return this;
		}

		public CastResult ModifyEffect(BaseEffect effect, bool isSpellTarget)
		{
			CastInfo info = new CastInfo();
			info.IsSpellTarget   = isSpellTarget;
			info.EffectModified = effect;
			Changes.Add(info);
			return this;
		}

		public CastResult MissEffect(BaseEffect effect, bool isSpellTarget)
		{
			CastInfo info = new CastInfo();
			info.IsSpellTarget = isSpellTarget;
			info.EffectMissed = effect;
			Changes.Add(info);
			return this;
		}

		public CastResult Miss(bool isSpellTarget)
		{
			CastInfo info = new CastInfo();
			info.IsSpellTarget = isSpellTarget;
			info.MissGeneral   = true;
			Changes.Add(info);
			return this;
		}

		public CastResult Modify(string text, bool isSpellTarget)
		{
			CastInfo info = new CastInfo();
			info.IsSpellTarget    = isSpellTarget;
			info.ModifyGeneral    = text;
			Changes.Add(info);
			return this;
		}

		/// <summary>
		/// EnergyTarget only decides where the energy particle starts in PlayTarget; the energy
		/// itself goes to the team of the hero this result belongs to.
		/// </summary>
		public CastResult SetEnergyChange(Hero target, int delta, bool isSpellTarget)
		{
			if (delta != 0)
			{
				CastInfo info = new CastInfo();
				info.IsSpellTarget = isSpellTarget;
				info.EnergyChange  = delta;
				info.EnergyTarget  = target;
				Changes.Add(info);
			}

			return this;
		}

		public CastResult SetReadyChange(float delta, bool isSpellTarget)
		{
			if (delta != 0)
			{
				CastInfo info = new CastInfo();
				info.IsSpellTarget = isSpellTarget;
				info.ReadyChange   = delta;
				Changes.Add(info);
			}

			return this;
		}
	}

	public BaseCastable()
	{
	}

	/// <summary>
	/// Copies the cast's identity and counters. Results, queued visuals, animation lists, event
	/// subscribers and the two animation names are not copied, so the clone starts with empty
	/// queues, knockOutAnimation at its default and targetAnimation null.
	/// </summary>
	protected BaseCastable(BaseCastable other)
	{
		spellData              = other.spellData;
		spellCaster            = other.spellCaster;
		spellTarget            = other.spellTarget;
		totalEventCount        = other.totalEventCount;
		currentTotalEventCount = other.currentTotalEventCount;
		currentEventCount      = other.currentEventCount;
		duelEvent              = other.duelEvent;
	}

	public delegate void CastableDelegate(BaseCastable castable);
	public event CastableDelegate OnStateChangeComplete;
	public event CastableDelegate OnCast;
	public event CastableDelegate OnSpellComplete;

	/// <summary>
	/// Routes the interface call to the virtual Clone so a subclass override is used.
	/// </summary>
	object ICloneable.Clone()
	{
		return Clone();
	}

	#region Result API
	/// <summary>
	/// Queues the visual before deciding the hit, so the buff animation is queued even if the buff
	/// is resisted. Falls back to spellData when data is null. Buffs never roll accuracy: for spell
	/// data only immunity on the target can block them, and non-spell data always lands.
	/// </summary>
	public virtual void ResultAddBuff(Hero caster, Hero target, BaseEffect effect, CharacterDataManager.SpellData data = null, bool isSpellTarget = true,
	                                  string anim = "buff", string skin = "buff", string sfx = "sfx_duel_buff")
	{
		AddEffect(target, anim, skin, sfx);
		if (data == null)
			data = spellData;

		// Select runs before AddBuff so the effect knows its caster, target and data when it is
		// stored.
		effect.Select(caster, target, data);
		bool isHit = true;
		if (data.IsSpell)
		{
			if (IsImmuneToEffect(caster, target, effect))
			{
				isHit = false;
			}
			else
			{
				isHit = true;
			}
		}

		if (isHit)
		{
			target.AddBuff(this, effect);
			ResultAddEffect(target, effect, isSpellTarget);
		}
		else
		{
			ResultMissEffect(target, effect, isSpellTarget);
		}          
	}

	/// <summary>
	/// Like ResultAddBuff, but for spell data a debuff also needs a successful IsCastHit roll
	/// unless immunity stops it first; checkImmune false skips the immunity scan. Because IsCastHit
	/// caches per target, several debuffs on one hero in one cast all hit or all miss together.
	/// </summary>
	public virtual void ResultAddDebuff(Hero caster, Hero target, BaseEffect effect, CharacterDataManager.SpellData data = null, bool isSpellTarget = true,
	                                    string anim = "debuff", string skin = "buff", string sfx = "sfx_duel_debuf", bool checkImmune = true)
	{
		AddEffect(target, anim, skin, sfx);
		if (data == null)
			data = spellData;
		effect.Select(caster, target, data);
		bool isHit = true;
		if (data.IsSpell)
		{
			if (checkImmune && IsImmuneToEffect(caster, target, effect))
			{
				isHit = false;
			}
			else
			{
				isHit = IsCastHit(caster, target);
			}
		}
		if (isHit)
		{
			target.AddDebuff(this, effect);
			ResultAddEffect(target, effect, isSpellTarget);
		}
		else
		{
			ResultMissEffect(target, effect, isSpellTarget);
		}
	}

	/// <summary>
	/// Passives skip the immunity and accuracy checks and queue no visual; SetPassive runs before
	/// AddPassive.
	/// </summary>
	public void ResultAddPassive(Hero caster, Hero target, BaseEffect effect, CharacterDataManager.SpellData data = null, bool isSpellTarget = true)
	{
		if (data == null)
			data = spellData;
		effect.Select(caster, target, data);
		effect.SetPassive();
		target.AddPassive(this, effect);
		ResultAddEffect(target, effect, isSpellTarget);
	}
		
	private void ResultAddEffect(Hero hero, BaseEffect effect, bool isSpellTarget)
	{
		if (!results.ContainsKey(hero))
			results[hero] = new CastResult();

		results[hero].AddEffect(effect, isSpellTarget);
	}

	/// <summary>
	/// The result is keyed by effect.spellTarget. Deactivate runs now, but the effect stays in the
	/// hero's buff, debuff or passive list until PlayTarget calls RemoveEffectFromState during
	/// playback.
	/// </summary>
	public void ResultRemoveEffect(BaseEffect effect, bool isSpellTarget = true)
	{
		if (!results.ContainsKey(effect.spellTarget))
			results[effect.spellTarget] = new CastResult();
        effect.Deactivate(this);
        results[effect.spellTarget].RemoveEffect(effect, isSpellTarget);
	}

	public void ResultModifyEffect(BaseEffect effect, bool isSpellTarget = true)
	{
		if (!results.ContainsKey(effect.spellTarget))
			results[effect.spellTarget] = new CastResult();
		results[effect.spellTarget].ModifyEffect(effect, isSpellTarget);
	}

	public void ResultMissEffect(Hero hero, BaseEffect effect, bool isSpellTarget = true)
	{
		if (!results.ContainsKey(hero))
			results[hero] = new CastResult();

		results[hero].MissEffect(effect, isSpellTarget);
	}

	public void ResultMiss(Hero hero, bool isSpellTarget = true)
	{
		if (!results.ContainsKey(hero))
			results[hero] = new CastResult();

		results[hero].Miss(isSpellTarget);
	}

	public void ResultModify(Hero hero, string text, bool isSpellTarget = true)
	{
		if (!results.ContainsKey(hero))
			results[hero] = new CastResult();

		results[hero].Modify(text, isSpellTarget);
	}

	/// <summary>
	/// Stamps this cast onto modData before applying it, so modData must not be null; the same
	/// record is then logged for playback.
	/// </summary>
	public void ResultHealthChange(Hero hero, Hero.HealthModifierData modData, bool isSpellTarget = true)
	{
		modData.CastSpell = this;
		hero.ChangeHealth(modData, isSpellTarget);
		if (!results.ContainsKey(hero))
			results[hero] = new CastResult();

		results[hero].SetHealthChange(modData, isSpellTarget);
	}

	/// <summary>
	/// A zero delta is dropped before any state change. The delta goes to hero's team energy at
	/// once; target only affects where the energy particle appears.
	/// </summary>
	public void ResultEnergyChange(Hero hero, Hero target, int delta, bool isSpellTarget = true)
	{
		if (delta == 0)
			return;

		hero.CurrentTeam.ChangeEnergy(delta);
		if (!results.ContainsKey(hero))
			results[hero] = new CastResult();

		results[hero].SetEnergyChange(target, delta, isSpellTarget);
	}

	/// <summary>
	/// The ready value changes at once; PlayTarget pushes it to the display later through SetReady.
	/// </summary>
	public void ResultReadyChange(Hero hero, float delta, bool isSpellTarget = true)
	{
		if (delta == 0)
			return;

		hero.CurrentReady += delta;
		if (!results.ContainsKey(hero))
			results[hero] = new CastResult();

		results[hero].SetReadyChange(delta, isSpellTarget);
	}

	/// <summary>
	/// A hero counts as damaged or healed only when a logged health record reports HasHealthChange,
	/// not merely when a record exists.
	/// </summary>
	public bool HasHealthChange(Hero hero)
	{
		if (results.ContainsKey(hero))
		{
			if (results[hero].Changes.Exists(x => x.HealthData != null && x.HealthData.HasHealthChange))
				return true;
		}

		return false;
	}

	public bool IsProtected(Hero hero)
	{
		if (results.ContainsKey(hero))
		{
			if (results[hero].Changes.Exists(x => x.HealthData != null && x.HealthData.Type == Hero.HealthModifierType.Protected))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the first hero, in dictionary enumeration order, whose log holds a Protected health
	/// record naming hero as Protector; null if there is none.
	/// </summary>
	public Hero FindProtectedTarget(Hero hero)
	{
		foreach (KeyValuePair<Hero, CastResult> kv in results)
		{
			if (results[kv.Key].Changes.Exists(x => x.HealthData != null && x.HealthData.Type == Hero.HealthModifierType.Protected && x.HealthData.Protector == hero))
				return kv.Key;
		}
		return null;
	}

	public bool HasAddEffect(Hero hero)
	{
		if (results.ContainsKey(hero))
		{
			if (results[hero].Changes.Exists(x => x.EffectAdded != null))
				return true;
		}

		return false;
	}

	public bool HasRemoveEffect(Hero hero)
	{
		if (results.ContainsKey(hero))
		{
			if (results[hero].Changes.Exists(x => x.EffectRemoved != null))
				return true;
		}

		return false;
	}
	
	public bool HasModifiyEffect(Hero hero)
	{
		if (results.ContainsKey(hero))
		{
			if (results[hero].Changes.Exists(x => x.EffectModified != null))
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Only added effects, removed effects and health changes count; modifications, misses, energy
	/// and ready changes are ignored.
	/// </summary>
	public bool HasNoChange(Hero hero)
	{
		return !HasAddEffect(hero) && !HasRemoveEffect(hero) && !HasHealthChange(hero);
	}

	/// <summary>
	/// Sums every logged energy delta for hero; a hero with no entry gives 0. For example, entries
	/// of +2 and -1 give 1.
	/// </summary>
	public int EnergyChange(Hero hero)
	{
		int energyChange = 0;
		if (results.ContainsKey(hero))
		{
			CastResult result = results[hero];
			foreach (CastInfo info in result.Changes)
			{
				energyChange += info.EnergyChange;
			}

			return energyChange;
		}
		return energyChange;
	}

	public float ReadyChange(Hero hero)
	{
		float readyChange = 0;
		if (results.ContainsKey(hero))
		{
			CastResult result = results[hero];
			foreach (CastInfo info in result.Changes)
			{
				readyChange += info.ReadyChange;
			}
			return readyChange;
		}
		return readyChange;
	}

	/// <summary>
	/// True if any entry for hero was logged as a spell target; PlayTarget uses this to decide
	/// whether to spawn the hero's queued effects and particles.
	/// </summary>
	public bool IsSpellTarget(Hero hero)
	{
		if (results.ContainsKey(hero))
		{
			CastResult result = results[hero];
			foreach (CastInfo info in result.Changes)
			{
				if (info.IsSpellTarget)
					return true;
			}

			return false;
		}
		return false;
	}

	/// <summary>
	/// Rolls at most once per target per cast. The multiplier starts at 1.0 and is adjusted by
	/// every accuracy bonus on the caster's passives, buffs and debuffs, then by every evasion
	/// bonus on the target's, in that order.
	/// </summary>
	public bool IsCastHit(Hero caster, Hero target, float chance = 1.0f)
	{
		if (!results.ContainsKey(target))
			results[target] = new CastResult();

		if (results[target].Accuracy == AccuracyState.None)
		{
			float multiplier = 1.0f;
			for (int i = 0; i < caster.PassiveBuffs.Count; ++i)
			{
				BaseEffect eff = caster.PassiveBuffs[i];
				eff.AddBonusAccuracy(this, ref multiplier);
			}

			for (int i = 0; i < caster.CurrentBuffs.Count; ++i)
			{
				BaseEffect eff = caster.CurrentBuffs[i];
				eff.AddBonusAccuracy(this, ref multiplier);
			}

			for (int i = 0; i < caster.CurrentDebuffs.Count; ++i)
			{
				BaseEffect eff = caster.CurrentDebuffs[i];
				eff.AddBonusAccuracy(this, ref multiplier);
			}

			for (int i = 0; i < target.PassiveBuffs.Count; ++i)
			{
				BaseEffect eff = target.PassiveBuffs[i];
				eff.AddBonusEvasion(this, ref multiplier);
			}

			for (int i = 0; i < target.CurrentBuffs.Count; ++i)
			{
				BaseEffect eff = target.CurrentBuffs[i];
				eff.AddBonusEvasion(this, ref multiplier);
			}

			for (int i = 0; i < target.CurrentDebuffs.Count; ++i)
			{
				BaseEffect eff = target.CurrentDebuffs[i];
				eff.AddBonusEvasion(this, ref multiplier);
			}

			// Negative values are clamped to 0. A chance above 1.0 is used as is and ignores the
			// multiplier; otherwise the two multiply. For example, chance 0.8 with multiplier 0.9
			// gives 0.72, while chance 1.5 stays 1.5.
			if (multiplier < 0)
				multiplier = 0;
			if (chance < 0)
				chance = 0;
			float finalChance = 1.0f;
			if (chance > 1.0f)
			{
				finalChance = chance;
			}
			else
			{
				finalChance = multiplier * chance;
			}

			bool isHit = GeneralUtils.IsInRandomRange(0.0f, 1.0f, finalChance);
			results[target].Accuracy = isHit ? AccuracyState.Hit : AccuracyState.Miss;
		}

		return results[target].Accuracy == AccuracyState.Hit;
	}

	/// <summary>
	/// Forces the cached accuracy for target, so a later IsCastHit returns it without rolling;
	/// setting None makes the next call roll again.
	/// </summary>
	public void SetCastHit(Hero target, AccuracyState state)
	{
		if (!results.ContainsKey(target))
			results[target] = new CastResult();

		results[target].Accuracy = state;
	}

	/// <summary>
	/// Scans the target's passives, then buffs, then debuffs, and stops at the first effect that
	/// reports immunity to effect.
	/// </summary>
	private bool IsImmuneToEffect(Hero caster, Hero target, BaseEffect effect)
	{
		for (int i = 0; i < target.PassiveBuffs.Count; ++i)
		{
			BaseEffect eff = target.PassiveBuffs[i];
			if (eff.IsImmuneToEffect(this, effect))
				return true;
		}

		for (int i = 0; i < target.CurrentBuffs.Count; ++i)
		{
			BaseEffect eff = target.CurrentBuffs[i];
			if (eff.IsImmuneToEffect(this, effect))
				return true;
		}

		for (int i = 0; i < target.CurrentDebuffs.Count; ++i)
		{
			BaseEffect eff = target.CurrentDebuffs[i];
			if (eff.IsImmuneToEffect(this, effect))
				return true;
		}

		return false;
	}

	#endregion

	#region Data Declaration

	public CharacterDataManager.SpellData spellData { get; private set; }
	public Hero                           spellCaster { get; protected set; }
	public Hero                           spellTarget { get; protected set; }

	public void SetCaster(Hero caster)
	{
		spellCaster = caster;
	}


	public void SetSpellData(CharacterDataManager.SpellData data)
	{
		spellData = data;
	}

	/// <summary>
	/// Binds the cast to caster, target and data, creates the CastEvent that SpellComplete later
	/// reports to DuelManager, then notifies listeners.
	/// </summary>
	public virtual void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		spellCaster   = caster;
		spellTarget   = target;
		spellData     = data;
		duelEvent     = new CastEvent(this);

		if (OnStateChangeComplete != null)
		{
			OnStateChangeComplete(this);
		}
	}

	public virtual void Tick()
	{
		if (OnStateChangeComplete != null)
		{
			OnStateChangeComplete(this);
		}
	}
	#endregion

	/// <summary>
	/// Restores the expected event count to its base value before a new round of playback;
	/// CreateEffect and PlayHeroAnimation only ever add to it.
	/// </summary>
	public void SetEventCount()
	{
		currentTotalEventCount = totalEventCount;
	}

	public virtual void EnqueueSelect(SpellBase spell, Hero caster, Hero target, CharacterDataManager.SpellData spellData)
	{

	}

	public virtual void EnqueueTick(BaseEffect effect)
	{

	}

	public virtual void Cast()
	{
		if (OnCast != null)
		{
			OnCast(this);
		}
	}

	/// <summary>
	/// Raises OnSpellComplete first, then removes the spell card and reports duelEvent to
	/// DuelManager.
	/// </summary>
	protected virtual void SpellComplete()
	{
		if (OnSpellComplete != null)
		{
			OnSpellComplete(this);
		}

		BanditsSingleton<DuelUIManager>.Instance.RemoveSpellCard();
		BanditsSingleton<DuelManager>.Instance.EventComplete(duelEvent);
	}

	/// <summary>
	/// Called once per finished effect or hero animation, and once more to cover the base count.
	/// For example, a base of 1 plus two effects and one hero animation needs four calls; the
	/// fourth triggers SpellComplete and the counter returns to 0.
	/// </summary>
	protected void EventComplete()
	{
		currentEventCount++;

		if (currentEventCount >= currentTotalEventCount)
		{
			SpellComplete();
			currentEventCount = 0;
		}
	}

	#region Animation API

	/// <summary>
	/// Live effect animations spawned by CreateEffect, kept so UpdateSpeed can retime them and
	/// OnEffectComplete can destroy them together.
	/// </summary>
	private List<SkeletonAnimation> effectAnimations = new List<SkeletonAnimation>();
	private List<Hero>       heroAnimations   = new List<Hero>();

	/// <summary>
	/// Re-applies the current duel speed to live effect animations; particles take the speed only
	/// when they are created.
	/// </summary>
	public virtual void UpdateSpeed()
	{
		foreach (SkeletonAnimation anim in effectAnimations)
		{
			anim.timeScale = BanditsSingleton<DuelManager>.Instance.DuelSpeedScale;
		}
	}

	/// <summary>
	/// Plays each logged hero once, then empties the log and both visual queues; queued visuals for
	/// heroes not played as spell targets are dropped here.
	/// </summary>
	protected void PlayStatusQueue()
	{
		foreach (KeyValuePair<Hero, CastResult> kv in results)
		{
			PlayTarget(kv.Key);
		}

		results.Clear();

		effectInfos.Clear();
		particleInfos.Clear();
	}

	/// <summary>
	/// Removes effect from whichever one of the hero's lists holds it, checking buffs, then
	/// debuffs, then passives.
	/// </summary>
	private void RemoveEffectFromState(Hero hero, BaseEffect effect)
	{
		if (hero.CurrentBuffs.Contains(effect))
		{
			hero.RemoveBuff(effect);
		}
		else if (hero.CurrentDebuffs.Contains(effect))
		{
			hero.RemoveDebuff(effect);
		}
		else if (hero.PassiveBuffs.Contains(effect))
		{
			hero.RemovePassive(effect);
		}
	}

	/// <summary>
	/// Spawns the named object at the hero's position plus offset and sets the Spine animation and
	/// skin on it.
	/// </summary>
	protected static SkeletonAnimation CreateHeroEffect(Hero target, string objName, string animationName, string skinName, Vector3 offset)
	{
		GameObject                   obj  = BanditsSingleton<DuelObjectSpawner>.Instance.CloneForName(objName);
		obj.transform.position = new Vector3(target.transform.position.x + offset.x, target.transform.position.y + offset.y, target.transform.position.z + offset.z);
		SkeletonAnimation anim = obj.transform.GetComponent<SkeletonAnimation>();
		anim.AnimationName = animationName;
		anim.skeleton.SetSkin(skinName);

		return anim;
	}

	protected static GameObject CreateHeroParticle(Hero target, string particleName, Vector3 offset)
	{
		GameObject obj = BanditsSingleton<DuelObjectSpawner>.Instance.CloneForName(particleName);
		obj.transform.position = new Vector3(target.transform.position.x + offset.x, target.transform.position.y + offset.y, target.transform.position.z + offset.z);
		return obj;
	}

	public void AddHitParticle(Hero target)
	{
		particleInfos.Add(new ParticleInfo(target, "DuelHitSmoke"));
	}

	/// <summary>
	/// Skipped when anim or skin is empty. Three animation names get a side-dependent offset:
	/// (34,-4,50) on the player side, otherwise (-24,-44,-50). Rage gets (0,0,50), and all other
	/// names use EffectInfo's own default.
	/// </summary>
	public void AddEffect(Hero target, string anim, string skin, string sfx)
	{
		if (anim != string.Empty && skin != string.Empty)
		{
			if ( anim == "defUp" || anim == "theLaw" || anim == "markHunt" )
			{
				Vector3 effectOffset = target.CurrentTeam.Position == TeamPosition.Player ? new Vector3(34, -4, 50) : new Vector3(-24, -44, -50);
				effectInfos.Add(new EffectInfo(target, anim, skin, sfx, effectOffset));
			}
			else if (anim == "rage")
			{
				effectInfos.Add(new EffectInfo(target, anim, skin, sfx, new Vector3(0, 0, 50)));
			}
			else
			{
				effectInfos.Add(new EffectInfo(target, anim, skin, sfx));
			}

		}
	}

	public void AddDamageEffect(Hero target, string anim = "debuff", string sfx = "")
	{
		effectInfos.Add(new EffectInfo(target, anim, "buff", sfx));
	}


	public void AddHealEffect(Hero target)
	{
		effectInfos.Add(new EffectInfo(target, "heal", "buff", "sfx_health_gain_short"));
	}

	/// <summary>
	/// Each effect adds one expected event. With autoDestroy it is also counted in effectCount, and
	/// its Spine Complete event drives OnEffectComplete.
	/// </summary>
	protected SkeletonAnimation CreateEffect(EffectInfo info, bool autoDestroy = true)
	{
		currentTotalEventCount++;
		SkeletonAnimation anim = CreateHeroEffect(info.target, info.effectObject, info.effectAnim, info.effectSkin, info.effectOffset);
		if (autoDestroy)
		{
			effectCount++;
			anim.state.Complete += OnEffectComplete;
		}
		anim.timeScale = BanditsSingleton<DuelManager>.Instance.DuelSpeedScale;
		effectAnimations.Add(anim);
		return anim;
	}

	private int effectCount = 0;
	/// <summary>
	/// Every completion counts one event. When the last auto-destroy effect finishes, all live
	/// effect animations are unsubscribed and destroyed together, including any created without
	/// autoDestroy.
	/// </summary>
	private void OnEffectComplete(AnimationState state, int trackIndex, int loopCount)
	{
		effectCount--;

		if (effectCount == 0)
		{
			foreach (SkeletonAnimation anim in effectAnimations)
			{
				anim.state.Complete -= OnEffectComplete;
				UnityEngine.Object.Destroy(anim.gameObject);
			}

			effectAnimations.Clear();
		}
		
		EventComplete();
	}

	/// <summary>
	/// Particle start speed is scaled by the duel speed. With autoDestroy the object is destroyed
	/// after its duration plus start lifetime, so 1 s and 0.5 s give 1.5 s; otherwise the caller
	/// owns it.
	/// </summary>
	protected ParticleSystem CreateParticle(ParticleInfo info, bool autoDestroy = true)
	{
		GameObject      obj         = CreateHeroParticle(info.target, info.particleObject, info.particleOffset);
		ParticleSystem  particleSys = obj.GetComponent<ParticleSystem>();
		particleSys.startSpeed *= BanditsSingleton<DuelManager>.Instance.DuelSpeedScale;
		particleSys.Play();

		if (autoDestroy)
			UnityEngine.Object.Destroy(obj, particleSys.duration + particleSys.startLifetime);

		return particleSys;
	}

	/// <summary>
	/// Adds one expected event and attaches the shared completion handler, plus any callbacks
	/// registered for this hero through AddAnimationCompleteCallback.
	/// </summary>
	protected void PlayHeroAnimation(Hero target, string anim)
	{
		currentTotalEventCount++;
		heroCount++;
		target.AddAnimationComplete(OnHeroAnimationComplete);

		if (AnimationCompleteDelegateList.ContainsKey(target))
		{
			var list = AnimationCompleteDelegateList[target];
			if (list != null)
			{
				for (int i = 0; i < list.Count; ++i)
				{
					target.AddAnimationComplete(list[i]);
				}
			}
		}


		target.ChangeAnimation(anim, false, false, false);

		heroAnimations.Add(target);
	}

	private int heroCount = 0;
	/// <summary>
	/// When every started hero animation has finished, detaches the shared handler and the
	/// registered callbacks from each hero and clears the callback map; each completion still
	/// counts one event.
	/// </summary>
	private void OnHeroAnimationComplete(AnimationState state, int trackIndex, int loopCount)
	{
		heroCount--;
		if (heroCount == 0)
		{
			foreach (Hero hero in heroAnimations)
			{
				hero.RemoveAnimationComplete(OnHeroAnimationComplete);

				if (AnimationCompleteDelegateList.ContainsKey(hero))
				{
					var list = AnimationCompleteDelegateList[hero];
					if (list != null)
					{
						for (int i = 0; i < list.Count; ++i)
						{
							hero.RemoveAnimationComplete(list[i]);
						}
					}
				}
			}

			heroAnimations.Clear();
			AnimationCompleteDelegateList.Clear();
		}

		EventComplete();
	}
	#endregion

	#region Play Transition
	/// <summary>
	/// Extra completion callbacks per hero, attached on the next PlayHeroAnimation for that hero
	/// and cleared once all hero animations finish.
	/// </summary>
	private Dictionary<Hero, List<AnimationState.CompleteDelegate>> AnimationCompleteDelegateList = new Dictionary<Hero, List<AnimationState.CompleteDelegate>>();

	/// <summary>
	/// Plays one hero's logged result in a fixed order: ready bar, energy, health, status icons and
	/// effect removal, reaction animation, then queued visuals.
	/// </summary>
	protected void PlayTarget(Hero target)
	{
		bool statusUpdated = false;
		bool statusChanged = false;

		if (!results.ContainsKey(target))
			return;

		CastResult result = results[target];

		if (result.IsProcessed)
			return;

		if (ReadyChange(target) != 0)
		{
			target.SetReady(target.CurrentReady);
		}

		foreach (CastInfo info in result.Changes)
		{
            // An energy gain flies a particle from EnergyTarget, or from this hero, into that
            // side's UI attractor; the particle isn't auto-destroyed because the attractor
            // receives it. A loss only refreshes that side's energy display.
            if (info.EnergyChange > 0)
			{
				Hero eTarget = info.EnergyTarget != null ? info.EnergyTarget : target;
				if (target.CurrentTeam.Position == TeamPosition.Player)
				{
					ParticleInfo p = new ParticleInfo(eTarget, "DuelEnergy");
					var particleSys = CreateParticle(p, false);

					BanditsSingleton<DuelUIManager>.Instance.particleAttractor.AddSystem(particleSys);
				}
				else if (target.CurrentTeam.Position == TeamPosition.Opponent)
				{
					ParticleInfo p = new ParticleInfo(eTarget, "DuelEnergyRight");
					var particleSys = CreateParticle(p, false);
					
					BanditsSingleton<DuelUIManager>.Instance.particleOppAttractor.AddSystem(particleSys);
				}
			}
			else if (info.EnergyChange < 0)
			{
				if (target.CurrentTeam.Position == TeamPosition.Player)
				{
					BanditsSingleton<DuelUIManager>.Instance.RefreshEnergy();
				}
				else if (target.CurrentTeam.Position == TeamPosition.Opponent)
				{
					BanditsSingleton<DuelUIManager>.Instance.RefreshOppEnergy();
				}
			}
		}

		// Health playbacks are queued and flushed before the status icons, so health and effects
		// play in separate status passes.
		foreach (CastInfo info in result.Changes)
		{
			if (info.HealthData != null)
			{
				target.AddHeatlhPlayback(info.HealthData);
				statusUpdated = true;
				statusChanged = true;
			}
		}

		if (statusUpdated)
		{
			target.UpdateHealthBar(true);
		}

		if (statusChanged)
		{
			target.FinishStatusQueue();
			target.PlayStatusQueue();
		}

		statusUpdated = false;
		statusChanged = false;

		// Only the first set field of each entry is handled. Removed effects leave the hero's
		// lists here, during playback, not when ResultRemoveEffect ran.
		foreach (CastInfo info in result.Changes)
		{
			if (info.EffectAdded != null)
			{
				target.statusBar.AddEffect(info.EffectAdded);
				statusChanged = true;
			}
			else if (info.EffectModified != null)
			{
				target.statusBar.ModifyEffect(info.EffectModified);
				statusChanged = true;
			}
			else if (info.EffectRemoved != null)
			{
				target.statusBar.RemoveEffect(info.EffectRemoved);
				statusChanged = true;
				RemoveEffectFromState(target, info.EffectRemoved);
			}
			else if (info.EffectMissed != null)
			{
				target.statusBar.MissEffect(info.EffectMissed);
				statusChanged = true;
			}
			else if (info.MissGeneral)
			{
				target.statusBar.MissGeneral();
				statusChanged = true;
			}
            else if (String.IsNullOrEmpty(info.ModifyGeneral) == false)
            {
                target.statusBar.ModifyGeneral(info.ModifyGeneral);
                statusChanged = true;
            }
        }

		if (statusUpdated)
			target.UpdateHealthBar(true);

		if (statusChanged)
		{
			target.FinishStatusQueue();
			target.PlayStatusQueue();
		}

		// A missed target gets no reaction animation. Otherwise, a hero whose shown health has
		// dropped to 0 or below plays the knockout animation with delayed audio. If not,
		// targetAnimation plays for ready, add-effect or health changes, and a removal on its own
		// resets the hero's animation.
		if (result.Accuracy != AccuracyState.Miss)
		{
			if (HasHealthChange(target) && target.CurrentUIHealth <= 0)
			{
				PlayHeroAnimation(target, knockOutAnimation);
				S13Audio.AudioManager.Instance.PlayAudioDelayed("sfx_anim_knocked_out", 0.25f);
			}
			else
			{
				if ((ReadyChange(target) != 0 
					|| HasAddEffect(target) 
					|| HasHealthChange(target))
					&& !String.IsNullOrEmpty(targetAnimation))
				{
					PlayHeroAnimation(target, targetAnimation);
				}
				else if (HasRemoveEffect(target))
				{
					target.ResetAnimation();
				}
			}
		}
		
		// Only heroes logged as spell targets get their queued effects and particles.
		if (IsSpellTarget(target))
		{
			PlayTargetEffect(target);
		}

		result.IsProcessed = true;
	}

	/// <summary>
	/// Each queued effect for this hero is spawned with autoDestroy, so each adds an expected
	/// event, and its sound plays unless sfx is empty. Particles add no events.
	/// </summary>
	private void PlayTargetEffect(Hero target)
	{
		List<EffectInfo> effs = effectInfos.FindAll(x => x.target == target);
		foreach (EffectInfo info in effs)
		{
			CreateEffect(info);
            if (info.sfx != String.Empty)
            {
                AudioManager.Instance.PlayAudio(info.sfx);
            }
        }

		List<ParticleInfo> prs = particleInfos.FindAll(x => x.target == target);
		foreach (ParticleInfo info in prs)
		{
			CreateParticle(info);
		}
	}
	
	/// <summary>
	/// Callbacks stay registered until the next full set of hero animations completes.
	/// </summary>
	public void AddAnimationCompleteCallback(Hero target, AnimationState.CompleteDelegate callback)
	{
		if (!AnimationCompleteDelegateList.ContainsKey(target))
		{
			AnimationCompleteDelegateList[target] = new List<AnimationState.CompleteDelegate>();
		}

		AnimationCompleteDelegateList[target].Add(callback);
	}
	#endregion

	/// <summary>
	/// Subclasses override this to return their own type; the base returns a copy made by the copy
	/// constructor.
	/// </summary>
	public virtual BaseCastable Clone()
	{
		return new BaseCastable(this);
	}
}
