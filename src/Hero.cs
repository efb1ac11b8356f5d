/*
 * Runs one combatant in a duel as a Unity component. It keeps only presentation state: animations,
 * the health bar, the HUD, the status bar and a queue of health changes still to show. Battle
 * state lives in the per-hero record returned by DuelManager.Get(this), so health, ready and the
 * three effect lists are read and written through it. SetData needs CurrentTeam and the UI
 * references assigned first, and it must run before the animation and passive setup, which read
 * HeroData. Each health change passes through ChangeHealth, which calls effect hooks before and
 * after the clamp, then on the caster's side, then on allies; the UI catches up later through
 * AddHeatlhPlayback and UpdateHealthBar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Spine;

/// <summary>
/// Unity adds a HeroButton when this component is added, so the GetComponent call in Start finds
/// one.
/// </summary>
[RequireComponent(typeof(HeroButton))]
public class Hero : Actor
{
	/// <summary>
	/// ResetAnimation picks a clip from this state; UpdateHealthBar moves it to Knockout when shown
	/// health reaches zero and back to Idle on revival.
	/// </summary>
	public enum AnimationState
	{
		Idle = 0,
		Knockout
	}
	
	/// <summary>
	/// Chooses which hook the three Notify helpers call on each effect.
	/// </summary>
	public enum HealthModifier
	{
		DirectDamage = 0,
		DamageOverTime,
		Heal,
		HealOverTime
	}
	
	/// <summary>
	/// Block and Miss leave health untouched; HasHealthChange sends them to the OnNoHealthChange
	/// path of ChangeHealth.
	/// </summary>
	public enum HealthModifierType
	{
		None = 0,
		Critical,
		Block,
		Miss,
		Protected
	}
	
	public enum Lane
	{
		Left = 0,
		Middle,
		Right,
		Extra,
		None,
		Front
	}
	
	/// <summary>
	/// One health event, passed by reference to every hook. ChangeHealth reads Delta only after the
	/// pre-change hooks have run, so any Delta a pre-hook writes is the amount applied.
	/// </summary>
	public class HealthModifierData
	{
		public Hero Target;
		public HealthModifier Modifier;
		public HealthModifierType Type;
		/// <summary>
		/// Written by ChangeHealth after clamping; UpdateHealthBar shows this value when it replays
		/// the event.
		/// </summary>
		public int TargetHP;
		/// <summary>
		/// Added to CurrentHealth, so damage must be negative. Example: health 500 and Delta -120
		/// gives 380.
		/// </summary>
		public int Delta;
		public float Strength;
		public float FactionBonus;
		public Hero Protector;
		public BaseCastable CastSpell;
		
		public HealthModifierData(Hero target, int delta, HealthModifier modifier, HealthModifierType type = HealthModifierType.None, float strength = 1f, float factionBonus = 0f, Hero protector = null)
		{
			Target = target;
			Delta = delta;
			Modifier = modifier;
			Type = type;
			Strength = strength;
			FactionBonus = factionBonus;
			Protector = protector;
		}
		
		/// <summary>
		/// True for None, Critical and Protected; false for Block and Miss.
		/// </summary>
		public bool HasHealthChange { get { return Type == HealthModifierType.None || Type == HealthModifierType.Critical || Type == HealthModifierType.Protected; } }
	}

	/// <summary>
	/// Value of a full ready bar; SetReady divides by it to give the HUD a 0 to 1 fraction.
	/// </summary>
	public const float MaxReady = 100f;
	/// <summary>
	/// Factor applied to Speed in IncrementReadyBar.
	/// </summary>
	public const float SpeedStatScale = 0.5f;

	public Team CurrentTeam;
	public Lane CurrentLane;
	public string HeroClass;
	public CharacterDataManager.Tier HeroTier;
	/// <summary>
	/// Base maximum before effects; the MaxHealth getter adjusts a copy of it and never changes
	/// this field.
	/// </summary>
	private int _MaxHealth = 0;
	
	public HealthBar healthBar;
	public GameObject marker;
	public StatusBar statusBar;
	public HeroHUD heroHud;
	
	public string CustomIdleSuffix;

	/// <summary>
	/// FIFO queue of events waiting to be shown. Each UpdateHealthBar call consumes one entry, so
	/// the bar steps through intermediate values instead of jumping to the final health.
	/// </summary>
	private List<HealthModifierData> HealthBarTargets = new List<HealthModifierData>();

	private bool createAnimation = false;
	
	/// <summary>
	/// Passes the base value through passive, buff and debuff effects in that order. The first
	/// effect that returns true ends the search with the value as it stands. Example: base 1000, a
	/// passive raises it to 1200 and returns false, then a buff sets 600 and returns true; the
	/// result is 600 and debuffs are not consulted.
	/// </summary>
	public int MaxHealth
	{
		get
		{
			int max = _MaxHealth;

			for(int i=0; i<PassiveBuffs.Count; i++)
			{
				BaseEffect buff = PassiveBuffs[i];

				if(buff.AdjustMaxHealth(ref max))
				{
					return max;
				}
			}

			for(int i=0; i<CurrentBuffs.Count; i++)
			{
				BaseEffect buff = CurrentBuffs[i];

				if(buff.AdjustMaxHealth(ref max))
				{
					return max;
				}
			}

			for(int i=0; i<CurrentDebuffs.Count; i++)
			{
				BaseEffect debuff = CurrentDebuffs[i];

				if(debuff.AdjustMaxHealth(ref max))
				{
					return max;
				}
			}

			return max;
		}
		private set
		{
			_MaxHealth = value;
		}
	}
	/// <summary>
	/// Health as displayed; it can lag behind CurrentHealth while queued events are replayed.
	/// </summary>
	public int CurrentUIHealth { get; private set; }
	public float CurrentUIReady { get; private set; }

	public AnimationState CurrentAnimationState { get; set; }
	public bool ResetAnimationOnComplete { get; set; }

	public CharacterDataManager.HeroData HeroData { get; private set; }
	public DuelHeroProfile DuelProfile { get; private set; }

	/// <summary>
	/// Stored in the duel record, not on the component; every read and write goes through
	/// DuelManager.Get(this).
	/// </summary>
	public int CurrentHealth
	{
		get { return DuelManager.Get(this).CurrentHealth; }
		set { DuelManager.Get(this).CurrentHealth = value; }
	}

	public float CurrentReady
	{
		get { return DuelManager.Get(this).CurrentReady; }
		set { DuelManager.Get(this).CurrentReady = value; }
	}

	public List<BaseEffect> CurrentBuffs
	{
		get { return DuelManager.Get(this).CurrentBuffs; }
	}

	public List<BaseEffect> CurrentDebuffs
	{
		get { return DuelManager.Get(this).CurrentDebuffs; }
	}

	public List<BaseEffect> PassiveBuffs
	{
		get { return DuelManager.Get(this).PassiveBuffs; }
	}

	/// <summary>
	/// These calculations are delegated to the duel record. Results are keyed by hero, one entry
	/// per hit target.
	/// </summary>
	public Dictionary<Hero, HealthModifierData> GetFinalAttack(BaseCastable castSpell, Hero target, float extraDamage = 0f, float chance = 1f, bool useDefense = false, float customCritTo = -1f, float customDamage = 0f)
	{
		return DuelManager.Get(this).GetFinalAttack(castSpell, target, extraDamage, chance, useDefense, customCritTo, customDamage);
	}

	public Dictionary<Hero, HealthModifierData> GetFinalAttacks(BaseCastable castSpell, List<Hero> targets, float extraDamage = 0f, float chance = 1f, bool useDefense = false, float customCritTo = -1f, float customDamage = 0f)
	{
		return DuelManager.Get(this).GetFinalAttacks(castSpell, targets, extraDamage, chance, useDefense, customCritTo, customDamage);
	}

	public HealthModifierData GetFinalDoT(BaseCastable castSpell, Hero target)
	{
		return DuelManager.Get(this).GetFinalDoT(castSpell, target, true);
	}

	public HealthModifierData GetFinalHoT(BaseCastable castSpell, Hero target)
	{
		return DuelManager.Get(this).GetFinalHoT(castSpell, target, true);
	}

	public HealthModifierData GetFinalHeal(BaseCastable castSpell, Hero target)
	{
		return DuelManager.Get(this).GetFinalHeal(castSpell, target);
	}

	public float OnSelectAbility(BaseCastable castSpell)
	{
		return DuelManager.Get(this).OnSelectAbility(castSpell);
	}

	/// <summary>
	/// Counts matching effects across all three lists; an effect present in two lists is counted
	/// twice.
	/// </summary>
	public int StatusCount(BaseCastable.Status status)
	{
		int total = CurrentBuffs.FindAll(x => x.HasStatus(status)).Count;
		total += CurrentDebuffs.FindAll(x => x.HasStatus(status)).Count;
		total += PassiveBuffs.FindAll(x => x.HasStatus(status)).Count;
		return total;
	}

	public bool HasStatus(BaseCastable.Status status)
	{
		return DuelManager.Get(this).HasStatus(status);
	}

	public bool IsStun()
	{
		return DuelManager.Get(this).IsStun();
	}

	public bool IsConfuse()
	{
		return DuelManager.Get(this).IsConfuse();
	}

	public bool IsStealth()
	{
		return DuelManager.Get(this).IsStealth();
	}

	public bool IsIsolate()
	{
		return DuelManager.Get(this).IsIsolate();
	}

	public bool IsTaunt()
	{
		return DuelManager.Get(this).IsTaunt();
	}

	public bool IsPoison()
	{
		return DuelManager.Get(this).IsPoison();
	}

	public bool IsMark()
	{
		return DuelManager.Get(this).IsMark();
	}

	public bool IsSilence()
	{
		return DuelManager.Get(this).IsSilence();
	}

	public bool IsSleep()
	{
		return DuelManager.Get(this).IsSleep();
	}

	public bool IsBlind()
	{
		return DuelManager.Get(this).IsBlind();
	}

	public bool IsCover()
	{
		return DuelManager.Get(this).IsCover();
	}

	public bool IsReflect()
	{
		return DuelManager.Get(this).IsReflect();
	}

	public bool IsCritical()
	{
		return DuelManager.Get(this).IsCritical();
	}

	public bool IsLockOn()
	{
		return DuelManager.Get(this).IsLockOn();
	}

	public bool IsGuardian()
	{
		return DuelManager.Get(this).IsGuardian();
	}
	
	public HeroButton HeroButton { get; private set; }
	
	protected override void Start()
	{
		base.Start();

		HeroButton = GetComponent<HeroButton>();
	}
	
	/// <summary>
	/// Requires CurrentTeam, statusBar, healthBar and heroHud to be set beforehand. It rebuilds
	/// everything from the profile: stats, facing, full or carried-over health, UI, a random ready
	/// value and an empty effect set.
	/// </summary>
	public void SetData(DuelHeroProfile duelProfile)
	{
		CustomIdleSuffix = string.Empty;

		DuelProfile = duelProfile;
		
		HeroClass = duelProfile.HeroProfile.HeroClass;
		HeroTier = duelProfile.HeroProfile.HeroTier;
		HeroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(duelProfile.Hero);
		
		// The player side faces right and the opponent left.
		if(CurrentTeam.Position == TeamPosition.Player)
		{
			CurrentDirection = Direction.Right;
		}
		else
		{
			CurrentDirection = Direction.Left;
		}
		
		MaxHealth = HeroData.Health(DuelProfile.HeroProfile);
		
		if(BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.PvP && BanditsSingleton<GameManager>.Instance.PvPBonusHealth && CurrentTeam.Controller == TeamController.Human)
		{
			// The config value is a percentage parsed with the invariant culture and truncated to
			// int. Example: max 1000 with a value of 15 gives 1000 * 1.15 = 1150.
			MaxHealth = (int)(MaxHealth * (1f + float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("PvPBonusHealth"), CultureInfo.InvariantCulture) / 100f));
		}
		
		// Full health is set first; the campaign branch below may lower it to the saved region
		// value.
		CurrentHealth = MaxHealth;
		CurrentUIHealth = MaxHealth;
		
		if(BanditsSingleton<GameManager>.Instance.CampaignData != null && BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.Campaign && CurrentTeam.Controller == TeamController.Human)
		{
			RegionProgress.HealthState healthState = BanditsSingleton<PlayerManager>.Instance.FindHealthState(DuelProfile.HeroProfile);
			// Heroes with no saved state keep full health.
			if(healthState != null)
			{
				CurrentHealth = healthState.RegionHealth;
				CurrentUIHealth = healthState.RegionHealth;
			}
		}

		CurrentAnimationState = AnimationState.Idle;
		
		ShowMarker(false);
		
		statusBar.SetData(this);
		statusBar.Clear();

		ShowHud(true);
		
		// Drops any knockout subscription left from earlier, so the HUD is not hidden later. If
		// the carried-over health is 0, the UpdateHealthBar call below subscribes again and sets
		// Knockout.
		healthBar.OnHealthBarComplete -= HandleHealthEmptyComplete;
		UpdateHealthBar(false);
		
		// Each hero starts somewhere in [0, 50] of the 100-point ready bar.
		SetReady(UnityEngine.Random.Range(0f, Hero.MaxReady / 2));

		heroHud.SetData(DuelProfile.HeroProfile, CurrentTeam.Position);
		
		// With a null spell, each active effect records its own removal and enqueues its own
		// event.
		RemoveAllEffects(null);
	}
	
	/// <summary>
	/// Spawns either the character rig or the mount rig, chosen by IsMount, and deletes the other
	/// one. FinishAnimationSetup runs from the matching load callback, not here.
	/// </summary>
	public void CreateAnimation()
	{
		if(!IsMount)
		{
			ActorType = Type.Character;
			
			CharacterAnimation.loadedDelegate += OnCharacterLoaded;
			CharacterAnimation.SpawnHeroAnimation(HeroClass, HeroTier, "battleIdle");
			
			MountAnimation.DeleteAnimations();
		}
		else
		{
			ActorType = Type.Mount;
			
			MountAnimation.loadedDelegate += OnMountLoaded;
			MountAnimation.SpawnAnimation(HeroClass, HeroClass.ToLower());
			
			CharacterAnimation.DeleteAnimations();
		}
	}
	
	private void OnCharacterLoaded()
	{
		// Unsubscribes first, so a later load on the same rig does not run the setup twice.
		CharacterAnimation.loadedDelegate -= OnCharacterLoaded;
		CharacterAnimation.FrontAnimation.Reset();
		CharacterAnimation.BackAnimation.Reset();
		FinishAnimationSetup();
	}
	
	private void OnMountLoaded()
	{
		MountAnimation.loadedDelegate -= OnMountLoaded;
		FinishAnimationSetup();
	}
	
	/// <summary>
	/// Remove before Add keeps exactly one completion handler, even when this runs more than once.
	/// </summary>
	public void FinishAnimationSetup()
	{
		FaceDirection(CurrentDirection);
		
		RemoveAnimationComplete(OnAnimationComplete);
		AddAnimationComplete(OnAnimationComplete);
		
		ResetAnimation();
	}

	public bool IsMount
	{
		// A hero with no Skin, or with no HeroData yet (before SetData), is treated as a mount.
		get { return HeroData == null || string.IsNullOrEmpty(HeroData.Skin); }
	}
	
	/// <summary>
	/// Does nothing for a knocked-out hero. With no caller, each passive spell is selected at once;
	/// with a caller, it is queued behind that spell. The team mount's passive is always selected
	/// at once.
	/// </summary>
	public void SetupPassive(SpellBase caller = null)
	{
		if(CurrentHealth > 0)
		{
			List<CharacterDataManager.SpellData> passiveSpells = HeroData.Spells.FindAll(x => x.IsPassive);
			
			foreach(CharacterDataManager.SpellData spell in passiveSpells)
			{
				SpellBase baseSpell = (SpellBase)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(spell, this);

				if(caller == null)
				{
					baseSpell.Select(this, this, spell);
				}
				else
				{
					caller.EnqueueSelect(baseSpell, this, this, spell);
				}
			}
			
			MountDataManager.MountData mountData = BanditsSingleton<MountDataManager>.Instance.GameMounts.Find(x => x.ID == CurrentTeam.MountID);
			if(mountData != null && mountData.SpellData.IsPassive)
			{
				BaseCastable mountSpell = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(mountData.SpellData, this);
				mountSpell.Select(this, this, mountData.SpellData);
			}
		}
	}

	/// <summary>
	/// Frames per second used to turn seconds into frame steps in IncrementReadyBar.
	/// </summary>
	public static float targetFPS = 30f;
	
	public void UpdateSpeed()
	{
		ScaleTime(BanditsSingleton<DuelManager>.Instance.DuelSpeedScale);
	}

	void OnDestroy()
	{
		RemoveAnimationComplete(OnAnimationComplete);
	}
	
	/// <summary>
	/// A non-looping clip sets ResetAnimationOnComplete, so the next completion returns to the clip
	/// for the current state. The duel speed scale is reapplied after every completion.
	/// </summary>
	void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if(ResetAnimationOnComplete)
		{
			ResetAnimationOnComplete = false;
			ResetAnimation();
		}

		UpdateSpeed();
	}

	public override void ChangeAnimation(string animationName, bool looping = true, bool returnCharacterToIdle = false, bool returnMountToIdle = false)
	{
		base.ChangeAnimation(animationName, looping, returnCharacterToIdle, returnMountToIdle);
		
		if(!looping)
		{
			// Only one-shot clips arm the reset; looping clips keep playing.
			ResetAnimationOnComplete = true;
		}
	}
	
	/// <summary>
	/// Order matters. Effects on this hero get pre-hooks, which may rewrite data, then the delta is
	/// applied and clamped, then post-hooks run. After that, the caster's side and then this hero's
	/// allies are notified. Misses and blocks skip straight to OnNoHealthChange.
	/// </summary>
	public void ChangeHealth(HealthModifierData data, bool isSpellTarget = true)
	{
		if(data.HasHealthChange)
		{
			// Passives are walked over a copy. The index loops for buffs and debuffs re-read Count
			// on each pass, so effects appended during them are also notified.
			foreach(BaseEffect passive in PassiveBuffs.ToArray())
			{
				NotifyEffectPreHealthChange(passive, data);
			}

			for(int i=0; i<CurrentBuffs.Count; i++)
			{
				BaseEffect buff = CurrentBuffs[i];
				NotifyEffectPreHealthChange(buff, data);
			}

			for(int i=0; i<CurrentDebuffs.Count; i++)
			{
				BaseEffect debuff = CurrentDebuffs[i];
				NotifyEffectPreHealthChange(debuff, data);
			}

			CurrentHealth += data.Delta;
			// The clamp uses MaxHealth with effects applied. Example: health 80 with Delta -120
			// gives -40, clamped to 0.
			CurrentHealth = Mathf.Clamp(CurrentHealth, 0, MaxHealth);
			// Records the clamped value so UpdateHealthBar can replay this step later.
			data.TargetHP = CurrentHealth;
			
			foreach(BaseEffect passive in PassiveBuffs.ToArray())
			{
				NotifyEffectOnHealthChange(passive, data);
			}
			
			foreach(BaseEffect buff in CurrentBuffs.ToArray())
			{
				NotifyEffectOnHealthChange(buff, data);
			}
			
			foreach(BaseEffect debuff in CurrentDebuffs.ToArray())
			{
				NotifyEffectOnHealthChange(debuff, data);
			}
			
			// Metrics, knockout cleanup and quest progress are skipped in simulations.
			if(BanditsSingleton<DuelManager>.Instance.State.IsSimulation == false)
			{
				BanditsSingleton<DuelMetric>.Instance.HealthChange(this, CurrentHealth);
				
				if(CurrentHealth == 0)
				{
					// On knockout, the killing spell removes every active effect from this hero.
					RemoveAllEffects(data.CastSpell, isSpellTarget);
					
					if(CurrentTeam == BanditsSingleton<DuelManager>.Instance.opponentTeam)
					{
						BanditsSingleton<PlayerManager>.Instance.AddQuestProgressAny("KillCharacter", HeroData.ClassData.Character.Name, 1);
					}
				}
			}
		}
		else
		{
			// These loops enumerate the live lists, so OnNoHealthChange hooks must not add or
			// remove effects on this hero.
			foreach(BaseEffect passive in PassiveBuffs)
			{
				passive.OnNoHealthChange(data);
			}
			
			foreach(BaseEffect buff in CurrentBuffs)
			{
				buff.OnNoHealthChange(data);
			}
			
			foreach(BaseEffect debuff in CurrentDebuffs)
			{
				debuff.OnNoHealthChange(data);
			}
		}
		
		// The caster side is notified for hits and for misses or blocks alike.
		BroadcastAttackToCasterTeam(data);


		// Allies are notified whatever their health, unlike BroadcastAttackToCasterTeam, which
		// skips knocked-out allies.
		foreach(Hero hero in CurrentTeam.Heroes)
		{
			if(hero != this)
			{
				foreach(BaseEffect passive in hero.PassiveBuffs.ToArray())
				{
					NotifyEffectOnAllyHealthChange(passive, data);
				}
				
				for(int i=0; i<hero.CurrentBuffs.Count; i++)
				{
					BaseEffect buff = hero.CurrentBuffs[i];
					NotifyEffectOnAllyHealthChange(buff, data);
				}
				
				for(int i=0; i<hero.CurrentDebuffs.Count; i++)
				{
					BaseEffect debuff = hero.CurrentDebuffs[i];
					NotifyEffectOnAllyHealthChange(debuff, data);
				}
			}
		}
		
		// An opponent hero knocked out by a spell queues a treasure drop behind that spell, with
		// the same caster and this hero as target. This check does not look at the simulation
		// flag.
		if(CurrentHealth <= 0 && CurrentTeam.Position == TeamPosition.Opponent && data.CastSpell != null)
		{
			CharacterDataManager.SpellData treasureDropData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("DropTreasure");
			SpellStealItem treasureDrop = (SpellStealItem)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(treasureDropData, data.CastSpell.spellCaster);
			treasureDrop.IsDropOnKO = true;
			
			data.CastSpell.EnqueueSelect(treasureDrop, data.CastSpell.spellCaster, this, treasureDropData);
		}
	}

	/// <summary>
	/// Queues the event for the health bar and shows its notification; UpdateHealthBar later
	/// consumes the event.
	/// </summary>
	public void AddHeatlhPlayback(HealthModifierData data)
	{
		HealthBarTargets.Add(data);
		statusBar.AddHealthNoficiation(data);
	}

	/// <summary>
	/// The three Notify helpers map the modifier kind to one hook each and call nothing for other
	/// values.
	/// </summary>
	void NotifyEffectPreHealthChange(BaseEffect e, HealthModifierData data)
	{
		if(data.Modifier == HealthModifier.DirectDamage)
		{
			e.PreTakenDirectDamage(data);
		}
		else if(data.Modifier == HealthModifier.DamageOverTime)
		{
			e.PreTakenDamageOverTime(data);
		}
		else if(data.Modifier == HealthModifier.Heal)
		{
			e.PreTakenHeal(data);
		}
		else if(data.Modifier == HealthModifier.HealOverTime)
		{
			e.PreTakenHealOverTime(data);
		}
	}

	void NotifyEffectOnHealthChange(BaseEffect e, HealthModifierData data)
	{
		if(data.Modifier == HealthModifier.DirectDamage)
		{
			e.OnTakenDirectDamage(data);
		}
		else if(data.Modifier == HealthModifier.DamageOverTime)
		{
			e.OnTakenDamageOverTime(data);
		}
		else if(data.Modifier == HealthModifier.Heal)
		{
			e.OnTakenHeal(data);
		}
		else if(data.Modifier == HealthModifier.HealOverTime)
		{
			e.OnTakenHealOverTime(data);
		}
	}

	void NotifyEffectOnAllyHealthChange(BaseEffect e, HealthModifierData data)
	{
		if(data.Modifier == HealthModifier.DirectDamage)
		{
			e.OnAllyTakenDirectDamage(data);
		}
		else if(data.Modifier == HealthModifier.DamageOverTime)
		{
			e.OnAllyTakenDamageOverTime(data);
		}
		else if(data.Modifier == HealthModifier.Heal)
		{
			e.OnAllyTakenHeal(data);
		}
		else if(data.Modifier == HealthModifier.HealOverTime)
		{
			e.OnAllyTakenHealOverTime(data);
		}
	}
	
	/// <summary>
	/// Does nothing without a spell. The caster's own effects get OnAttackComplete and the caster's
	/// living teammates get OnAllyAttackComplete. The caster's team may not be the target's team.
	/// </summary>
	void BroadcastAttackToCasterTeam(HealthModifierData modData)
	{
		if (modData.CastSpell == null)
			return;

		for(int i=0; i<modData.CastSpell.spellCaster.PassiveBuffs.Count; i++)
		{
			BaseEffect buff = modData.CastSpell.spellCaster.PassiveBuffs[i];
			buff.OnAttackComplete(modData);
		}
		
		for(int i=0; i<modData.CastSpell.spellCaster.CurrentBuffs.Count; i++)
		{
			BaseEffect buff = modData.CastSpell.spellCaster.CurrentBuffs[i];
			buff.OnAttackComplete(modData);
		}
		
		for(int i=0; i<modData.CastSpell.spellCaster.CurrentDebuffs.Count; i++)
		{
			BaseEffect debuff = modData.CastSpell.spellCaster.CurrentDebuffs[i];
			debuff.OnAttackComplete(modData);
		}
		
		foreach(Hero hero in modData.CastSpell.spellCaster.CurrentTeam.Heroes)
		{
			if(hero.CurrentHealth > 0 && hero != modData.CastSpell.spellCaster)
			{
				for(int i=0; i<hero.PassiveBuffs.Count; i++)
				{
					BaseEffect buff = hero.PassiveBuffs[i];
					buff.OnAllyAttackComplete(modData);
				}
				
				for(int i=0; i<hero.CurrentBuffs.Count; i++)
				{
					BaseEffect buff = hero.CurrentBuffs[i];
					buff.OnAllyAttackComplete(modData);
				}
				
				for(int i=0; i<hero.CurrentDebuffs.Count; i++)
				{
					BaseEffect debuff = hero.CurrentDebuffs[i];
					debuff.OnAllyAttackComplete(modData);
				}
			}
		}
	}
	
	void BroadcastAttackToAlly(BaseCastable castSpell, Hero caster, Hero target, HealthModifierData modData)
	{
		
	}
	
	/// <summary>
	/// Shows the oldest queued event, or the real health when the queue is empty, and handles
	/// knockout and revival transitions. Example: health 100 and two hits of -30 queued with
	/// TargetHP 70 and 40 show 70, then 40, then CurrentHealth.
	/// </summary>
	public int UpdateHealthBar(bool animate = true)
	{
		int previousHealth = CurrentUIHealth;
		CurrentUIHealth = CurrentHealth;

		if(HealthBarTargets.Count > 0)
		{
			if(HealthBarTargets[0].HasHealthChange)
			{
				// A queued miss or block is not replayed as its own value; the bar shows current
				// real health.
				CurrentUIHealth = HealthBarTargets[0].TargetHP;
			}

			HealthBarTargets.RemoveAt(0);
		}

		// A knockout switches to the knockout clip, empties the ready bar and hides the HUD once
		// the bar animation finishes.
		if(CurrentUIHealth <= 0)
		{
			CurrentAnimationState = AnimationState.Knockout;
			ResetAnimation();
			
			ResetReady();
			
			healthBar.OnHealthBarComplete += HandleHealthEmptyComplete;
		}
		else if(CurrentUIHealth > 0 && previousHealth <= 0)
		{
			CurrentAnimationState = AnimationState.Idle;
			ShowHud(true);
			
			ResetReady();
		}
		
		healthBar.SetTargetHealth(CurrentUIHealth, MaxHealth, animate);
		
		return CurrentUIHealth;
	}
	
	/// <summary>
	/// One-shot handler: unsubscribes itself before hiding the HUD.
	/// </summary>
	private void HandleHealthEmptyComplete()
	{
		healthBar.OnHealthBarComplete -= HandleHealthEmptyComplete;
		
		ShowHud(false);
	}
	
	public void SetReady(float currentReady)
	{
		// Logical ready and displayed ready are always set together here.
		CurrentUIReady = CurrentReady = currentReady;
		heroHud.SetReady(CurrentUIReady / Hero.MaxReady);
	}

	/// <summary>
	/// Adds Speed * 0.5 * frames / TimeModifier and clamps at 100. It returns the amount before
	/// clamping minus 100, which is negative while the bar is not full. Example: deltaTime 1/30
	/// gives 1 frame; Speed 20 and TimeModifier 1 add 10, and from 95 the result is 105, clamped to
	/// 100 with a return of 5.
	/// </summary>
	public float IncrementReadyBar(float deltaTime)
	{
		float delta = deltaTime * targetFPS;
		CurrentReady += Speed * SpeedStatScale * delta / DuelManager.TimeModifier;
		float remainder = CurrentReady - Hero.MaxReady;
		
		if(CurrentReady > Hero.MaxReady)
		{
			CurrentReady = Hero.MaxReady;
		}
		
		SetReady(CurrentReady);
		
		return remainder;
	}

	/// <summary>
	/// The remaining ready divided by Speed alone. It leaves out SpeedStatScale, targetFPS and
	/// TimeModifier. Example: 60 remaining at Speed 20 gives 3.
	/// </summary>
	public float TimeToReady()
	{
		return (MaxReady - CurrentReady) / Speed;
	}
	
	public void ResetReady()
	{
		SetReady(0f);
	}
	
	public void ResetAnimation()
	{
		// For Idle the priority is sleep, poison, stun, confuse, then the faint clip at 25% health
		// or less. The float cast prevents integer division. Example: 250 / 1000 = 0.25 picks the
		// faint clip.
		switch(CurrentAnimationState)
		{
			case AnimationState.Idle:
				if(IsSleep())
				{
					ChangeAnimation("idleSleep");
				}
				else if(IsPoison())
				{
					ChangeAnimation("idlePoison");
				}
				else if(IsStun())
				{
					ChangeAnimation("idleStun");
				}
				else if(IsConfuse())
				{
					ChangeAnimation("idleConfuse");
				}
				else if(CurrentHealth / (float)MaxHealth <= 0.25f)
				{
					ChangeAnimation("battleIdleFaint" + CustomIdleSuffix);
				}
				else
				{
					ChangeAnimation("battleIdle" + CustomIdleSuffix);
				}
				break;
			case AnimationState.Knockout:
				ChangeAnimation("knockoutIdle");
				break;
		}
	}
	
	/// <summary>
	/// Only active effects are touched. With a spell, the removal is recorded through that spell.
	/// Without one, each effect records its own removal and enqueues its event immediately. The
	/// lists are enumerated live, so removal calls made here must not change them.
	/// </summary>
	public void RemoveAllEffects(BaseCastable castSpell, bool isSpellTarget = true)
	{
		foreach(BaseEffect effect in CurrentBuffs)
		{
			if(effect.IsActive())
			{
				if(castSpell != null)
				{
					castSpell.ResultRemoveEffect(effect, isSpellTarget);
				}
				else
				{
					effect.ResultRemoveEffect(effect, isSpellTarget);
					effect.EnqueueEvent();
				}
			}
		}
		
		foreach(BaseEffect effect in CurrentDebuffs)
		{
			if(effect.IsActive())
			{
				if(castSpell != null)
				{
					castSpell.ResultRemoveEffect(effect, isSpellTarget);
				}
				else
				{
					effect.ResultRemoveEffect(effect, isSpellTarget);
					effect.EnqueueEvent();
				}
			}
		}

		foreach(BaseEffect effect in PassiveBuffs)
		{
			if(effect.IsActive())
			{
				if(castSpell != null)
				{
					castSpell.ResultRemoveEffect(effect, isSpellTarget);
				}
				else
				{
					effect.ResultRemoveEffect(effect, isSpellTarget);
					effect.EnqueueEvent();
				}
			}
		}
	}
	
	/// <summary>
	/// The new effect is already in its list when this runs, so it also receives OnEffectAdd for
	/// itself.
	/// </summary>
	void NotifyAddEffect(BaseCastable caller, BaseEffect newEffect)
	{
		for(int i=0; i<PassiveBuffs.Count; i++)
		{
			BaseEffect buff = PassiveBuffs[i];
			buff.OnEffectAdd(caller, newEffect);
		}

		for(int i=0; i<CurrentBuffs.Count; i++)
		{
			BaseEffect buff = CurrentBuffs[i];
			buff.OnEffectAdd(caller, newEffect);
		}

		for(int i=0; i<CurrentDebuffs.Count; i++)
		{
			BaseEffect debuff = CurrentDebuffs[i];
			debuff.OnEffectAdd(caller, newEffect);
		}
	}
	
	public void AddBuff(BaseCastable caller, BaseEffect buff)
	{
		CurrentBuffs.Add(buff);
		NotifyAddEffect(caller, buff);
		
		// Buffs and debuffs are reported to metrics; AddPassive does not report passives.
		BanditsSingleton<DuelMetric>.Instance.AddBuff(this, buff);
	}

	public void AddDebuff(BaseCastable caller, BaseEffect debuff)
	{
		CurrentDebuffs.Add(debuff);
		NotifyAddEffect(caller, debuff);
		
		BanditsSingleton<DuelMetric>.Instance.AddDebuff(this, debuff);
	}

	public void AddPassive(BaseCastable caller, BaseEffect buff)
	{
		PassiveBuffs.Add(buff);
		NotifyAddEffect(caller, buff);
	}

	public bool RemoveBuff(BaseEffect buff)
	{
		// The effect's RemoveEffect runs even when it is not in the list; the return value says
		// whether it was present.
		buff.RemoveEffect();
		return CurrentBuffs.Remove(buff);
	}

	public bool RemoveDebuff(BaseEffect debuff)
	{
		debuff.RemoveEffect();
		return CurrentDebuffs.Remove(debuff);
	}
	
	public bool RemovePassive(BaseEffect passive)
	{
		passive.RemoveEffect();
		return PassiveBuffs.Remove(passive);
	}
	
	/// <summary>
	/// The status queue calls below only touch the UI outside simulations.
	/// </summary>
	public void FinishStatusQueue()
	{
		if(!BanditsSingleton<DuelManager>.Instance.State.IsSimulation)
		{
			statusBar.FinishStatusQueue();
		}
	}
	
	public void PlayStatusQueue()
	{
		if(!BanditsSingleton<DuelManager>.Instance.State.IsSimulation)
		{
			statusBar.PlayStatusQueue();
			BanditsSingleton<DuelUIManager>.Instance.UpdateHeroStatus(this);
		}
	}
	
	public void ClearCurrentEffectQueue()
	{
		if(!BanditsSingleton<DuelManager>.Instance.State.IsSimulation)
		{
			statusBar.ClearCurrent();
		}
	}
	
	public void ShowMarker(bool show)
	{
		marker.gameObject.SetActive(show);
	}
	
	public void ShowHud(bool show)
	{
		heroHud.gameObject.SetActive(show);
	}

	public bool CanUseSpell(CharacterDataManager.SpellData spell, bool includeCost = true)
	{
		// Stun and sleep block every spell; silence blocks only abilities.
		bool usable = !IsStun() && !IsSleep() && !(spell.IsAbility && IsSilence());
		
		if(includeCost)
		{
			// The cost is compared with the energy shared by the team.
			return usable && SpellCost(spell) <= CurrentTeam.Energy;
		}
		else
		{
			return usable;
		}
	}
	
	public int Attack
	{
		get { return HeroData.Attack(DuelProfile.HeroProfile); }
	}
	
	public int Defense
	{
		get { return HeroData.Defense(DuelProfile.HeroProfile); }
	}
	
	/// <summary>
	/// Each effect adjusts one shared scale that starts at 1; the base speed is multiplied by the
	/// final scale once.
	/// </summary>
	public float Speed
	{
		get
		{ 
			float speed = HeroData.Speed(DuelProfile.HeroProfile);
			
			float scale = 1f;
			foreach(BaseEffect buff in CurrentBuffs)
			{
				buff.AddBonusSpeed(ref scale);
			}
			
			foreach(BaseEffect debuff in CurrentDebuffs)
			{
				debuff.AddBonusSpeed(ref scale);
			}
			
			foreach(BaseEffect passive in PassiveBuffs)
			{
				passive.AddBonusSpeed(ref scale);
			}
			
			return speed * scale;
		}
	}
	
	public int Aim
	{
		get
		{ 
			float aim = HeroData.DisplayAim(DuelProfile.HeroProfile);
			
			// The PvP aim bonus is a configured percentage, applied before truncating to int.
			if(BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.PvP && BanditsSingleton<GameManager>.Instance.PvPBonusAim && CurrentTeam.Controller == TeamController.Human)
			{
				aim *= (1f + float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("PvPBonusAim"), CultureInfo.InvariantCulture) / 100f);
			}
			
			return (int)aim;
		}
	}
	
	public int Crit
	{
		// Derived from Aim, so the PvP aim bonus also raises crit.
		get { return (int)CharacterDataManager.HeroData.AimToCrit(Aim, DuelProfile.HeroProfile); }
	}
	
	public Vector3 ShootHitOffset
	{
		get { return HeroData.ClassData.FactionData.ShootHitOffset(CurrentTeam.Position); }
	}
	
	public Vector3 MeleeHitOffset { get { return HeroData.ClassData.FactionData.MeleeHitOffset(CurrentTeam.Position); } }
	public Vector3 BasicAttackOffset1 { get { return HeroData.ClassData.FactionData.BasicAttackOffset1(CurrentTeam.Position); } }
	public Vector3 BasicAttackOffset2 { get { return HeroData.ClassData.FactionData.BasicAttackOffset2(CurrentTeam.Position); } }
	public Vector3 SPAttackOffset1 { get { return HeroData.ClassData.FactionData.SPAttackOffset1(CurrentTeam.Position); } }
	
	public int SpellCost(CharacterDataManager.SpellData spellData)
	{
		if(spellData != null)
		{
			// A cost of 999 means the team's current energy, so such a spell passes the cost check
			// in CanUseSpell at any energy, including zero.
			if(spellData.Cost == 999)
			{
				return CurrentTeam.Energy;
			}
			else
			{
				return spellData.Cost;
			}
		}
		
		return 0;
	}
	
	public float ExpBonus()
	{
		float total = 1f;
		
		// Every ExpUp effect from the three lists folds its ratio parameter into a running total
		// that starts at 1.
		List<BaseEffect> allStatus = CurrentBuffs.FindAll(x => x.HasStatus(BaseCastable.Status.ExpUp));
		allStatus.AddRange(CurrentDebuffs.FindAll(x => x.HasStatus(BaseCastable.Status.ExpUp)));
		allStatus.AddRange(PassiveBuffs.FindAll(x => x.HasStatus(BaseCastable.Status.ExpUp)));
		
		foreach(BaseEffect effect in allStatus)
		{
			total = effect.spellData.AddParam(total, CharacterDataManager.SpellParam.ratio);
		}
		
		return total;
	}

	/* Custom Systems */
	public bool RunCustomAction()
	{
		// Effects are tried in the order passive, buff, debuff; the first that returns true stops
		// the search, and later effects do not run.
		for(int i=0; i<PassiveBuffs.Count; i++)
		{
			BaseEffect passive = PassiveBuffs[i];

			if(passive.RunCustomAction())
			{
				return true;
			}
		}
		
		for(int i=0; i<CurrentBuffs.Count; i++)
		{
			BaseEffect buff = CurrentBuffs[i];
			
			if(buff.RunCustomAction())
			{
				return true;
			}
		}
		
		for(int i=0; i<CurrentDebuffs.Count; i++)
		{
			BaseEffect debuff = CurrentDebuffs[i];
			
			if(debuff.RunCustomAction())
			{
				return true;
			}
		}

		return false;
	}
}
