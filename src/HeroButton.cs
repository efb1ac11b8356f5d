/*
 * Turns a hero into a clickable target for duel selection. Each Show*Selection method sets the
 * mode flags and calls ShowSelection, which picks highlight sprites, sets the hero's brightness
 * and starts or stops looping pulse tweens; HideSelection undoes all of it. Pointer events from
 * tk2dUIItem, subscribed in Awake and removed in OnDestroy, only act while IsSelectionActive
 * holds. The press, hover and up handlers reach every hero on the same team through
 * Hero.HeroButton, keeping team feedback in step. In team mode, scaling and dimming go to
 * DuelUIManager's TeamSelects instead of the three local sprites.
 */
using System.Linq;
using UnityEngine;
using Holoville.HOTween;

[RequireComponent(typeof(tk2dUIItem)), RequireComponent(typeof(Hero))]
public class HeroButton : BanditsBehaviour
{
    public tk2dSprite SelectionBasic;
    public tk2dSprite SelectionMiddle;
    public tk2dSprite SelectionTop;

    private tk2dUIItem uiItem;
    private Hero hero;
    /// <summary>
    /// A non-null heroPulseSequence is what StartPulse checks to decide that pulsing is already
    /// running.
    /// </summary>
    private Sequence heroPulseSequence;
    private Sequence basicPulseSequence;
    private Sequence middlePulseSequence;
    private Sequence topPulseSequence;
    /// <summary>
    /// Captured in Start; StopPulse snaps the hero and all three sprites back to this scale.
    /// </summary>
    private Vector3 normalScale;

    /// <summary>
    /// Set on a press during an active selection and cleared on release or up. While it is set,
    /// hover changes are ignored.
    /// </summary>
    private bool isDown = false;
    private bool isSelecting = false;
    /// <summary>
    /// The Show* methods always set these three flags together, and HideSelection clears them.
    /// </summary>
    private bool isSelectTeam = false;
    private bool isSelectSelf = false;
    private bool isSelectEnabled = false;

    private string highlightName;
    private string factionBonusName;

    /// <summary>
    /// Used as uniform scales: hover grows the selection by 15%, and a press shrinks it to 95%.
    /// </summary>
    public float hoverScale = 1.15f;
    public float downScale = 0.95f;

    private const float PulseTime = 1f;

    public bool IsHover { get; private set; }

    void Awake()
    {
        uiItem = GetComponent<tk2dUIItem>();
        hero = GetComponent<Hero>();
        uiItem.OnDown += OnDown;
        uiItem.OnRelease += OnRelease;
        uiItem.OnClick += OnClick;
        uiItem.OnHoverOut += OnHoverOut;
        uiItem.OnHoverOver += OnHoverOver;
        uiItem.OnUp += OnUp;
    }

    void Start()
    {
        normalScale = transform.localScale;
        SelectionBasic.gameObject.ToggleRenderer(false);
        SelectionMiddle.gameObject.ToggleRenderer(false);
        SelectionTop.gameObject.ToggleRenderer(false);
    }

    void OnDestroy()
    {
        uiItem.OnDown -= OnDown;
        uiItem.OnRelease -= OnRelease;
        uiItem.OnClick -= OnClick;
        uiItem.OnHoverOut -= OnHoverOut;
        uiItem.OnHoverOver -= OnHoverOver;
        uiItem.OnUp -= OnUp;
        StopPulse();
    }

