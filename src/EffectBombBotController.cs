/*
 * Counts down a bot's turns, posting the remaining turns each tick. When the count runs out, it
 * reduces the bot's own health to zero, adds an explode effect, and applies the bot's final
 * attacks to every hero on the other team that is not protected.
 */
using System.Collections.Generic;


public class EffectBombBotController : BaseEffect
{

  //*******************************
  // constructor
  //*******************************
  public EffectBombBotController()
  {
  }

  //*******************************
  // callbacks
  //*******************************
  public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
  {
    base.Select(caster, target, data);
  }
  public override void Tick()
  {
    // base.Tick at the end of this method advances CurrentTick again unless a delay or passive
    // state applies.
    ++CurrentTick;

    // The countdown comes from the spell's turn parameter, not from TotalDuration. Example: turn 3
    // with CurrentTick 1 gives "2 turn".
    int countdown = (int)spellData.GetParam(CharacterDataManager.SpellParam.turn) - CurrentTick;

    if (countdown <= 0)
    {
      // kill the bot before explosion
      Hero.HealthModifierData modData = new Hero.HealthModifierData(spellTarget, -spellTarget.CurrentHealth, Hero.HealthModifier.DirectDamage);
      ResultHealthChange(spellTarget, modData);
      AddEffect(spellTarget, "bombotExplode", "buff", "sfx_duel_buff");

      Team oppTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(spellTarget.CurrentTeam);
      // The attacks are worked out against a copy of the opposing team's hero list.
      Dictionary<Hero, Hero.HealthModifierData> healthChanges = spellTarget.GetFinalAttacks(this, new List<Hero>(oppTeam.Heroes), 0, 1, false);
      foreach (KeyValuePair<Hero, Hero.HealthModifierData> mod in healthChanges)
      {
        // send result for damge taken
        if (!IsProtected(mod.Key))
        {
          ResultHealthChange(mod.Key, mod.Value);
        }
      }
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
  protected EffectBombBotController(EffectBombBotController other) : base(other)
  {
  }

  public override BaseCastable Clone()
  {
    return new EffectBombBotController(this);
  }
}
