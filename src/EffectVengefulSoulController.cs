/*
 * Casts a rotating queue of three common spells, loaded in Select from the spell, spell2 and
 * spell3 parameters. RunCustomAction casts the spell at the front whenever the affected hero can
 * use it, then rotates the queue, so successful casts go through the three spells in turn. The
 * copy constructor gives each clone its own list, so rotating one clone's queue does not reorder
 * another's.
 */
using System.Collections.Generic;

public class EffectVengefulSoulController : BaseEffect
{
  //*******************************
  // constructor
  //*******************************
  public EffectVengefulSoulController()
  {
  }

  //*******************************
  // callbacks
  //*******************************
  public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
  {
    // append the three spells to queue
    SpellDatas.Add(BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(data.GetParamStr(CharacterDataManager.SpellParam.spell)));
    SpellDatas.Add(BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(data.GetParamStr(CharacterDataManager.SpellParam.spell2)));
    SpellDatas.Add(BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(data.GetParamStr(CharacterDataManager.SpellParam.spell3)));

    base.Select(caster, target, data);
  }

  public override bool RunCustomAction()
  {
    if (!IsActive())
    {
      return false;
    }

    if (spellTarget.CanUseSpell(SpellDatas[0], true))
    {
      // cast Angry on self and Submerge from AI
      Hero target = null;
      // A spell named Vengeful1 is aimed at the affected hero itself; any other spell gets the
      // target that the AIManager picks for it.
      if (SpellDatas[0].Name == "Vengeful1")
      {
        target = spellTarget;
      }
      else
      {
        AIManager manager = BanditsSingleton<DuelManager>.Instance.GetComponent<AIManager>();
        target = manager.SelectSpell(spellTarget, SpellDatas[0]);
      }
      SpellBase taunt = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(SpellDatas[0], spellTarget);
      taunt.Select(spellTarget, target, SpellDatas[0]);
      // Only a successful cast rotates the queue, so a spell the hero cannot use stays at the
      // front and is tried again on the next call; for example [A, B, C] becomes [B, C, A].
      AdanceIndex();
      return true;
    }
    return false;
  }

  void AdanceIndex()
  {
    // move first element to end of list, which is of queue back
    CharacterDataManager.SpellData first = SpellDatas[0];
    SpellDatas.RemoveAt(0);
    SpellDatas.Add(first);
  }

  //*******************************
  // copy constructor
  //*******************************
  protected EffectVengefulSoulController(EffectVengefulSoulController other) : base(other)
  {
    // The list is rebuilt rather than shared, so the clone starts in the same order but rotates on
    // its own.
    SpellDatas = new List<CharacterDataManager.SpellData>(other.SpellDatas);
  }
  public override BaseCastable Clone()
  {
    return new EffectVengefulSoulController(this);
  }
  //*******************************
  // members
  //*******************************
  List<CharacterDataManager.SpellData> SpellDatas = new List<CharacterDataManager.SpellData>();
}
