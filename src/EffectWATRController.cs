/*
 * Drives a hero through a repeating four-step mode cycle and counters opponents' basic attacks
 * that match the current mode. Tick acts on CurrentState and records the following step in
 * NextState. Cast plays the mode-change animation and spell card for the two shift steps.
 * SpellComplete copies NextState into CurrentState, so the state moves on only after both have
 * run. None runs the ShiftToRange actions; after that the cycle goes LockOn, ShiftToMelee, Engage,
 * ShiftToRange, LockOn and so on. OnTakenDirectDamage reads the same CurrentState to decide which
 * attacks are countered.
 */
using System.Collections.Generic;
using Spine;

public class EffectWATRController : BaseEffect
{
  enum State
  {
    None,
    ShiftToRange,
    LockOn,
    ShiftToMelee,
    Engage
  }


  //*******************************
  // accessors and mutators
  //*******************************
  bool IsMeleeMode { get {
      // Melee attacks are countered in ShiftToRange or Engage and ranged attacks in ShiftToMelee
      // or LockOn; None matches neither mode, so nothing is countered before the first step
      // completes.
      return CurrentState == State.ShiftToRange || CurrentState == State.Engage;
    } }
  bool IsRangeMode { get {
      return CurrentState == State.ShiftToMelee || CurrentState == State.LockOn;
    } }

  //*******************************
  // constructor
  //*******************************
  public EffectWATRController()
  {
  }

  //*******************************
  // callbacks
  //*******************************
  public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
  {
    // Both states start at None, so the first Tick falls into the default branch and sets
    // NextState to LockOn.
    CurrentState = State.None;
    NextState = State.None;
    ShiftRangeData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("WATRShiftRange");
    ShiftMeleeData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("WATRShiftMelee");
    EngageData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("WATREngage");
    LockOnData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(data.GetParamStr(CharacterDataManager.SpellParam.spell3));
    NormalAttackData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(data.GetParamStr(CharacterDataManager.SpellParam.spell2));
    CounterAttacklData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(data.GetParamStr(CharacterDataManager.SpellParam.spell));
    base.Select(caster, target, data);
  }

  public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
  {
    if (!IsActive())
    {
      return;
    }
    // force cast on other opponent's hero basic attack
    if (modData.Delta < 0 && modData.CastSpell.spellData.IsBasic && !modData.CastSpell.spellData.IsCounter && spellTarget.CurrentHealth > 0)
    {
      // Only basic, non-counter attacks that lower health reach this point, and only while this
      // hero is alive; the cast must also be a SpellBase so its melee or ranged kind can be read.
      SpellBase spell = modData.CastSpell as SpellBase;

      if (spell != null)
      {
        // target of the countered is only self when different mode
        if ((spell.IsMelee && IsMeleeMode) || (spell.IsRange && IsRangeMode))
        {
          SpellBase counter = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(CounterAttacklData, spellTarget);
          // The counter is enqueued on the attacking spell, cast by this hero back at the
          // attacker; the attacking spell's charge is then decremented.
          modData.CastSpell.EnqueueSelect(counter, spellTarget, modData.CastSpell.spellCaster, CounterAttacklData);
          DecrementCharge(modData.CastSpell);
        }
      }
    }
  }

  public override void Tick()
  {
    // add state for OnCast
    switch (CurrentState)
    {
      case State.ShiftToRange:
      default:
        // A new melee-only passive is added on each pass. RangeOnly is null until the first
        // ShiftToMelee step, hence the check before removing it.
        MeleeOnly = new EffectMeleeOnly();
        ResultAddPassive(spellCaster, spellCaster, MeleeOnly);
        if (RangeOnly != null)
        {
          ResultRemoveEffect(RangeOnly);
        }
        NextState = State.LockOn;
        break;
      case State.LockOn:
        // get random target
        Team oppTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(spellCaster.CurrentTeam);
        // Heroes is copied into a new list before filtering, which keeps only opponents with
        // health above zero.
        List<Hero> liveHero = new List<Hero>(oppTeam.Heroes).FindAll(x => x.CurrentHealth > 0);
        if (liveHero.Count > 0)
        {
          // Random.Range with int bounds excludes the maximum, so with three live heroes the index
          // is 0, 1 or 2.
          int index = UnityEngine.Random.Range(0, liveHero.Count);
          LockOnTarget = liveHero[index];

          // cast spell directly
          SpellBase lockOn = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(LockOnData, spellCaster);
          lockOn.Select(spellCaster, LockOnTarget, LockOnData);
        }
        else
        {
          // With no live opponent nothing is cast, and the null target sends the Engage step to
          // the fallback basic attack.
          LockOnTarget = null;
        }

        NextState = State.ShiftToMelee;
        break;
      case State.ShiftToMelee:
        RangeOnly = new EffectRangeOnly();
        ResultAddPassive(spellCaster, spellCaster, RangeOnly);
        if (MeleeOnly != null)
        {
          ResultRemoveEffect(MeleeOnly);
        }
        NextState = State.Engage;
        break;
      case State.Engage:
        // Engage hits the locked target only if it is still alive and still reports IsLockOn;
        // otherwise the AI's direct-damage scores pick a target for NormalAttackData.
        if (LockOnTarget != null && LockOnTarget.CurrentHealth > 0 && LockOnTarget.IsLockOn())
        {
          // cast spell directly
          SpellBase engage = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(EngageData, spellCaster);
          engage.Select(spellCaster, LockOnTarget, EngageData);
        }
        else
        {
          // cast enhanced basic attack on best scored target
          AIManager manager = BanditsSingleton<DuelManager>.Instance.GetComponent<AIManager>();
          AIManager.AbilityInfo info = new AIManager.AbilityInfo(spellCaster, spellCaster.CurrentTeam, NormalAttackData, manager.oppProfile);
          Dictionary<Hero, float> scoreMap = new Dictionary<Hero, float>();
          manager.EvaluateDirectDamage(info, scoreMap);
          Hero best = null;
          // float.MinValue is the lowest possible starting score, so any real score in the map is
          // at least as high.
          float bestScore = float.MinValue;
          manager.FindMaxScore(scoreMap, ref best, ref bestScore);

          SpellBase spell = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(NormalAttackData, spellCaster);
          spell.Select(spellCaster, best, NormalAttackData);
        }
        // The lock serves one Engage only and is cleared whichever branch ran.
        LockOnTarget = null;
        NextState = State.ShiftToRange;
        break;
    }
    base.Tick();
  }

