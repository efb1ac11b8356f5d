/*
 * Dynamite spell that registers an EffectBlind debuff on every opposing hero with health above
 * zero, before SpellDynamite.Select. The thrown dynamite later plays these results.
 */
using UnityEngine;
using System.Linq;
using S13Audio;

public class SpellDynamiteBlind : SpellDynamite
{
    public SpellDynamiteBlind() : base() 
    {
    }

    // Action Functions
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        Team opponentTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(caster.CurrentTeam);

        foreach (Hero 																				h in opponentTeam.Heroes) 
        {
            if (h.CurrentHealth > 0) 
            {
                this.ResultAddDebuff(caster, h, new EffectBlind(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
            }
        }
        
        base.Select(caster, target, data);
    }
}
