/*
 * Drives the duel screen's interface: it loads the arena background, mirrors both teams' energy,
 * lets the player pick a hero and one of its ability or passive buttons, highlights legal targets
 * and hands the chosen cast to DuelManager. Selection lives in selectedHero and selectedButton:
 * HeroSelected fills the button slots, AbilitySelected switches between the basic spell and a
 * chosen ability, ShowTargets and HideTargets paint the hero buttons, and CastSpell reads and
 * clears that state before queuing the spell. EndTurn, DuelResult, HandleGameOver,
 * HandleSecondChance and ShowDuelOverLayer switch the child objects and hero HUDs on and off. The
 * duelOver and secondWindUsed flags decide whether a loss first offers the second wind popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Holoville.HOTween;
using System;
using S13Audio;

/// <summary>
/// Scene-wide singleton for the duel interface; other duel code reaches it through the singleton
/// base rather than holding references.
/// </summary>
public class DuelUIManager : BanditsSceneSingleton<DuelUIManager>
{
    #region Variables
    public delegate void DuelInterfaceDelegate();
    /// <summary>
    /// Raised by DuelResult on a main-team win, after the victory layer is shown or, when
    /// HoldDuelWin is set, in place of it.
    /// </summary>
    public event DuelInterfaceDelegate OnDuelWin;
    /// <summary>
    /// Active ability slots in display order; HeroSelected fills them from index 0 upward, and the
    /// AbilityNClicked handlers address them by fixed index 0 to 5.
    /// </summary>
    public List<AbilityButton> abilities;
    /// <summary>
    /// Passive slots, filled and addressed the same way as abilities; their count of Available
    /// entries is passed to PlayerStatus.
    /// </summary>
    public List<AbilityButton> passives;
    public SpecialAbilityBox abilityBox;
    public TeamSelects TeamSelects;
    public SpellCard spellCard;
    public AutoBattle autoBattle;
    /// <summary>
    /// Preview slots for upcoming turns; UpdateNextTurn fills as many of them as it has heroes for,
    /// starting from index 0.
    /// </summary>
    public CharacterHead[] nextTurnCharacterSprite = new CharacterHead[3];
    public ObjectShake WorldObjectShake;
    public PlayerStatus PlayerStatus;
    public PlayerPanel PlayerPanel;
    public GameObject OptionPanel;
    public tk2dSprite Background;

    /// <summary>
    /// When true, a main-team win skips ShowDuelOverLayer inside DuelResult, but OnDuelWin still
    /// fires.
    /// </summary>
    public bool HoldDuelWin { set; get; }

    public GameObject nextTurnBox;
    public TextMeshPro energyText;
    public GameObject energyBox;
    public GameObject energyBoxSub;
    public ParticleAttracter particleAttractor;

    public TextMeshPro energyOppText;
    public GameObject energyOppBox;
    public GameObject energyOppBoxSub;
    public ParticleAttracter particleOppAttractor;

    [SerializeField]
    private GameObject abilityHelpBox;
    [SerializeField]
    private TextMeshPro abilityName;
    [SerializeField]
    private TextMeshPro abilityDescription;

    /// <summary>
    /// Set by ShowDuelOverLayer and cleared by InitiateDuel; while set, DuelResult ignores further
    /// results and energy arrivals play no collect sound.
    /// </summary>
    private bool duelOver;
    /// <summary>
    /// Allows exactly one second wind popup per lifetime of this manager; a second opponent win
    /// goes straight to the defeat layer.
    /// </summary>
    private bool secondWindUsed;

    /// <summary>
    /// Hero whose abilities fill the slots; stays set across EndTurn and is only replaced through
    /// HeroSelected.
    /// </summary>
    private Hero selectedHero = null;
    /// <summary>
    /// Ability or passive button currently chosen for casting; null means the selected hero's basic
    /// spell (Spells[0]) is in use.
    /// </summary>
    private AbilityButton selectedButton = null;

    private tk2dSprite mapFade;

    /// <summary>
    /// Transparent black, used on mapFade whenever no ability is chosen.
    /// </summary>
    private Color noFade = new Color(0, 0, 0, 0f);
    /// <summary>
    /// Half-transparent black that dims the map while an ability button is chosen.
    /// </summary>
    private Color halfFade = new Color(0, 0, 0, 0.5f);

    /// <summary>
    /// Last button that raised a hover-over event; HandleAbilityHoverOut compares against it so
    /// that a stale hover-out does not hide text from a newer hover.
    /// </summary>
    private AbilityButton hoverButton;
    #endregion

    #region Scene Management
    /// <summary>
    /// Looks up the map fade sprite by object name and subscribes to particle arrivals and button
    /// hovers; OnDestroy removes exactly these handlers, so any new subscription here needs a
    /// matching removal there.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        mapFade = GameObject.Find("MapFade").GetComponent<tk2dSprite>();

        particleAttractor.OnParticleArrived += OnArriveRefreshEnergy;
        particleOppAttractor.OnParticleArrived += OnArriveRefreshEnergyOpp;

        foreach (AbilityButton button in abilities)
        {
            button.OnHoverOver += HandleAbilityHoverOver;
            button.OnHoverOut += HandleAbilityHoverOut;
        }

        foreach (AbilityButton button in passives)
        {
            button.OnHoverOver += HandleAbilityHoverOver;
            button.OnHoverOut += HandleAbilityHoverOut;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Picks the background by duel type: Campaign uses the current region's tileset name, None
        // uses "Desert", PvP and Town both use "Town"; any other value loads no background.
        switch (BanditsSingleton<GameManager>.Instance.DuelType)
        {
            case GameManager.Duel.None:
                StartCoroutine(LoadBackground("Desert"));
                break;
            case GameManager.Duel.Campaign:
                StartCoroutine(LoadBackground(BanditsSingleton<GameManager>.Instance.Region.Tileset));
                break;
            case GameManager.Duel.PvP:
                StartCoroutine(LoadBackground("Town"));
                break;
            case GameManager.Duel.Town:
                StartCoroutine(LoadBackground("Town"));
                break;
        }

        // Starts the duel audio event with no delay once the background request has begun.
        AudioManager.Instance.InvokeEvent("evt_duel_begins", 0.0f);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        particleAttractor.OnParticleArrived -= OnArriveRefreshEnergy;
        particleOppAttractor.OnParticleArrived -= OnArriveRefreshEnergyOpp;

        foreach (AbilityButton button in abilities)
        {
            button.OnHoverOver -= HandleAbilityHoverOver;
            button.OnHoverOut -= HandleAbilityHoverOut;
        }

        foreach (AbilityButton button in passives)
        {
            button.OnHoverOver -= HandleAbilityHoverOver;
            button.OnHoverOut -= HandleAbilityHoverOut;
        }
    }

    /// <summary>
    /// Sets Background from the named collection, for example "Town" gives bundle "duelbg/town" and
    /// asset "DuelBackgroundTown", or the resource "DuelBackgrounds/Town/DuelBackgroundTown" when
    /// bundles are off.
    /// </summary>
    private IEnumerator LoadBackground(string backgroundName)
    {
        if (AssetBundleManager.UseAssetBundles)
        {
            // See if we can load from local first
            bool foundBundle = false;
            string bundleName = "duelbg/" + backgroundName.ToLower();

            BanditsSingleton<AssetBundleManager>.Instance.LoadFromCache(bundleName, (name, asset) =>
            {
                if (asset != null)
                {
                    tk2dSpriteCollectionData spriteCollectionData = OnLoadAsset("DuelBackground" + backgroundName, asset);
                    Background.SetSprite(spriteCollectionData, "backgroundDuel");

                    foundBundle = true;
                }
            }, true, true);

            // If not found in local, try to download from server
            if (!foundBundle)
            {
                // The coroutine waits here until the download routine finishes; a null asset
                // leaves Background unchanged.
                yield return StartCoroutine(BanditsSingleton<AssetBundleManager>.Instance.LoadBundlesRoutine(
                new List<string>() { bundleName },
                (name, asset) =>
                {
                    if (asset != null)
                    {
                        tk2dSpriteCollectionData spriteCollectionData = OnLoadAsset("DuelBackground" + backgroundName, asset);
                        Background.SetSprite(spriteCollectionData, "backgroundDuel");
                    }
                },
                null,
                true,
                false,
                true));
            }
        }
        else
        {
            // Without bundles the prefab must exist under Resources at this path, since the result
            // is used without a null check.
            GameObject spriteCollectionData = Resources.Load("DuelBackgrounds/" + backgroundName + "/DuelBackground" + backgroundName) as GameObject;
            Background.SetSprite(spriteCollectionData.GetComponent<tk2dSpriteCollectionData>(), "backgroundDuel");
        }
    }

    /// <summary>
    /// Loads the named prefab from the bundle and returns its tk2d sprite collection component.
    /// </summary>
    private tk2dSpriteCollectionData OnLoadAsset(string background, AssetBundle assetBundle)
    {
        GameObject spriteCollectionData = assetBundle.LoadAsset<GameObject>(background);
        return spriteCollectionData.GetComponent<tk2dSpriteCollectionData>();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Resets the duel UI for a new or resumed duel: clears duelOver, hides the result layer, shows
    /// every hero HUD and child object, and seeds both energy labels directly from the team Energy
    /// values.
    /// </summary>
    public void InitiateDuel()
    {
        duelOver = false;

        BanditsSingleton<DuelOverLayer>.Instance.HideLayer();

        foreach (Hero hero in BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes)
        {
            hero.ShowHud(true);
        }

        foreach (Hero hero in BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes)
        {
            hero.ShowHud(true);
        }

        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }

        energyText.text = BanditsSingleton<DuelManager>.Instance.mainTeam.Energy.ToString();
        energyOppText.text = BanditsSingleton<DuelManager>.Instance.opponentTeam.Energy.ToString();
    }

    /// <summary>
    /// Reads the label value from PopEnergyUI rather than Energy; it is called each time an energy
    /// particle reaches the player's box.
    /// </summary>
    public void RefreshEnergy()
    {
        energyText.text = BanditsSingleton<DuelManager>.Instance.mainTeam.PopEnergyUI().ToString();
    }

    public void RefreshOppEnergy()
    {
        energyOppText.text = BanditsSingleton<DuelManager>.Instance.opponentTeam.PopEnergyUI().ToString();
    }

    /// <summary>
    /// Handler for a main-team energy particle arriving: pulses the box once, updates the label,
    /// and plays the collect sound only while the duel is still running.
    /// </summary>
    private void OnArriveRefreshEnergy(ParticleSystem particleSystem)
    {
        BanditsUtils.Blurp(energyBoxSub.transform, 0.25f, 1.25f, new SequenceParms().Loops(1).AutoKill(true));
        RefreshEnergy();
        if (!duelOver)
        {
            AudioManager.Instance.PlayAudio("ui_resource_energy_collect");
        }
    }

    /// <summary>
    /// Same as OnArriveRefreshEnergy for the opponent's box and label.
    /// </summary>
    private void OnArriveRefreshEnergyOpp(ParticleSystem particleSystem)
    {
        BanditsUtils.Blurp(energyOppBoxSub.transform, 0.25f, 1.25f, new SequenceParms().Loops(1).AutoKill(true));
        RefreshOppEnergy();
        if (!duelOver)
        {
            AudioManager.Instance.PlayAudio("ui_resource_energy_collect");
        }
    }

    /// <summary>
    /// Refreshes the buttons first so a now-disabled selection is dropped, then clears any chosen
    /// button, disables every slot, hides the hero marker and removes the map dim.
    /// </summary>
    public void EndTurn()
    {
        UpdateButtons();
        if (selectedButton != null)
        {
            selectedButton.Hero.ShowMarker(false);
            selectedButton.ToggleSelection(false);
            selectedButton = null;
        }

        foreach (AbilityButton button in abilities)
        {
            button.Enable = false;
        }

        foreach (AbilityButton button in passives)
        {
            button.Enable = false;
        }

        // selectedHero itself is kept, so a later HeroSelected still hides this marker before
        // choosing the next hero.
        if (selectedHero != null)
        {
            selectedHero.ShowMarker(false);
        }
        mapFade.color = noFade;
    }

    /// <summary>
    /// Called at the start of a turn; takes no action in the UI.
    /// </summary>
    public void StartTurn(Team team)
    {

    }

    /// <summary>
    /// Routes the duel outcome; results arriving while the second wind popup is open or after the
    /// duel is over are ignored, so only the first final result takes effect.
    /// </summary>
    public void DuelResult(DuelManager.DuelResult result)
    {
        if (BanditsSingleton<SecondWindPopup>.Instance.Popup.Opened || duelOver)
        {
            return;
        }

        BanditsSingleton<OptionsPopup>.Instance.ClosePopup();
        BanditsSingleton<SurrenderPopup>.Instance.ClosePopup();
        if (result == DuelManager.DuelResult.MainWin)
        {
            // Hides the duel UI and stops auto battle before any result layer or popup appears.
            HandleGameOver();
            BanditsSingleton<PlayerManager>.Instance.AddQuestProgress("WinDuel", 1);

            if (!HoldDuelWin)
            {
                ShowDuelOverLayer(true);
            }

            if (OnDuelWin != null)
            {
                OnDuelWin();
            }

        }
        else if (result == DuelManager.DuelResult.OpponentWin)
        {
            HandleGameOver();
            // First loss opens the second wind popup and leaves duelOver false, so a later result
            // can still be handled.
            if (!secondWindUsed)
            {
                secondWindUsed = true;
                BanditsSingleton<SecondWindPopup>.Instance.OpenPopup();
            }
            else
            {
                ShowDuelOverLayer(false);
            }
        }
    }

    /// <summary>
    /// Shows the win or loss layer, hides every hero HUD and marks the duel over, which blocks
    /// further DuelResult calls until InitiateDuel runs again.
    /// </summary>
    public void ShowDuelOverLayer(bool playerWin)
    {
        BanditsSingleton<DuelOverLayer>.Instance.ShowLayer(playerWin);

        foreach (Hero hero in BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes)
        {
            hero.ShowHud(false);
        }

        foreach (Hero hero in BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes)
        {
            hero.ShowHud(false);
        }

        duelOver = true;
    }

    /// <summary>
    /// Ends auto battle and deactivates every direct child of this object, taking all duel controls
    /// off screen.
    /// </summary>
    public void HandleGameOver()
    {
        autoBattle.EndAutoBattle();

        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restores the UI after a second wind: reactivates every child, keeps the help box hidden and
    /// removes the result layer; duelOver was never set, so results are accepted again.
    /// </summary>
    public void HandleSecondChance()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        abilityHelpBox.SetActive(false);

        BanditsSingleton<DuelOverLayer>.Instance.HideLayer();
    }

    /// <summary>
    /// True only for the main team while the duel state is not a simulation.
    /// </summary>
    private bool CanProcessMainUI(Team team)
    {
        return team.Position == TeamPosition.Main && !BanditsSingleton<DuelManager>.Instance.State.IsSimulation;
    }

    /// <summary>
    /// True only for the opponent team while the duel state is not a simulation.
    /// </summary>
    private bool CanProcessOpponentUI(Team team)
    {
        return team.Position == TeamPosition.Opponent && !BanditsSingleton<DuelManager>.Instance.State.IsSimulation;
    }

    /// <summary>
    /// Refreshes every slot, then drops the current selection if its button has become disabled,
    /// clearing targets so nothing remains highlighted for a spell that can no longer be cast.
    /// </summary>
    private void UpdateButtons()
    {
        foreach (AbilityButton button in abilities)
        {
            button.RefreshData();
        }

        foreach (AbilityButton button in passives)
        {
            button.RefreshData();
        }

        if (selectedButton != null && !selectedButton.BaseButton.Enabled)
        {
            selectedButton.ToggleSelection(false);
            selectedButton.RefreshData();
            selectedButton = null;

            HideTargets();
        }
    }

    /// <summary>
    /// Clears all highlights (dimmed or not, per dim), then marks who the spell can hit; the team
    /// query may rewrite targetType through ref, so the later branches test the returned value, not
    /// spell.TargetType.
    /// </summary>
    private void ShowTargets(Hero caster, CharacterDataManager.SpellData spell, bool dim)
    {
        TeamSelects.HideSelects();

        foreach (Hero hero in BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes)
        {
            hero.HeroButton.HideSelection(dim);
        }

        foreach (Hero hero in BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes)
        {
            hero.HeroButton.HideSelection(dim);
        }

        CharacterDataManager.TargetType targetType = spell.TargetType;

        switch (targetType)
        {
            case CharacterDataManager.TargetType.Player:
            case CharacterDataManager.TargetType.PlayerAlly:
            case CharacterDataManager.TargetType.PlayerTeam:
                Dictionary<Hero, string> modPlayers = new Dictionary<Hero, string>();
                // Returns the main-team heroes this caster may target and can narrow the target
                // type, for example turning a team spell into a single-hero one.
                List<Hero> playerTargets = BanditsSingleton<DuelManager>.Instance.mainTeam.TargetablePlayerHeroes(caster, spell, ref targetType, ref modPlayers);

                if (targetType == CharacterDataManager.TargetType.Player || targetType == CharacterDataManager.TargetType.PlayerAlly)
                {
                    foreach (Hero iHero in BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes)
                    {
                        Hero hero = iHero;
                        // A hero is selectable only when it is in the target list and not
                        // isolated; every other main-team hero is shown as disabled.
                        if (playerTargets.Exists(x => x == hero) &&
                           !hero.IsIsolate())
                        {
                            hero.HeroButton.ShowNormalSelection(string.Empty, string.Empty);
                        }
                        else
                        {
                            hero.HeroButton.ShowDisableSelection();
                        }
                    }
                }
                else if (targetType == CharacterDataManager.TargetType.PlayerTeam)
                {
                    // With a single hero the team choice collapses to that hero's own button;
                    // otherwise TeamSelects shows a team-wide selector.
                    if (BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes.Count == 1)
                    {
                        BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes[0].HeroButton.ShowNormalSelection(string.Empty, string.Empty);
                    }
                    else
                    {
                        TeamSelects.ShowSelects(BanditsSingleton<DuelManager>.Instance.mainTeam);
                    }
                }
                break;
            case CharacterDataManager.TargetType.Self:
                // Highlights only the caster, and only if the caster is on the main team.
                foreach (Hero hero in BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes)
                {
                    if (hero == caster)
                    {
                        hero.HeroButton.ShowSelfSelection();
                    }
                }
                break;
            // Transfusion picks the whole opponent team, using the same single-hero shortcut as
            // the team cases.
            case CharacterDataManager.TargetType.Transfusion:
                if (BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes.Count == 1)
                {
                    BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes[0].HeroButton.ShowNormalSelection(string.Empty, string.Empty);
                }
                else
                {
                    TeamSelects.ShowSelects(BanditsSingleton<DuelManager>.Instance.opponentTeam);
                }
                break;
            case CharacterDataManager.TargetType.Opponent:
            case CharacterDataManager.TargetType.OpponentTeam:
                Dictionary<Hero, string> modOppHps = new Dictionary<Hero, string>();
                Dictionary<Hero, string> modOppStatus = new Dictionary<Hero, string>();
                // Besides the targets, fills per-hero preview strings for health and status
                // changes that are shown on the highlighted buttons.
                List<Hero> opponentTargets = BanditsSingleton<DuelManager>.Instance.opponentTeam.TargetableOpponentHeroes(caster, spell, ref targetType, ref modOppHps, ref modOppStatus);

                if (targetType == CharacterDataManager.TargetType.Opponent)
                {
                    foreach (Hero iHero in BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes)
                    {
                        Hero hero = iHero;
                        if (opponentTargets.Exists(x => x == hero))
                        {
                            // Heroes missing from a preview dictionary get an empty string, so
                            // their button shows no change for that field.
                            string modHP = string.Empty;
                            if (modOppHps.ContainsKey(hero))
                            {
                                modHP = modOppHps[hero];
                            }

                            string modStatus = string.Empty;
                            if (modOppStatus.ContainsKey(hero))
                            {
                                modStatus = modOppStatus[hero];
                            }

                            hero.HeroButton.ShowNormalSelection(modHP, modStatus);
                        }
                        else
                        {
                            hero.HeroButton.ShowDisableSelection();
                        }
                    }
                }
                else
                {
                    if (BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes.Count == 1)
                    {
                        BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes[0].HeroButton.ShowNormalSelection(string.Empty, string.Empty);
                    }
                    else
                    {
                        TeamSelects.ShowSelects(BanditsSingleton<DuelManager>.Instance.opponentTeam);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Removes every hero highlight without dimming and hides the team selectors.
    /// </summary>
    private void HideTargets()
    {
        foreach (Hero hero in BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes)
        {
            hero.HeroButton.HideSelection(false);
        }

        foreach (Hero hero in BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes)
        {
            hero.HeroButton.HideSelection(false);
        }

        TeamSelects.HideSelects();
    }

    /// <summary>
    /// Queues a cast on the given target for the current selection; with no hero selected it does
    /// nothing.
    /// </summary>
    public void CastSpell(Hero target)
    {
        if (selectedHero == null)
        {
            return;
        }

        // Copies the selection before HeroSelected(null) below clears it, because the cast still
        // needs the caster and the spell.
        Hero lastHero = selectedHero;
        AbilityButton lastButton = selectedButton;

        // A button that became disabled is deselected and cleared here, so HeroSelected will not
        // toggle it a second time.
        if (selectedButton != null && !selectedButton.BaseButton.Enabled)
        {
            selectedButton.ToggleSelection(false);
            selectedButton = null;
        }

        HideTargets();
        HeroSelected(null);
        abilityHelpBox.SetActive(false);

        // With no ability chosen the hero casts its basic spell, Spells[0]; otherwise the button's
        // hero and spell are used.
        if (lastButton == null)
        {
            BanditsSingleton<DuelManager>.Instance.AddSpellCast(lastHero, target, lastHero.HeroData.Spells[0]);
        }
        else
        {
            BanditsSingleton<DuelManager>.Instance.AddSpellCast(lastButton.Hero, target, lastButton.abilityInterface.Spell);
        }
    }

    /// <summary>
    /// Central selection switch: null resets to the basic spell, the already-chosen button toggles
    /// off, and any other button becomes the chosen one; with no hero selected it only clears the
    /// map dim.
    /// </summary>
    private void AbilitySelected(AbilityButton abilityButton)
    {
        if (selectedHero == null)
        {
            mapFade.color = noFade;
            return;
        }

        if (abilityButton != null)
        {
            // Clicking the chosen button again deselects it and shows the basic spell's targets
            // without dimming.
            if (abilityButton.Selected)
            {
                abilityButton.ToggleSelection();
                selectedButton = null;

                if (selectedHero != null)
                {
                    ShowTargets(selectedHero, selectedHero.HeroData.Spells[0], false);
                }
                else
                {
                    HideTargets();
                }

                mapFade.color = noFade;

                abilityHelpBox.SetActive(false);
            }
            else
            {
                // Switching buttons turns the old one off first, so at most one slot stays
                // selected.
                if (selectedButton != null)
                {
                    selectedButton.ToggleSelection();
                }

                abilityButton.ToggleSelection();
                selectedButton = abilityButton;
                // Targets are shown dimmed and the map is half faded while an ability is chosen,
                // and the help box shows that spell's name and description.
                ShowTargets(selectedButton.Hero, selectedButton.abilityInterface.Spell, true);
                mapFade.color = halfFade;

                abilityName.text = selectedButton.abilityInterface.Spell.LocalizedName;
                abilityDescription.text = selectedButton.abilityInterface.Spell.LocalizedDescription;
                abilityHelpBox.SetActive(true);
            }
        }
        else
        {
            // If a button was chosen only its toggle is reversed; with nothing chosen the old
            // highlights are cleared before the basic spell's targets are redrawn below.
            if (selectedButton != null)
            {
                selectedButton.ToggleSelection();
            }
            else
            {
                HideTargets();
            }

            selectedButton = null;

            if (selectedHero != null)
            {
                ShowTargets(selectedHero, selectedHero.HeroData.Spells[0], false);
            }

            mapFade.color = noFade;
            abilityHelpBox.SetActive(false);
        }
    }

    /// <summary>
    /// Makes hero the current selection (null clears it), rebuilds every ability and passive slot
    /// for it, resets to its basic spell, and updates the status and player panels.
    /// </summary>
    public void HeroSelected(Hero hero)
    {
        if (selectedButton != null)
        {
            selectedButton.ToggleSelection();
            selectedButton = null;
        }

        if (selectedHero != null)
        {
            selectedHero.ShowMarker(false);
        }

        selectedHero = hero;

        int abilityCount = 0;
        int passiveCount = 0;

        if (hero != null)
        {
            hero.ShowMarker(true);

            // Slots fill in order: the hero's non-basic spells, then the equipped mount's spell,
            // then the charm's spell, each going to the passive or active list by IsPassive. If
            // more entries than slots exist, the list indexing throws.
            foreach (CharacterDataManager.SpellData spell in hero.HeroData.Spells)
            {
                if (spell.IsBasic)
                {
                    continue;
                }
                else if (spell.IsPassive)
                {
                    passives[passiveCount].BaseButton.Enabled = true;
                    passives[passiveCount].SetData(hero, spell);
                    passives[passiveCount].RefreshData();

                    passiveCount++;
                }
                else
                {
                    abilities[abilityCount].BaseButton.Enabled = true;
                    abilities[abilityCount].SetData(hero, spell);
                    abilities[abilityCount].RefreshData();

                    abilityCount++;
                }
            }

            // An EquipMount value of 0 or less means no mount, so no mount slot is added.
            if (BanditsSingleton<PlayerManager>.Instance.EquipMount > 0)
            {
                MountDataManager.MountData mount = BanditsSingleton<MountDataManager>.Instance.GameMounts.Find(x => x.ID == BanditsSingleton<PlayerManager>.Instance.EquipMount);

                if (mount != null && mount.SpellData != null)
                {
                    if (mount.SpellData.IsPassive)
                    {
                        passives[passiveCount].BaseButton.Enabled = true;
                        passives[passiveCount].SetMountData(hero, mount);
                        passives[passiveCount].RefreshData();

                        passiveCount++;
                    }
                    else
                    {
                        abilities[abilityCount].BaseButton.Enabled = true;
                        abilities[abilityCount].SetMountData(hero, mount);
                        abilities[abilityCount].RefreshData();

                        abilityCount++;
                    }
                }
            }

            if (hero.DuelProfile.HeroProfile.Charm != null)
            {
                EquipmentDataManager.EquipmentItemData item = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(hero.DuelProfile.HeroProfile.Charm.EquID);

                if (item != null && item.Template.SpellData != null)
                {
                    if (item.Template.SpellData.IsPassive)
                    {
                        passives[passiveCount].BaseButton.Enabled = true;
                        passives[passiveCount].SetEquipData(hero, item);
                        passives[passiveCount].RefreshData();

                        passiveCount++;
                    }
                    else
                    {
                        abilities[abilityCount].BaseButton.Enabled = true;
                        abilities[abilityCount].SetEquipData(hero, item);
                        abilities[abilityCount].RefreshData();

                        abilityCount++;
                    }
                }
            }
        }

        // Slots past the filled count are given a null spell, clearing anything left from the
        // previously selected hero.
        for (int i = abilityCount; i < abilities.Count; i++)
        {
            abilities[i].SetData(hero, null);
        }

        for (int i = passiveCount; i < passives.Count; i++)
        {
            passives[i].SetData(hero, null);
        }

        // Resets the chosen ability; with a hero this shows the basic spell's targets, with null
        // it only clears the dim.
        AbilitySelected(null);

        PlayerStatus.SetData(hero, passives.FindAll(x => x.Available).Count);
        if (hero == null)
        {
            TogglePlayerPanel(false);
        }
        else
        {
            TogglePlayerPanel(true);
            // Positions the ability box for the number of active slots in use.
            abilityBox.OffsetBox(abilities.FindAll(x => x.Available).Count);
        }
    }

    public void TogglePlayerPanel(bool toggle)
    {
        PlayerPanel.ToggleShow(toggle);
    }

    public void ToggleNextTurns(bool toggle)
    {
        nextTurnBox.SetActive(toggle);
    }

    public void ToggleOptionPanel(bool toggle)
    {
        OptionPanel.SetActive(toggle);
    }

    /// <summary>
    /// Refreshes the status panel for the currently selected hero and its available passive count;
    /// does nothing while no hero is selected.
    /// </summary>
    public void UpdateHeroStatus(Hero hero)
    {
        if (selectedHero == null)
        {
            return;
        }

        PlayerStatus.SetData(selectedHero, passives.FindAll(x => x.Available).Count);
    }

    #region Ability Button Events
    /// <summary>
    /// Each click handler forwards its fixed slot to AbilitySelected only while that slot is
    /// enabled, so clicks after EndTurn are ignored.
    /// </summary>
    private void Ability1Clicked()
    {
        if (abilities[0].Enable)
        {
            AbilitySelected(abilities[0]);
        }
    }

    private void Ability2Clicked()
    {
        if (abilities[1].Enable)
        {
            AbilitySelected(abilities[1]);
        }
    }

    private void Ability3Clicked()
    {
        if (abilities[2].Enable)
        {
            AbilitySelected(abilities[2]);
        }
    }

    private void Ability4Clicked()
    {
        if (abilities[3].Enable)
        {
            AbilitySelected(abilities[3]);
        }
    }

    private void Ability5Clicked()
    {
        if (abilities[4].Enable)
        {
            AbilitySelected(abilities[4]);
        }
    }

    private void Ability6Clicked()
    {
        if (abilities[5].Enable)
        {
            AbilitySelected(abilities[5]);
        }
    }
    #endregion

    #region Passive Button Events
    /// <summary>
    /// Passive slots go through the same selection path as abilities, so choosing one also shows
    /// targets and the help box.
    /// </summary>
    private void Passive1Clicked()
    {
        if (passives[0].Enable)
        {
            AbilitySelected(passives[0]);
        }
    }

    private void Passive2Clicked()
    {
        if (passives[1].Enable)
        {
            AbilitySelected(passives[1]);
        }
    }

    private void Passive3Clicked()
    {
        if (passives[2].Enable)
        {
            AbilitySelected(passives[2]);
        }
    }

    private void Passive4Clicked()
    {
        if (passives[3].Enable)
        {
            AbilitySelected(passives[3]);
        }
    }

    private void Passive5Clicked()
    {
        if (passives[4].Enable)
        {
            AbilitySelected(passives[4]);
        }
    }

    private void Passive6Clicked()
    {
        if (passives[5].Enable)
        {
            AbilitySelected(passives[5]);
        }
    }
    #endregion

    /// <summary>
    /// Clicking the dimmed map cancels the chosen ability and returns to the basic spell.
    /// </summary>
    public void MapFadeClicked()
    {
        AbilitySelected(null);
    }

    /// <summary>
    /// Shows the spell card only for spells flagged IsAbility; other spells pass through without a
    /// card. spellCost defaults to 0.
    /// </summary>
    public void AddSpellCard(CharacterDataManager.SpellData spellData, Hero spellCaster, int spellCost = 0)
    {
        if (spellData.IsAbility)
        {
            spellCard.ShowCard(spellData, spellCaster, spellCost);
        }
    }

    public void RemoveSpellCard()
    {
        spellCard.HideCard();
    }

    /// <summary>
    /// Builds a queue of at least one more hero than there are preview slots by appending the whole
    /// sorted list of living, unstunned, awake heroes from both teams, repeating it as often as
    /// needed.
    /// </summary>
    public void UpdateNextTurn(Hero excludeHero)
    {
        if (BanditsSingleton<DuelManager>.Instance.IsAutoBattle)
        {
            return;
        }

        List<Hero> nextHeroes = new List<Hero>();
        // Example with 3 slots and actable heroes sorted [A, B]: pass one gives 2 entries, pass
        // two gives [A, B, A, B], the loop stops at 4, and the slots show A, B, A.
        while (nextHeroes.Count < nextTurnCharacterSprite.Length + 1)
        {
            List<Hero> actableHeroes = BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes.ToList().FindAll(x => x.CurrentHealth > 0 && !x.IsStun() && !x.IsSleep());
            actableHeroes.AddRange(BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes.ToList().FindAll(x => x.CurrentHealth > 0 && !x.IsStun() && !x.IsSleep()));

            BanditsSingleton<DuelManager>.Instance.SortHeroByReady(actableHeroes);

            nextHeroes.AddRange(actableHeroes);

            // If no hero can act, the list stays empty and the loop exits instead of spinning; the
            // slots are then left untouched.
            if (nextHeroes.Count == 0)
            {
                break;
            }
        }

        for (int i = 0; i < nextTurnCharacterSprite.Length; i++)
        {
            if (i < nextHeroes.Count)
            {
                nextTurnCharacterSprite[i].SpawnAnimation(nextHeroes[i]);
            }
        }
    }

    /// <summary>
    /// Flips auto battle, then reads the new state: turning it on clears targeting and selection
    /// and hides the turn preview, both energy boxes and the option panel through their renderers,
    /// and turning it off shows them again.
    /// </summary>
    public void ToggleAutoBattle()
    {
        BanditsSingleton<DuelManager>.Instance.ToggleAutoBattle();

        if (BanditsSingleton<DuelManager>.Instance.IsAutoBattle)
        {
            HideTargets();
            HeroSelected(null);

            GeneralUtils.ToggleRenderer(nextTurnBox, false);
            GeneralUtils.ToggleRenderer(energyBox, false);
            GeneralUtils.ToggleRenderer(energyOppBox, false);
            GeneralUtils.ToggleRenderer(OptionPanel, false);
        }
        else
        {
            GeneralUtils.ToggleRenderer(nextTurnBox, true);
            GeneralUtils.ToggleRenderer(energyBox, true);
            GeneralUtils.ToggleRenderer(energyOppBox, true);
            GeneralUtils.ToggleRenderer(OptionPanel, true);
        }
    }

    /// <summary>
    /// Acts only if this button is the last one hovered; the help box then either closes or goes
    /// back to the chosen ability's text.
    /// </summary>
    private void HandleAbilityHoverOut(AbilityButton abilityButton)
    {
        if (hoverButton == abilityButton)
        {
            if (selectedButton == null)
            {
                abilityHelpBox.SetActive(false);
            }
            else
            {
                abilityName.text = selectedButton.abilityInterface.Spell.LocalizedName;
                abilityDescription.text = selectedButton.abilityInterface.Spell.LocalizedDescription;
            }

            hoverButton = null;
        }
    }

    /// <summary>
    /// Hovering any slot replaces the help box text with that slot's spell and records it as the
    /// hovered button.
    /// </summary>
    private void HandleAbilityHoverOver(AbilityButton abilityButton)
    {
        abilityName.text = abilityButton.abilityInterface.Spell.LocalizedName;
        abilityDescription.text = abilityButton.abilityInterface.Spell.LocalizedDescription;
        hoverButton = abilityButton;
        abilityHelpBox.SetActive(true);
    }

    /// <summary>
    /// Shows or hides the ready bar on every hero HUD of both teams.
    /// </summary>
    public void ToggleReadyBars(bool toggle)
    {
        for (int i = 0; i < BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes.Count; i++)
        {
            HeroHUD heroHud = BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes[i].heroHud;
            heroHud.ToggleReadyBar(toggle);
        }

        for (int i = 0; i < BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes.Count; i++)
        {
            HeroHUD heroHud = BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes[i].heroHud;
            heroHud.ToggleReadyBar(toggle);
        }
    }

    /// <summary>
    /// Opens the surrender confirmation popup.
    /// </summary>
    private void HandleSurrenderClick()
    {
        BanditsSingleton<SurrenderPopup>.Instance.OpenPopup();
    }
    #endregion
}
