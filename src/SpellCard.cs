/*
 * Slides a spell card 50 units below its starting height to show it and back to hide it, each over
 * half a second.
 */
using Holoville.HOTween;
using UnityEngine;

public class SpellCard : BanditsBehaviour
{
    private const float OffsetY = -50f;
    private float startY;

    private SpellDescription SpellDesc;

    private void Awake()
    {
        // Captured once so both tweens aim at fixed heights rather than drifting.
        startY = transform.localPosition.y;
        SpellDesc = GetComponent<SpellDescription>();
    }

    public void ShowCard(CharacterDataManager.SpellData spellData, Hero spellCaster, int spellCost)
    {
        // Without a name key the card stays put and keeps old data.
        if (!string.IsNullOrEmpty(spellData.CardEntry.NameLocalizationKey))
        {
            // Set card data.
            SpellDesc.SetData(spellData, spellCaster, spellCost);

            // Adjust the card to have spell data appear.
            HOTween.Kill(transform);
            HOTween.To(transform, 0.5f, new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", new Vector3(transform.localPosition.x, startY + SpellCard.OffsetY, transform.localPosition.z))
                );
        }
    }

    public void HideCard()
    {
        // Killing first stops a running show tween from fighting this one.
        HOTween.Kill(transform);
        HOTween.To(transform, 0.5f, new TweenParms()
            .AutoKill(true)
            .Prop("localPosition", new Vector3(transform.localPosition.x, startY, transform.localPosition.z))
            );
    }
}