    private void StartPulse()
    {
        // Guard against stacking duplicate loops; a fresh restart needs StopPulse first, as
        // ShowSelection does for team and self modes.
        if (heroPulseSequence != null) return;
        ScaleSelection(normalScale);
        DimSelection(1f);

        Transform animatedObject = hero.GetAnimationContainer();
        // Loops(-1) repeats forever, growing to 1.05 over PulseTime and back to 1, so each cycle
        // lasts 2 seconds.
        heroPulseSequence = new Sequence(new SequenceParms().Loops(-1));
        heroPulseSequence.Append(HOTween.To(animatedObject, PulseTime, new TweenParms().Prop("localScale", new Vector3(1.05f, 1.05f, 1.05f))));
        heroPulseSequence.Append(HOTween.To(animatedObject, PulseTime, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))));
        heroPulseSequence.Play();

        // Each selection sprite gets its own sequence with the same timing. These tween the local
        // transforms directly, even in team mode.
        basicPulseSequence = new Sequence(new SequenceParms().Loops(-1));
        basicPulseSequence.Append(HOTween.To(SelectionBasic.transform, PulseTime, new TweenParms().Prop("localScale", new Vector3(1.05f, 1.05f, 1.05f))));
        basicPulseSequence.Append(HOTween.To(SelectionBasic.transform, PulseTime, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))));
        basicPulseSequence.Play();

        middlePulseSequence = new Sequence(new SequenceParms().Loops(-1));
        middlePulseSequence.Append(HOTween.To(SelectionMiddle.transform, PulseTime, new TweenParms().Prop("localScale", new Vector3(1.05f, 1.05f, 1.05f))));
        middlePulseSequence.Append(HOTween.To(SelectionMiddle.transform, PulseTime, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))));
        middlePulseSequence.Play();

        topPulseSequence = new Sequence(new SequenceParms().Loops(-1));
        topPulseSequence.Append(HOTween.To(SelectionTop.transform, PulseTime, new TweenParms().Prop("localScale", new Vector3(1.05f, 1.05f, 1.05f))));
        topPulseSequence.Append(HOTween.To(SelectionTop.transform, PulseTime, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))));
        topPulseSequence.Play();
    }

    private void StopPulse()
    {
        // Each sequence is killed and nulled so StartPulse can rebuild it. The null checks on the
        // sprites let this also run from OnDestroy.
        hero.ScaleAnimation(normalScale);
        if (heroPulseSequence != null)
        {
            HOTween.Kill(heroPulseSequence);
            heroPulseSequence = null;
        }
        if (SelectionBasic != null) SelectionBasic.transform.localScale = normalScale;
        if (basicPulseSequence != null)
        {
            HOTween.Kill(basicPulseSequence);
            basicPulseSequence = null;
        }
        if (SelectionMiddle != null) SelectionMiddle.transform.localScale = normalScale;
        if (middlePulseSequence != null)
        {
            HOTween.Kill(middlePulseSequence);
            middlePulseSequence = null;
        }
        if (SelectionTop != null) SelectionTop.transform.localScale = normalScale;
        if (topPulseSequence != null)
        {
            HOTween.Kill(topPulseSequence);
            topPulseSequence = null;
        }
    }
    
    private void ScaleSelection(Vector3 scale)
    {
        hero.ScaleAnimation(scale);
        // Team mode scales the shared TeamSelects instead of this hero's own sprites.
        if (isSelectTeam) BanditsSingleton<DuelUIManager>.Instance.TeamSelects.ScaleSelect(scale);
        else
        {
            SelectionBasic.transform.localScale = scale;
            SelectionMiddle.transform.localScale = scale;
            SelectionTop.transform.localScale = scale;
        }
    }

    public void DimSelection(float dim)
    {
        // The hero itself is always reset to full brightness; only the selection takes dim. For
        // example, 1.25 brightens on hover and 0.5 darkens on press, through the "_Val" material
        // float.
        SetHeroDim(1f);
        if (isSelectTeam) BanditsSingleton<DuelUIManager>.Instance.TeamSelects.DimSelect(dim);
        else
        {
            GeneralUtils.SetMaterialFloat(SelectionBasic.gameObject, "_Val", dim);
            GeneralUtils.SetMaterialFloat(SelectionMiddle.gameObject, "_Val", dim);
            GeneralUtils.SetMaterialFloat(SelectionTop.gameObject, "_Val", dim);
        }
    }

    public void SetHeroDim(float value)
    {
        hero.SetRBG(value);
        GeneralUtils.SetMaterialFloat(hero.gameObject, "_Val", value);
	}

	/// <summary>
	/// With both names empty, an opponent hero gets the plain "tileHighlight" sprite.
	/// </summary>
	public void ShowNormalSelection(string highlight = "", string factionBonus = "")
    {
        isSelectEnabled = true;
        isSelectSelf = false;
        isSelectTeam = false;
        highlightName = highlight;
        factionBonusName = factionBonus;
        ShowSelection();
    }

    public void ShowTeamSelection()
    {
        isSelectEnabled = true;
        isSelectSelf = false;
        isSelectTeam = true;
        highlightName = string.Empty;
        factionBonusName = string.Empty;
        ShowSelection();
    }

    /// <summary>
    /// With isSelectEnabled false, the hero is dimmed to 0.5 without pulsing, and IsSelectionActive
    /// is false, so a click goes to MapFadeClicked.
    /// </summary>
    public void ShowDisableSelection()
    {
        isSelectEnabled = false;
        isSelectSelf = true;
        isSelectTeam = false;
        highlightName = string.Empty;
        factionBonusName = string.Empty;
        ShowSelection();
    }

    public void ShowSelfSelection()
    {
        isSelectEnabled = true;
        isSelectSelf = true;
        isSelectTeam = false;
        highlightName = string.Empty;
        factionBonusName = string.Empty;
        ShowSelection();
    }

    private void ShowSelection()
    {
        if (!isSelectTeam)
        {
            // Only heroes on the opponent team get sprite variants. The order is: a highlight name
            // (basic sprite plus a middle layer named with a "2" suffix), then the disabled tile,
            // then the normal tile with an optional faction bonus on the top layer.
            if (hero.CurrentTeam == BanditsSingleton<DuelManager>.Instance.opponentTeam)
            {
                if (!string.IsNullOrEmpty(highlightName))
                {

                    SelectionBasic.spriteId = SelectionBasic.GetSpriteIdByName(highlightName);
                    SelectionMiddle.spriteId = SelectionMiddle.GetSpriteIdByName(highlightName + "2");
                    SelectionMiddle.gameObject.ToggleRenderer(true);
                }
                else if (!isSelectEnabled)
                {
                    SelectionBasic.spriteId = SelectionBasic.GetSpriteIdByName("tileHighlightDisabled");
                }
                else
                {
                    SelectionBasic.spriteId = SelectionBasic.GetSpriteIdByName("tileHighlight");
                    if (!string.IsNullOrEmpty(factionBonusName))
                    {
                        SelectionTop.spriteId = SelectionBasic.GetSpriteIdByName(factionBonusName);
                        SelectionTop.gameObject.ToggleRenderer(true);
                    }
                }
            }
            else
            {
                SelectionBasic.spriteId = SelectionBasic.GetSpriteIdByName("tileHighlight");
            }
            SelectionBasic.gameObject.ToggleRenderer(true);
        }
        hero.ToggleShadow(false);
        if (isSelectEnabled)
        {
            SetHeroDim(1f);
            // Team and self modes stop first so the StartPulse guard cannot skip, restarting the
            // pulse from scale 1. Normal mode keeps a pulse that is already running.
            if (isSelectTeam || isSelectSelf) StopPulse();
            StartPulse();
        }
        else
        {
            // A disabled selection leaves the hero at half brightness and motionless.
            SetHeroDim(0.5f);
            StopPulse();
        }
        isSelecting = true;
    }

    public void HideSelection(bool dim)
    {
        SelectionBasic.gameObject.ToggleRenderer(false);
        SelectionMiddle.gameObject.ToggleRenderer(false);
        SelectionTop.gameObject.ToggleRenderer(false);
        hero.ToggleShadow(true);
        StopPulse();
        // The dim argument picks 0.5 or full brightness for the hero once the selection is hidden.
        if (dim) SetHeroDim(0.5f);
        else SetHeroDim(1f);
        isSelecting = false;
        isSelectTeam = false;
        isSelectEnabled = false;
        isSelectSelf = false;
	}

	public bool IsSelectionActive()
    {
        // A disabled selection still has isSelecting set, so both flags are needed to accept
        // input.
        return isSelecting && isSelectEnabled;
    }

    private void OnDown()
    {
        if (IsSelectionActive())
        {
            isDown = true;
            foreach (Hero hero in hero.CurrentTeam.Heroes)
            {
                // Because && binds tighter than ||, normal mode affects only this hero, while team
                // mode presses down every hero on the team.
                if (!isSelectTeam && hero == this.hero || isSelectTeam)
                {
                    hero.HeroButton.StopPulse();
                    hero.HeroButton.ScaleSelection(new Vector3(downScale, downScale, downScale));
                    hero.HeroButton.DimSelection(0.5f);
                }
            }
        }
    }

    private void OnRelease()
    {
        if (IsSelectionActive())
        {
            // Only a press that began on this button is restored to the hover look.
            if (isDown)
            {
                isDown = false;
                ScaleSelection(new Vector3(hoverScale, hoverScale, hoverScale));
                DimSelection(1f);
            }
        }
    }

    private void OnClick()
    {
        // Team mode passes null instead of a hero target.
        if (IsSelectionActive()) BanditsSingleton<DuelUIManager>.Instance.CastSpell(isSelectTeam ? null : hero);
        else BanditsSingleton<DuelUIManager>.Instance.MapFadeClicked();
    }

    private void OnHoverOut()
    {
        // Cleared unconditionally, even though OnHoverOver only sets it during an active
        // selection.
        IsHover = false;
        if (!isDown && IsSelectionActive())
        {
            // Pulses restart only when no teammate is hovered. If another teammate's IsHover is
            // already set, the team is left still.
            if (!hero.CurrentTeam.Heroes.ToList().Exists(x => x.HeroButton.IsHover))
            {
                foreach (Hero hero in hero.CurrentTeam.Heroes)
                {
                    if (hero.HeroButton.IsSelectionActive())
                    {
                        if (isSelectTeam) hero.HeroButton.DimSelection(1f);
                        hero.HeroButton.StartPulse();
                    }
                }
            }
            // In normal mode, this hero's selection always returns to brightness 1 on leaving.
            if (!isSelectTeam) DimSelection(1f);
        }
    }

    private void OnHoverOver()
    {
        if (!isDown && IsSelectionActive())
        {
            IsHover = true;
            foreach (Hero hero in hero.CurrentTeam.Heroes)
            {
                // Every teammate stops pulsing, so in normal mode only the hovered hero is
                // enlarged. In team mode the whole team is scaled and brightened.
                hero.HeroButton.StopPulse();
                if (isSelectTeam)
                {
                    hero.HeroButton.ScaleSelection(new Vector3(hoverScale, hoverScale, hoverScale));
                    hero.HeroButton.DimSelection(1.25f);
                }
            }
            if (!isSelectTeam)
            {
                ScaleSelection(new Vector3(hoverScale, hoverScale, hoverScale));
                DimSelection(1.25f);
            }
        }
    }

    private void OnUp()
    {
        if (IsSelectionActive())
        {
            // Ends the press and restarts pulsing on every teammate whose selection is active.
            isDown = false;
            foreach (Hero hero in hero.CurrentTeam.Heroes)
            {
                if (hero.HeroButton.IsSelectionActive())
                {
                    hero.HeroButton.StartPulse();
                }
            }
        }
    }
}
