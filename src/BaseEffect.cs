/*
 * Base class for all status effects
 *   - Stores general attributes about type of effect
 *   - Provides multiple virtual functions to be overriden for unique behaviour
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Ticks a turn- or charge-limited effect on a hero, and notifies the effects on that hero and on
/// its teammates when it ends. Subclasses override the virtual hooks: the bonus methods add to a
/// value passed by ref, and the bool hooks return false here to mean no change.
/// </summary>
public class BaseEffect : BaseCastable
{
  /// <summary>
  /// RemoveEffect raises this event only when at least one handler is attached. The copy
  /// constructor does not copy it, so a clone starts with no handlers.
  /// </summary>
  public event EffectChangeDelegate EffectRemoveChange;                         // notifies when effect is deactivated

  //*******************************
  // accessors and mutators
  //*******************************
  public int TotalDuration { get; set; } = 0;                                   // total duration in number of turns
  /// <summary>
  /// Tick advances this only for effects that are not delayed and not passive. Deactivate sets it
  /// to TotalDuration, which makes a duration-based effect inactive at once.
  /// </summary>
  public int CurrentTick { get; protected set; } = 0;                           // current tick of the effect
  public string Icon { get; protected set; }                                    // status icon
  /// <summary>
  /// Once UseCharges is set, IsActive looks only at this count and ignores the duration.
  /// </summary>
  public int ChargeCount { get; protected set; } = 0;                           // charge counter for how many direct attack can trigger effect
  public bool UseCharges { get; protected set; } = false;                       // when charge depleted, effect is deactivated
  /// <summary>
  /// Select sets both delays to 1 for a self-targeted effect. SetPassive sets both to 0.
  /// </summary>
  public int DelayTick { get; private set; } = 0;                               // delay tick on start of effect
  public int DelayCast { get; private set; } = 0;                               // delay cast on start of effect
  public CharacterDataManager.EffectData EffectData { get; private set; }
  //*******************************
  // virtual functions to initialize effect
  //*******************************
  public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
  {
    // get charge count if there is one
    AssignCharges((int)data.GetParam(CharacterDataManager.SpellParam.charge));
    // The effect's string form is the key used to look up its EffectData.
    string effect = ToString();
    EffectData = BanditsSingleton<CharacterDataManager>.Instance.FindEffectData(effect);
    CurrentTick = 0;
    // AssignCharges runs first, so a spell that gives charges still stores a duration, but
    // IsActive ignores that duration.
    TotalDuration = (int)data.GetParam(CharacterDataManager.SpellParam.turn);

    // check for delay tick/cast (only for self target)
    if (target == caster)
    {
      // Self-target example with turn = 2: tick 1 only uses up the delay, tick 2 sets CurrentTick
      // to 1, and tick 3 sets it to 2 and deactivates. On another target the effect deactivates on
      // tick 2.
      ++DelayTick;
      ++DelayCast;
    }

    // The base class is called last, after all of this effect's state is set.
    base.Select(caster, target, data);
  }
  public override void Tick()
  {
    // decrement delay before executing
    if (DelayTick > 0)
    {
      --DelayTick;
    }
    else if (!IsPassive())
    {
      // Passive effects never advance here, so a passive effect without charges stays active.
      ++CurrentTick;

      // tick will cause effect to deactivate before counting last one
      if (!IsActive())
      {
        Deactivate(this);
      }
    }

    // This runs on every tick, including delayed and passive ones.
    ResultModifyEffect(this, true);

    base.Tick();
  }
  public override void Cast()
  {
    // decrement delay before executing
    if (DelayCast > 0)
    {
      // The delay counter only counts down here. base.Cast runs whether or not a delay was
      // pending.
      --DelayCast;
    }

    base.Cast();

    // shouldn't be playing animation on run
    PlayStatusQueue();

    // EventComplete comes after the status queue has played.
    EventComplete();
  }

  //*******************************
  // base functions for the effect
  //*******************************
  public void EnqueueEvent()
  {
    // With the UI disabled, duelEvent is not queued at all.
    if (BanditsSingleton<DuelManager>.Instance.EnableUI)
    {
      BanditsSingleton<DuelManager>.Instance.EnqueueEvent(duelEvent);
    }
  }
  protected void AssignCharges(int chargeTotal)
  {
    // A total of zero or less leaves UseCharges false, so the effect stays duration-based.
    if (chargeTotal > 0)
    {
      ChargeCount = chargeTotal;
      UseCharges = true;
    }
  }
  public bool IsActive()
  {
    // for charge based effect, inactive when charge count is depleted
    return UseCharges ? ChargeCount > 0 : CurrentTick < TotalDuration;
  }
  public virtual void Deactivate(BaseCastable caller)
  {
    // This ends a duration-based effect. For a charge-based effect IsActive still depends on
    // ChargeCount.
    CurrentTick = TotalDuration;

    // send end notification to self's buffs/debuffs
    for(int i = 0; i < spellTarget.PassiveBuffs.Count; ++i)
    {
      BaseEffect buffEffect = spellTarget.PassiveBuffs[i];
      buffEffect.OnEffectDeactivate(caller, this);
    }
    for (int i = 0; i < spellTarget.CurrentBuffs.Count; ++i)
    {
      BaseEffect buffEffect = spellTarget.CurrentBuffs[i];
      buffEffect.OnEffectDeactivate(caller, this);
    }
    for (int i = 0; i < spellTarget.CurrentDebuffs.Count; ++i)
    {
      BaseEffect buffEffect = spellTarget.CurrentDebuffs[i];
      buffEffect.OnEffectDeactivate(caller, this);
    }

    // send end notification to team's buffs/debuffs
    foreach (Hero h in spellTarget.CurrentTeam.Heroes)
    {
      // Teammates get OnAllyEffectDeactivate instead. The target itself is skipped because the
      // loops above have already notified it.
      if (h != spellTarget)
      {
        for (int i = 0; i < h.PassiveBuffs.Count; ++i)
        {
          BaseEffect buffEffect = h.PassiveBuffs[i];
          buffEffect.OnAllyEffectDeactivate(caller, this);
        }
        for (int i = 0; i < h.CurrentBuffs.Count; ++i)
        {
          BaseEffect buffEffect = h.CurrentBuffs[i];
          buffEffect.OnAllyEffectDeactivate(caller, this);
        }
        for (int i = 0; i < h.CurrentDebuffs.Count; ++i)
        {
          BaseEffect buffEffect = h.CurrentDebuffs[i];
          buffEffect.OnAllyEffectDeactivate(caller, this);
        }
      }
    }
  }
  public bool IsPassive()
  {
    // A duration of int.MaxValue marks a passive effect. Tick never counts it up.
    return TotalDuration == int.MaxValue;
  }
  public void SetPassive()
  {
    // Delays are cleared so the passive effect takes hold from its first tick.
    DelayTick = DelayCast = 0;
    TotalDuration = int.MaxValue;
  }
  public void DecrementCharge(BaseCastable castSpell)
  {
    // A null spell leaves the charges unchanged.
    if (castSpell != null)
    {
      // decrement charge when not empty
      if (UseCharges && ChargeCount > 0)
      {
        --ChargeCount;

        // Example with 2 charges: the first hit leaves 1, and the second reaches 0. Removal is
        // then reported, ChargeDepleted runs, and Deactivate is called with the spell as caller,
        // in that order.
        if (ChargeCount == 0)
        {
          castSpell.ResultRemoveEffect(this);
          ChargeDepleted();
          Deactivate(castSpell);
        }
      }
    }
  }

  //*******************************
  // virtual functions to modify effect
  //******************************
  public bool HasStatus(Status status)
  {
    return Statuses.Contains(status);
  }
  /// <summary>
  /// The base version only raises EffectRemoveChange. castSpell is not used here.
  /// </summary>
  public virtual void RemoveEffect(BaseCastable castSpell = null)
  {
    if (EffectRemoveChange != null)
    {
      EffectRemoveChange(this);
    }
  }
  /// <summary>
  /// The bonus hooks add to the bonus passed by ref. The base versions leave it unchanged.
  /// </summary>
  public virtual void AddBonusAttack(BaseCastable castSpell, ref float bonus) { }
  public virtual void AddBonusDefense(BaseCastable castSpell, ref float bonus) { }
  public virtual void AddBonusHealDeal(BaseCastable castSpell, ref float bonus) { }
  public virtual void AddBonusHealReceive(BaseCastable castSpell, ref float bonus) { }
  public virtual void AddBonusEnergy(BaseCastable castSpell, ref int bonus) { }
  public virtual void AddBonusAccuracy(BaseCastable castSpell, ref float bonus) { }
  public virtual void AddBonusEvasion(BaseCastable castSpell, ref float bonus) { }
  public virtual void AddBonusAim(BaseCastable castSpell, ref float bonus) { }
  public virtual void AddBonusCrit(BaseCastable castSpell, ref float bonus) { }
  public virtual void SetCritBuff(BaseCastable castSpell, ref float bonus) { }
  public virtual void SetCritDebuff(BaseCastable castSpell, ref float bonus) { }
  public virtual void AddBonusReduceDamage(BaseCastable castSpell, ref float bonus) { }
  public virtual void AddBonusExtraDamage(BaseCastable castSpell, ref float bonus) { }
  public virtual void AddBonusExtraDamagePerTarget(BaseCastable castSpell, ref float bonus, Hero target) { }
  /// <summary>
  /// Returning false in the base means no adjustment was made.
  /// </summary>
  public virtual bool AdjustFinalDamage(BaseCastable castSpell, ref float damage) { return false; }
  public virtual bool AdjustMaxHealth(ref int maxHealth) { return false; }
  public virtual void AddBonusSpeed(ref float bonus) { }
  public virtual bool IsImmuneToEffect(BaseCastable castSpell, BaseEffect effectToCheck) { return false; }
  public virtual void OnSelectAbility(BaseCastable castSpell, ref float chance) { }
  public virtual void ChargeDepleted() { }
  public virtual void PreTakenDirectDamage(Hero.HealthModifierData data) { }
  public virtual void PreTakenDamageOverTime(Hero.HealthModifierData data) { }
  public virtual void PreTakenHeal(Hero.HealthModifierData data) { }
  public virtual void PreTakenHealOverTime(Hero.HealthModifierData data) { }
  public virtual void OnTakenDirectDamage(Hero.HealthModifierData data) { }
  public virtual void OnTakenDamageOverTime(Hero.HealthModifierData data) { }
  public virtual void OnTakenHeal(Hero.HealthModifierData data) { }
  public virtual void OnTakenHealOverTime(Hero.HealthModifierData data) { }
  public virtual void OnNoHealthChange(Hero.HealthModifierData data) { }
  public virtual void OnAllyTakenDirectDamage(Hero.HealthModifierData data) { }
  public virtual void OnAllyTakenDamageOverTime(Hero.HealthModifierData data) { }
  public virtual void OnAllyTakenHeal(Hero.HealthModifierData data) { }
  public virtual void OnAllyTakenHealOverTime(Hero.HealthModifierData data) { }
  public virtual bool OnPreAttackFromOtherTeam(BaseCastable castSpell, ref Hero newTarget) { return false; }
  public virtual void OnAttackComplete(Hero.HealthModifierData data) { }
  public virtual void OnAllyAttackComplete(Hero.HealthModifierData data) { }
  public virtual void OnEffectAdd(BaseCastable caller, BaseEffect effect) { }
  public virtual void OnEffectDeactivate(BaseCastable caller, BaseEffect effect) { }
  public virtual void OnAllyEffectDeactivate(BaseCastable caller, BaseEffect effect) { }
  /// <summary>
  /// false means no custom action was taken.
  /// </summary>
  public virtual bool RunCustomAction() { return false; }

  //*******************************
  // constructor
  //*******************************
  public BaseEffect()
  {
  }

  //*******************************
  // copy constructor
  //*******************************
  protected BaseEffect(BaseEffect other) : base(other)
  {
    // Every stored field is copied. The event's handlers are not.
    TotalDuration = other.TotalDuration;
    CurrentTick = other.CurrentTick;
    Icon = other.Icon;
    ChargeCount = other.ChargeCount;
    UseCharges = other.UseCharges;
    DelayTick = other.DelayTick;
    DelayCast = other.DelayCast;
    EffectData = other.EffectData;

    // deep copy
    Statuses = new List<Status>(other.Statuses);
  }

  //*******************************
  // delegates
  //*******************************
  public delegate void EffectChangeDelegate(BaseEffect effect);


  //*******************************
  // members
  //*******************************
  protected List<Status> Statuses = new List<Status>();
}
