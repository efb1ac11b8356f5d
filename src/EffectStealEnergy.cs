/*
 * Each tick, moves energy from one living opponent to the holder. It then plays a steal animation
 * on the following Cast: Tick sets playCast and Cast clears it, so the animation plays once per
 * steal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class EffectStealEnergy : BaseEffect
{
	/// <summary>
	/// Chosen on the first tick that finds a living opponent, and never replaced after that.
	/// </summary>
	private Hero target = null;
	private bool playCast = false;
	
	public EffectStealEnergy()
        : base()
    {
        Icon = "statusHyper";
		Statuses.Add(BaseCastable.Status.Hyper);
    }

    protected EffectStealEnergy(EffectStealEnergy other)
        : base(other)
    {
    }

    #region Callback handlers

    public override void Tick()
    {
		if (target == null)
		{
			Team otherTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(spellTarget.CurrentTeam);
			List<Hero> opponents = otherTeam.Heroes.ToList<Hero>().FindAll(x => x.CurrentHealth > 0);
			if (opponents.Count > 0)
			{
				target = opponents[0];
			}
		}
	
		if (target != null)
		{
			// Change the energy of each hero
			int energy = 0;
			// A value containing "%" scales the target team's energy. For example, GetParam 0.25
			// with 40 team energy moves 10; otherwise the number is used as it is.
			if (spellData.GetParamStr(CharacterDataManager.SpellParam.energy).Contains("%"))
    		{
				float percentage = spellData.GetParam(CharacterDataManager.SpellParam.energy);
	
				energy = (int)(target.CurrentTeam.Energy * percentage);
			}
			else
			{
				energy = (int)spellData.GetParam(CharacterDataManager.SpellParam.energy);
			}

			// The holder receives +energy and the target receives the same amount negated.
			ResultEnergyChange(spellTarget, target, energy);
			ResultEnergyChange(target, target, -energy);

			playCast = true;
		}
		
		base.Tick();
    }

    public override void Cast()
    {
		if (playCast)
		{
			playCast = false;
			PlayHeroAnimation(spellTarget, "stealEnergyNormal");
		}

    	base.Cast();
    }

    #endregion

    public override BaseCastable Clone()
    {
        return new EffectStealEnergy(this);
    }
}
