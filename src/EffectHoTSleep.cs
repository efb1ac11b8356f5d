using UnityEngine;
using S13Audio;

/// <summary>
/// Heal over time layered on EffectSleep. It heals by the caster's final HoT value as soon as it is
/// added, through the spell that added it. It heals again on each tick with no remaining delay,
/// showing a heal particle and short sound. A ticked heal also makes the next Cast play the target
/// animation and a longer heal sound.
/// </summary>
public class EffectHoTSleep : EffectSleep
{
    bool playCast;

	public EffectHoTSleep()
	{
		Icon = "statusHoT";
		Statuses.Add(Status.HoT);
	}
	
	protected EffectHoTSleep(EffectHoTSleep other) : base(other)
	{
	}
	
	public override void Tick()
	{
		//07 10 2015. Avoid double tick for HoT
		//Check, if tick ==0 start the effect.
		if (DelayTick <= 0)
		{
			var doTHoT = spellCaster.GetFinalHoT(this, spellTarget);
			ResultHealthChange(spellTarget, doTHoT, true);
			AddEffect(spellTarget, "healOverTime", "buff", "sfx_health_gain_short");
			playCast = true;
		}
		base.Tick();
	}
	
	public override void OnEffectAdd(BaseCastable caller, BaseEffect effect)
	{
		//07 10 2015. To handle new HoT as already active, play particle.
		if (effect == this)
		{
			var doTHoT = spellCaster.GetFinalHoT(this, spellTarget);
			caller.ResultHealthChange(spellTarget, doTHoT, true);
			caller.AddEffect(spellTarget, "healOverTime", "buff", "sfx_health_gain_short");
		}
	}

    public override void Cast()
    {
        if (playCast)
        {
            playCast = false;
            PlayTarget(spellTarget);
            S13Audio.AudioManager.Instance.PlayAudio("sfx_health_gain_long");
        }
        base.Cast();
    }
	
	public override BaseCastable Clone()
	{
		return new EffectHoTSleep(this);
	}
}
