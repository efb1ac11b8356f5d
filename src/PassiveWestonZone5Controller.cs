/*
 * Attaches an EffectWestonZone5Controller passive to the caster itself, then calls
 * PassiveBase.Select with the same arguments.
 */
using UnityEngine;

public class PassiveWestonZone5Controller : PassiveBase
{
    public PassiveWestonZone5Controller()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectWestonZone5Controller());
        base.Select(caster, target, data);
    }
}
