public class EffectElectroBotController : EffectStealEnergy
{
  int totalEnergy = 0;

  //*******************************
  // constructor
  //*******************************
  public EffectElectroBotController()
  {
  }

  // modify tick of steal energy
  public override void Tick()
  {
    // exec steal energy first
    base.Tick();

    int energyLost = EnergyChange(spellTarget);
    totalEnergy += energyLost;

    // deal damage over time based on % energy lost in total
    Hero.HealthModifierData modData = new Hero.HealthModifierData(spellTarget, (int)(-totalEnergy * spellData.GetParam(CharacterDataManager.SpellParam.ratio)), Hero.HealthModifier.DirectDamage);
    ResultHealthChange(spellTarget, modData);
  }

  //*******************************
  // copy constructor
  //*******************************
  protected EffectElectroBotController(EffectElectroBotController other) : base(other)
  {
  }

  public override BaseCastable Clone()
  {
    return new EffectElectroBotController(this);
  }
}
