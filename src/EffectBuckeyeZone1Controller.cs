/*
 * Gives the target hero a taunt spell and counts untaunted ticks to decide when it may cast it
 * again. RunCustomAction then casts the taunt once per ready window, from the hero onto the
 * teammate the AIManager scores highest. Select must run first so that tauntData and the counter
 * are set.
 */
using System.Collections.Generic;

public class EffectBuckeyeZone1Controller : BaseEffect
{
  //*******************************
  // constructor
  //*******************************
  public EffectBuckeyeZone1Controller()
  {
  }

  //*******************************
  // callbacks
  //*******************************
  public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
  {
    // The taunt spell is named by the spell parameter and looked up among the common spells.
    string tauntSpell = data.GetParamStr(CharacterDataManager.SpellParam.spell);
    tauntData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(tauntSpell);
    // The counter starts at the turn value and toCastTaunt is set, so the first custom action can
    // cast straight away.
    turnToCastTaunt = (int)data.GetParam(CharacterDataManager.SpellParam.turn);
    toCastTaunt = true;
    base.Select(caster, target, data);
  }

  public override void Tick()
  {
    // just cast taunt when last time not taunted
    bool opponentTaunted = false;
    // Only the other heroes on the target's own team are checked for the Taunt status.
    foreach (Hero hero in spellTarget.CurrentTeam.Heroes)
    {
      if (hero != spellTarget)
      {
        if (hero.HasStatus(Status.Taunt))
        {
          opponentTaunted = true;
        }
      }
    }

    if (!opponentTaunted)
    {
      // count turn to cast taunt
      if (turnToCastTaunt >= (int)spellData.GetParam(CharacterDataManager.SpellParam.turn))
      {
        toCastTaunt = true;
      }
      else
      {
        ++turnToCastTaunt;
      }
    }
    else
    {
      // In this branch opponentTaunted is true, so casting is switched off until the counter
      // refills.
      toCastTaunt = !opponentTaunted;
      turnToCastTaunt = 0; // reset turn if opponent taunted
    }

    base.Tick();
  }

  //*******************************
  // custom action for AI
  //*******************************
  public override bool RunCustomAction()
  {
    // An inactive effect never casts.
    if (!IsActive())
    {
      return false;
    }

    // only cast when taunt not casted previously
    if (toCastTaunt && spellTarget.CanUseSpell(tauntData, true))
    {
      // The flag is cleared before casting, so there is only one cast until Tick sets the flag
      // again.
      toCastTaunt = false;
      AIManager manager = BanditsSingleton<DuelManager>.Instance.GetComponent<AIManager>();
      AIManager.AbilityInfo info = new AIManager.AbilityInfo(spellTarget, spellTarget.CurrentTeam, tauntData, manager.oppProfile);
      Dictionary<Hero, float> scoreMap = new Dictionary<Hero, float>();
      // Each hero is scored with EvaluateTaunt, and FindMaxScore picks the highest-scoring hero as
      // the target.
      manager.EvaluateMy(info, scoreMap, delegate (AIManager.AbilityInfo i, Hero h) { return manager.EvaluateTaunt(i, h); });
      Hero best = null;
      float bestScore = float.MinValue;
      manager.FindMaxScore(scoreMap, ref best, ref bestScore);

      // cast taunt from self
      SpellBase taunt = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(tauntData, spellTarget);
      // The spell is cast with the effect's target hero as both caster and owner.
      taunt.Select(spellTarget, best, tauntData);

      return true;
    }
    return false;
  }

  //*******************************
  // copy constructor
  //*******************************
  protected EffectBuckeyeZone1Controller(EffectBuckeyeZone1Controller other) : base(other)
  {
    // The copy keeps the counter and the ready flag, so a clone carries on the same countdown.
    tauntData = other.tauntData;
    toCastTaunt = other.toCastTaunt;
    turnToCastTaunt = other.turnToCastTaunt;
  }

  public override BaseCastable Clone()
  {
    return new EffectBuckeyeZone1Controller(this);
  }

  //*******************************
  // members
  //*******************************
  CharacterDataManager.SpellData tauntData;
  /// <summary>
  /// This is set by Select and by Tick, and cleared when RunCustomAction casts.
  /// </summary>
  bool toCastTaunt;
  /// <summary>
  /// This counts untaunted ticks toward the turn parameter.
  /// </summary>
  int turnToCastTaunt = 0;
}
