/// <summary>
/// Marks a bot with the Taunt status and icon from construction. Direct damage from spells that
/// target opponents uses up its charges through DecrementCharge, and each tick counts down the
/// spell's turns, bringing the bot's health to zero when the count runs out.
/// </summary>
public class EffectTankBotController : BaseEffect
{

  //*******************************
  // constructor
  //*******************************
  public EffectTankBotController()
  {
    Icon = "statusTaunt";
    Statuses.Add(BaseCastable.Status.Taunt);
  }
  //*******************************
  // callbacks
  //*******************************
  public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
  {
    if (!IsActive())
    {
      return;
    }
    // Only spells whose target type is Opponent use up a charge. Other direct damage leaves the
    // count unchanged.
    if (modData.CastSpell.spellData.TargetType == CharacterDataManager.TargetType.Opponent)
    {
      DecrementCharge(modData.CastSpell);
    }
  }
  public override void Tick()
  {
    ++CurrentTick;

    // Example: turn 2 with CurrentTick 1 gives "1 turn", and CurrentTick 2 gives 0, which kills
    // the bot. base.Tick may also advance CurrentTick.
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
  protected EffectTankBotController(EffectTankBotController other) : base(other)
  {
  }

  public override BaseCastable Clone()
  {
    return new EffectTankBotController(this);
  }
}
