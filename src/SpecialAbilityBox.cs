/*
 * Slides the box left 50 units for each extra spell.
 */
using Holoville.HOTween;
using UnityEngine;

public class SpecialAbilityBox : BanditsBehaviour
{
    public void OffsetBox(int numSpells)
    {
        transform.SetLocalX((numSpells - 1) * -50f - 25f);
    }
}