  public override void Cast()
  {
    switch (CurrentState)
    {
      case State.ShiftToRange:
      default:
        // The handler is registered only in the two shift steps, so OnEventComplete can swap the
        // skin during the modeChange animation.
        spellCaster.AddAnimationEvent(OnEventComplete);
        PlayHeroAnimation(spellCaster, "modeChange");
        BanditsSingleton<DuelUIManager>.Instance.AddSpellCard(ShiftRangeData, spellCaster, 0);
        break;
      case State.LockOn:
        // play no animation
        break;
      case State.ShiftToMelee:
        spellCaster.AddAnimationEvent(OnEventComplete);
        PlayHeroAnimation(spellCaster, "modeChange");
        BanditsSingleton<DuelUIManager>.Instance.AddSpellCard(ShiftMeleeData, spellCaster, 0);
        break;
      case State.Engage:
        // play no animation
        break;
    }
    base.Cast();
  }

  void OnEventComplete(Spine.AnimationState state, int trackIndex, Spine.Event e)
  {
    // Only the Spine event named change acts. The skin depends on CurrentState: None or
    // ShiftToRange gives ranged, ShiftToMelee gives melee.
    if (e.Data.Name.Equals("change"))
    {
      // change skin on changing mode
      if (CurrentState == State.None || CurrentState == State.ShiftToRange)
      {
        spellCaster.ChangeCharacterSkin("ranged");
      }
      else if (CurrentState == State.ShiftToMelee)
      {
        spellCaster.ChangeCharacterSkin("melee");
      }
    }
  }

  protected override void SpellComplete()
  {
    switch (CurrentState)
    {
      case State.ShiftToRange:
        break;
      case State.LockOn:
        break;
      case State.ShiftToMelee:
        break;
    }
    BanditsSingleton<DuelUIManager>.Instance.RemoveSpellCard();
    // NextState, set in Tick, is copied here; this is the only place CurrentState moves through
    // the cycle. The handler is then removed so it does not fire in later steps.
    CurrentState = NextState;
    spellCaster.RemoveAnimationEvent(OnEventComplete);
    base.SpellComplete();
  }
  //*******************************
  // copy constructor
  //*******************************
  protected EffectWATRController(EffectWATRController other) : base(other)
  {
    // A clone carries on the cycle from the same step, with the same locked target and the same
    // passive effect references.
    CurrentState = other.CurrentState;
    NextState = other.NextState;
    EngageData = other.EngageData;
    LockOnData = other.LockOnData;
    ShiftRangeData = other.ShiftRangeData;
    ShiftMeleeData = other.ShiftMeleeData;
    LockOnTarget = other.LockOnTarget;
    NormalAttackData = other.NormalAttackData;
    CounterAttacklData = other.CounterAttacklData;
    MeleeOnly = other.MeleeOnly;
    RangeOnly = other.RangeOnly;
  }

  public override BaseCastable Clone()
  {
    return new EffectWATRController(this);
  }

  //*******************************
  // members
  //*******************************
  State CurrentState;
  State NextState;
  CharacterDataManager.SpellData EngageData;
  CharacterDataManager.SpellData LockOnData;
  CharacterDataManager.SpellData ShiftRangeData;
  CharacterDataManager.SpellData ShiftMeleeData;
  CharacterDataManager.SpellData NormalAttackData;
  CharacterDataManager.SpellData CounterAttacklData;
  Hero LockOnTarget;
  EffectMeleeOnly MeleeOnly;
  EffectRangeOnly RangeOnly;
}
