/*
 * Wraps one ability slot button: SetData stores the spell and the hero's tier and rarity, shows
 * the slot unlocked and enables its button. RefreshData then redraws it and, when Locked has been
 * set, turns it into a locked slot showing the rank. Hover, down and up input from the sibling
 * tk2dUIItem is forwarded as AbilityBox events that carry the box itself. ToggleSelection swaps
 * the border sprite and turns the collider on or off.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(BaseButton))]
public class AbilityBox : BanditsBehaviour
{
    public AbilityInterface abilityInterface;

    public tk2dSprite locked;

    public tk2dSprite Border;

    public RankSprite ranks;

    public delegate void AbilityBoxDelegate(AbilityBox box);

    /// <summary>
    /// Each event starts with an empty handler, so the forwarding methods below can raise them
    /// without a null check.
    /// </summary>
    public event AbilityBoxDelegate OnAbilityClick = box => { };

    public event AbilityBoxDelegate OnAbilityDown = box => { };

    public event AbilityBoxDelegate OnAbilityUp = box => { };

    public event AbilityBoxDelegate OnAbilityHoverOver = box => { };

    public event AbilityBoxDelegate OnAbilityHoverOut = box => { };

    private BaseButton baseButton;

    private tk2dUIItem uiItem;

    /// <summary>
    /// Kept from SetData so RefreshData can show the rank on a locked slot later.
    /// </summary>
    private CharacterDataManager.Tier heroRank;

    private CharacterDataManager.Rarity heroRarity;

    public CharacterDataManager.SpellData Spell { get; private set; }

    public bool Locked { get; set; }

    private void Awake()
    {
        this.baseButton = this.GetComponent<BaseButton>();
        this.uiItem = this.GetComponent<tk2dUIItem>();
        // Subscribed here and removed in OnDestroy; uiItem must come from the same GameObject, so
        // the two methods must stay paired.
        this.uiItem.OnHoverOver += HandleHoverOver;
        this.uiItem.OnHoverOut += HandleHoverOut;
        this.uiItem.OnDown += HandleDown;
        this.uiItem.OnUp += HandleUp;
    }

    private void OnDestroy()
    {
        this.uiItem.OnHoverOver -= HandleHoverOver;
        this.uiItem.OnHoverOut -= HandleHoverOut;
        this.uiItem.OnDown -= HandleDown;
        this.uiItem.OnUp -= HandleUp;
    }

    public void SetData(CharacterDataManager.SpellData spellData, CharacterDataManager.Tier tier, CharacterDataManager.Rarity rarity)
    {
        this.Spell = spellData;
        this.heroRank = tier;
        this.heroRarity = rarity;
        // The interface gets null as its second argument.
        this.abilityInterface.SetData(spellData, null);
        if (this.locked != null)
        {
            this.locked.gameObject.SetActive(false);
        }

        // SetData does not reset Locked, so a box marked locked stays locked through the next
        // RefreshData.
        this.baseButton.Enabled = true;
    }

    public void RefreshData()
    {
        this.abilityInterface.RefreshData();

        // Locked is set from outside this class; without it this method only refreshes the
        // interface.
        if (this.Locked)
        {
            this.abilityInterface.HideElements();
            // After HideElements, the icon renderer is switched back on so the locked slot still
            // shows which ability it is.
            GeneralUtils.ToggleRenderer(this.abilityInterface.Icon.gameObject, true);
            if (this.locked != null)
            {
                this.locked.gameObject.SetActive(true);
            }

            if (this.ranks != null)
            {
                this.ranks.SetRank(this.heroRank, this.heroRarity);
            }

            // A disabled button also keeps ToggleSelection(false) from switching the collider back
            // on.
            this.baseButton.Enabled = false;
        }
    }

    public void ToggleSelection(bool selected)
    {
        if (selected)
        {
            this.Border.spriteId = this.Border.GetSpriteIdByName("buttonAttackSelected");
            // Turning off the collider of the selected box stops it from being pressed again while
            // it is selected.
            GeneralUtils.ToggleCollider(this.gameObject, false);
            return;
        }

        this.Border.spriteId = this.Border.GetSpriteIdByName("buttonAttack");
        // Only enabled boxes get their collider back, so locked slots stay unclickable after they
        // are deselected.
        if (this.baseButton.Enabled)
        {
            GeneralUtils.ToggleCollider(this.gameObject, true);
        }
    }

    private void HandleClick()
    {
        if (this.OnAbilityClick != null)
        {
            this.OnAbilityClick(this);
        }
    }

    private void HandleHoverOver()
    {
        this.OnAbilityHoverOver(this);
    }

    private void HandleHoverOut()
    {
        this.OnAbilityHoverOut(this);
    }

    private void HandleDown()
    {
        this.OnAbilityDown(this);
    }

    private void HandleUp()
    {
        this.OnAbilityUp(this);
    }
}
