/// <summary>
/// Ties a team to the hero that holds this effect. When an effect ends on a living teammate who no
/// longer has the Stealth status, it queues a stealth spell from the holder onto that teammate.
/// When the holder's health reaches zero after direct damage, it brings every living teammate's
/// health to zero through the damaging spell.
/// </summary>
public class EffectCEOController : BaseEffect
{
  //*******************************
  // constructor
  //*******************************
  public EffectCEOController()
  {
  }

  //*******************************
  // callbacks
  //*******************************
  public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
  {
    string spellToCast = data.GetParamStr(CharacterDataManager.SpellParam.spell);
    stealthData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(spellToCast);

    base.Select(caster, target, data);
  }

  public override void OnAllyEffectDeactivate(BaseCastable caller, BaseEffect effect)
  {
    // The guards skip the effect when it is inactive, when its holder is at zero health, or when
    // the teammate is at zero health.
    if (!IsActive())
    {
      return;
    }
    // cast Stealth for all ally upon destealthing
    if (spellTarget.CurrentHealth <= 0)
    {
      return;
    }
    if (effect.spellTarget.CurrentHealth <= 0)
    {
      return;
    }

    // No stealth spell is queued while the teammate still has Stealth.
    if (!effect.spellTarget.HasStatus(Status.Stealth))
    {
      SpellBase spell = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(stealthData, spellTarget);
      // use caller's enqueue to avoid in middle of another enqueued spell
      caller.EnqueueSelect(spell, spellTarget, effect.spellTarget, stealthData);
    }
  }

  public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
  {
    if (!IsActive())
    {
      return;
    }
    // all allies die when bot dies
    if (spellTarget.CurrentHealth <= 0)
    {
      foreach (Hero h in spellTarget.CurrentTeam.Heroes)
      {
        // Only living teammates other than the holder are hit. Each one's health change is minus
        // its current health.
        if (h != spellTarget && h.CurrentHealth > 0)
        {
          Hero.HealthModifierData dmgData = new Hero.HealthModifierData(h, -h.CurrentHealth, Hero.HealthModifier.DirectDamage);
          modData.CastSpell.ResultHealthChange(h, dmgData, false);
        }
      }
    }
  }

  //*******************************
  // copy constructor
  //*******************************
  protected EffectCEOController(EffectCEOController other) : base(other)
  {
  }

  public override BaseCastable Clone()
  {
    return new EffectCEOController(this);
  }

  //*******************************
  // members
  //*******************************
  CharacterDataManager.SpellData stealthData;
}
