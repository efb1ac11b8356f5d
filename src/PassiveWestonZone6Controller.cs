/*
 * Attaches an EffectWestonZone6Controller passive to the caster itself, then calls
 * PassiveBase.Select with the same arguments.
 */
using UnityEngine;

public class PassiveWestonZone6Controller : PassiveBase
{
    public PassiveWestonZone6Controller()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectWestonZone6Controller());
        base.Select(caster, target, data);
    }
}
