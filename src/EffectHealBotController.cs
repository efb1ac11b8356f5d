/*
 * Runs a heal bot's turn on each tick. If the bot can use its heal and a living teammate exists,
 * it heals the teammate the AIManager scores highest. It then counts down its turns, posting the
 * remaining turns or, when the count runs out, reducing its own health to zero.
 */
using System.Collections.Generic;


public class EffectHealBotController : BaseEffect
{

  /// <summary>
  /// Select looks this up from the spell parameter, and Tick needs it to be set.
  /// </summary>
  CharacterDataManager.SpellData HealData;

  //*******************************
  // constructor
  //*******************************
  public EffectHealBotController()
  {
  }

  //*******************************
  // callbacks
  //*******************************
  public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
  {
    string HealSpell = data.GetParamStr(CharacterDataManager.SpellParam.spell);
    HealData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(HealSpell);
    base.Select(caster, target, data);
  }

  public override void Tick()
  {
    if(spellTarget.CanUseSpell(HealData, true))
    {
      // Only living teammates other than the bot are counted, and with none of them no heal is
      // cast.
      List<Hero> otherPlayer = new List<Hero>(spellTarget.CurrentTeam.Heroes).FindAll(x => x.CurrentHealth > 0 && x != spellTarget);
      if (otherPlayer.Count > 0)
      {
        AIManager manager = BanditsSingleton<DuelManager>.Instance.GetComponent<AIManager>();
        AIManager.AbilityInfo info = new AIManager.AbilityInfo(spellTarget, spellTarget.CurrentTeam, HealData, manager.oppProfile);
        Dictionary<Hero, float> scoreMap = new Dictionary<Hero, float>();
        manager.EvaluateMy(info, scoreMap, delegate (AIManager.AbilityInfo i, Hero h) { return manager.EvaluateHeal(i, h); });
        // do not heal self
        if (scoreMap.ContainsKey(spellTarget))
        {
          // The bot's own score is set to 0 rather than removed from the map.
          scoreMap[spellTarget] = 0f;
        }
        Hero best = null;
        float bestScore = float.MinValue;
        manager.FindMaxScore(scoreMap, ref best, ref bestScore);

        // cast heal from self
        SpellBase taunt = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(HealData, spellTarget);
        // The heal is cast with the bot as caster, onto the best-scoring hero.
        taunt.Select(spellTarget, best, HealData);
      }
    }
    
    ++CurrentTick;

    // Example: turn 4 with CurrentTick 1 gives "3 turn". base.Tick at the end may advance
    // CurrentTick again.
    int countdown = (int)spellData.GetParam(CharacterDataManager.SpellParam.turn) - CurrentTick;

    if (countdown <= 0)
    {
      // kill the bot when countdown ends
      Hero.HealthModifierData modData = new Hero.HealthModifierData(spellTarget, -spellTarget.CurrentHealth, Hero.HealthModifier.DirectDamage);
      ResultHealthChange(spellTarget, modData);
    }
    else
    {
      ResultModify(spellTarget, countdown.ToString() + " turn");
    }

    base.Tick();
  }

  //*******************************
  // copy constructor
  //*******************************
  protected EffectHealBotController(EffectHealBotController other) : base(other)
  {
  }

  public override BaseCastable Clone()
  {
    return new EffectHealBotController(this);
  }
}
