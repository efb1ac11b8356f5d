/*
 * Gives a hero an AI custom action that casts the common spell "MoleReadyUp" onto a living
 * teammate whose HeroClass is "MoleKing", if the hero can use that spell. Select must run first so
 * that ReadyData is loaded.
 */
using System.Collections.Generic;


public class EffectMoleController : BaseEffect
{

  CharacterDataManager.SpellData ReadyData;

  //*******************************
  // constructor
  //*******************************
  public EffectMoleController()
  {
  }

  //*******************************
  // callbacks
  //*******************************
  public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
  {
    // The spell is always looked up by this fixed name, whatever the spell data holds.
    ReadyData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("MoleReadyUp");
    base.Select(caster, target, data);
  }

  public override bool RunCustomAction()
  {
    if (!IsActive())
    {
      return false;
    }

    if(spellTarget.CanUseSpell(ReadyData, true))
    {
      // Find returns the first hero with that class, or null if there is none.
      Hero MoleKing = new List<Hero>(spellTarget.CurrentTeam.Heroes).Find(x => x.HeroClass == "MoleKing");
      // When no living MoleKing is found, RunCustomAction reports that no action was taken.
      if(MoleKing != null && MoleKing.CurrentHealth > 0)
      {
        SpellBase ready = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(ReadyData, spellTarget);
        // The hero casts the ready spell on the MoleKing, and true tells the caller that an action
        // was taken.
        ready.Select(spellTarget, MoleKing, ReadyData);
        return true;
      }
    }

    return false;
  }
  //*******************************
  // copy constructor
  //*******************************
  protected EffectMoleController(EffectMoleController other) : base(other)
  {
  }

  public override BaseCastable Clone()
  {
    return new EffectMoleController(this);
  }
}
