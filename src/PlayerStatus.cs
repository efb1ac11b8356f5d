/*
 * Fills a hero's status panel. SetData clears the panel, then takes an icon for each active status
 * effect from the pool or clones it from the template, and stacks the icons downward in
 * StatusContainer. It then shows the portrait and rarity and picks a window anchor from the icon
 * count. With more than two icons, a looping HOTween sequence moves the container up and back
 * between two points. currentY, the pooled children and the endpoint fields are shared state that
 * ResetStatusWindow puts back to their starting values, so it runs before icons are added again.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

using Random = UnityEngine.Random;

using TMPro;

public class PlayerStatus : BanditsBehaviour
{
    public TextMeshPro Title;
    public CharacterAnimation Animation;
    public AnimationAnchor Anchor;
    public TextMeshPro Class;
    public TextMeshPro Rarity;
    public tk2dSprite FactionIcon;
    public tk2dSprite Glow;
    public Material MythicalMaterial;
    public Material EpicMaterial;
    public Material RareMaterial;
    public Material UncommonMaterial;
    public Material CommonMaterial;

    public Transform StatusContainer;
    public Transform StatusWindow;
    public GameObject StatusPool;
    public GameObject StatusTemplate;

    /// <summary>
    /// Kept so StopSequence can kill the running loop before the panel is rebuilt.
    /// </summary>
    private Sequence currentSequence;
    private Vector3 sequenceEndPoint1;
    private Vector3 sequenceEndPoint2;
    /// <summary>
    /// Captured in Start, so ResetStatusWindow and the second loop endpoint both depend on Start
    /// having run first.
    /// </summary>
    private Vector3 originalContainerPosition;

    /// <summary>
    /// Local y for the next icon; it drops by VerticalOffset per icon added and returns to zero on
    /// reset.
    /// </summary>
    private float currentY = 0f;

    public float VerticalOffset = 14f;
    public float SequenceTime = 2.0f;
    public Vector3 AnchorZero = new Vector3(87f, -70f, 0f);
    public Vector3 AnchorOne = new Vector3(87f, -31f, 0f);
    public Vector3 AnchorTwo = new Vector3(87f, -17f, 0f);

    private void Start()
    {
        originalContainerPosition = StatusContainer.localPosition;
    }

    public void SetData(Hero hero, int availablePassives)
    {
        // If it's a null hero, return (empty slot).
        if (hero == null)
        {
            // A null hero leaves the panel as it was, including any running sequence.
            return;
        }

        // Reset status container.
        ResetStatusWindow();

        // Loop through all effects.
        foreach (var statusIcon in hero.statusBar.StatusIcons)
        {
            // Skip if not active.
            if (!statusIcon.BaseEffect.IsActive())
            {
                continue;
            }

            // Create effect.
            AddNewStatusEffect(statusIcon);
        }

        // Set character portrait.
        SetCharacterPortrait(hero);

        // Play any necessary sequences.
        PlaySequence(StatusContainer.childCount, availablePassives);
    }

    /// <summary>
    /// Stops the loop, hides the title at the zero anchor, and returns every icon to the pool so
    /// the next SetData starts from y zero.
    /// </summary>
    public void ResetStatusWindow()
    {
        // Stop any running sequences.
        StopSequence();

        // Reset anchors.
        StatusWindow.localPosition = AnchorZero;
        Title.gameObject.SetActive(false);

        // Put any children back in the pool.
        currentY = 0f;
        // Reparenting a child to the pool removes it from StatusContainer, so childCount shrinks
        // each pass and index 0 is always the next child.
        while (StatusContainer.childCount > 0)
        {
            Transform child = StatusContainer.GetChild(0);
            child.parent = StatusPool.transform;
            child.localPosition = Vector3.zero;
        }
        StatusContainer.localPosition = originalContainerPosition;
    }

    private void SetCharacterPortrait(Hero hero)
    {
        // Set portrait.
        Animation.SpawnHeroAnimation(hero.DuelProfile.HeroProfile.HeroClass, hero.DuelProfile.HeroProfile.HeroTier,
            BanditsUtils.PortraitForRank(hero.DuelProfile.HeroProfile.HeroTier));
        Animation.ToggleShadow(false);
        Anchor.Refresh();

        // Set details.
        Class.text = hero.HeroData.ClassData.Character.LocalizedName;
        Rarity.text = hero.HeroData.ClassData.LocalizedRarity;
        FactionIcon.SetSprite(hero.HeroData.ClassData.FactionIcon);

        switch (hero.HeroData.ClassData.Rarity)
        {
            case CharacterDataManager.Rarity.Mythical:
                Rarity.fontMaterial = MythicalMaterial;
                break;
            case CharacterDataManager.Rarity.Epic:
                Rarity.fontMaterial = EpicMaterial;
                break;
            case CharacterDataManager.Rarity.Rare:
                Rarity.fontMaterial = RareMaterial;
                break;
            case CharacterDataManager.Rarity.Uncommon:
                Rarity.fontMaterial = UncommonMaterial;
                break;
            default:
                Rarity.fontMaterial = CommonMaterial;
                break;
        }

        // The sprite name is built from the enum name, so Epic gives "glowEpic".
        Glow.SetSprite("glow" + hero.HeroData.ClassData.Rarity.ToString());
    }

    public void AddNewStatusEffect(StatusIcon icon)
    {
        // Get status effect data.
        var effectData = icon.BaseEffect;

        // Return if we don't have any data.
        if (effectData.EffectData == null)
        {
            return;
        }

        // Check for an available template object to add.
        GameObject statusEffect = null;
        // The pool holds icons moved there by ResetStatusWindow; only when it is empty is a new
        // one cloned.
        if (StatusPool.transform.childCount > 0)
        {
            // Reuse the pooled object.
            statusEffect = StatusPool.transform.GetChild(0).gameObject;
        }
        else
        {
            // Create a new status effect to show.
            statusEffect = (GameObject)UnityEngine.Object.Instantiate(StatusTemplate, Vector3.zero, Quaternion.identity);
            statusEffect.SetActive(true);
        }

        
        // Set the icon data.
        var statusEffectIcon = statusEffect.GetComponent<StatusEffect>();
        statusEffectIcon.SetData(effectData);

        // Position the icon.
        statusEffect.transform.parent = StatusContainer;
        // With the default offset of 14, three icons land at y 0, -14 and -28, each at local z 15.
        statusEffect.transform.localPosition = new Vector3(0f, currentY, 15f);
        statusEffect.SetLayerRecursively(gameObject.layer);

        currentY -= VerticalOffset;
    }

    /// <summary>
    /// Tweens the container to startPoint, endPoint, startPoint and endPoint, each taking
    /// SequenceTime, and Loops(-1) repeats that without end until the sequence is killed.
    /// </summary>
    private void PlaySequence(Vector3 startPoint, Vector3 endPoint)
    {
        // Create a looping sequence.
        currentSequence = new Sequence(new SequenceParms().Loops(-1));

        // Append tweens.
        currentSequence.Append(HOTween.To(StatusContainer, SequenceTime, new TweenParms()
            .Prop("localPosition", startPoint)
            .Ease(EaseType.Linear)
            ));
        currentSequence.Append(HOTween.To(StatusContainer, SequenceTime, new TweenParms()
            .Prop("localPosition", endPoint)
            .Ease(EaseType.Linear)
            ));
        currentSequence.Append(HOTween.To(StatusContainer, SequenceTime, new TweenParms()
            .Prop("localPosition", startPoint)
            .Ease(EaseType.Linear)
            ));
        currentSequence.Append(HOTween.To(StatusContainer, SequenceTime, new TweenParms()
            .Prop("localPosition", endPoint)
            .Ease(EaseType.Linear)
            ));

        // Start and keep track.
        currentSequence.Play();
    }

    /// <summary>
    /// Zero icons use AnchorZero with no title, one uses AnchorOne, and two or more use AnchorTwo;
    /// only counts above two start the loop.
    /// </summary>
    private void PlaySequence(int effectCount, int availablePassives)
    {
        // Set anchor for 0 effects only.
        if(effectCount == 0)
        {
            StatusWindow.localPosition = AnchorZero;
            Title.gameObject.SetActive(false);
        }

        // Set anchor for 1 effects.
        else if (effectCount == 1)
        {
            StatusWindow.localPosition = AnchorOne;
            Title.gameObject.SetActive(true);
        }

            // Set anchor for n + 2 effects.
        else
        {
            StatusWindow.localPosition = AnchorTwo;
            Title.gameObject.SetActive(true);

            // Are we looping?
            if (effectCount > 2)
            {
                // Grab end points.
                CalculateSequeceEndpoints();
                PlaySequence(sequenceEndPoint1, sequenceEndPoint2);
            }
        }

        // Set any offset if necessary.
        if (availablePassives > 0)
        {
            // The offset adds AnchorZero itself, so AnchorTwo (87, -17, 0) becomes (174, -87, 0).
            StatusWindow.localPosition += AnchorZero;
        }
    }

    public void StopSequence()
    {
        // Clear out endpoints.
        sequenceEndPoint1 = Vector3.zero;
        sequenceEndPoint2 = Vector3.zero;

        // Kill tween.
        if (currentSequence != null)
        {
            currentSequence.Kill();
        }
    }

    public void CalculateSequeceEndpoints()
    {
        // Get last child.
        var lastChild = StatusContainer.GetChild(StatusContainer.childCount - 1);
        // Moves the last icon's world position into the parent's space, the same space as
        // StatusContainer.localPosition.
        var localSpace = StatusContainer.parent.InverseTransformPoint(lastChild.position);
        // The distance is three-dimensional, so the icons' z of 15 counts too: with unit scale and
        // the last icon at (0, -28, 15) from the container, it is about 31.8 rather than 28.
        var distanceFrom = Mathf.Abs(Vector3.Distance(StatusContainer.localPosition, localSpace));

        // Add offset for end position.
        sequenceEndPoint1 = StatusContainer.localPosition + Vector3.up * distanceFrom;
        sequenceEndPoint2 = originalContainerPosition;
    }
}
