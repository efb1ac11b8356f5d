/*
 * Adds no effect of its own; Select only forwards to PassiveBase.Select.
 */
using UnityEngine;

public class PassiveItemUpInZone : PassiveBase
{
    public PassiveItemUpInZone()
    { 
    }
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        base.Select(caster, target, data);
    }
}
