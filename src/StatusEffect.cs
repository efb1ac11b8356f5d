/*
 * Fills one effect row with the effect's icon sprite and its description, and appends the
 * remaining turns for non-passive effects.
 */
using UnityEngine;
using System;
using TMPro;

public class StatusEffect : BanditsBehaviour 
{
    public tk2dSprite Background;
    public tk2dSprite Icon;

    public TextMeshPro Name;
    public TextMeshPro Turns;

    public Material Red;
    public Material Blue;
    
    public void SetData(BaseEffect baseEffect)
    {
        Icon.spriteId = Icon.GetSpriteIdByName(baseEffect.Icon);
        Name.text = BanditsSingleton<CharacterDataManager>.Instance.FindEffectDescription(baseEffect.EffectData.Type, baseEffect.spellData.Params);

        // Example: TotalDuration 5 and CurrentTick 3 give " [2 turns]"; 1 uses the singular form,
        // and zero or less adds nothing.
        int displayDuration = baseEffect.TotalDuration - baseEffect.CurrentTick;

        if (!baseEffect.IsPassive() && displayDuration > 0)
        {
            if (displayDuration == 1)
            {
                Name.text += " [1 turn]";
            }
            else
            {
                Name.text += String.Format(" [{0} turns]", displayDuration.ToString());
            }
        }
    }
}
