/*
 * Drives the hero promotion screen. SetData reads the chosen hero's metadata and fills in the
 * required-level text, the stat gains, the new ability and the essence cost, then sets up the
 * single recipe slot. Dragging or selecting a hero into the recipe goes through the public
 * SetRecipe, which copies the hero into RecipeOne.SelectItem and hides its source entry;
 * ClearRecipe undoes this. The private SetRecipe overload updates the recipe visuals, decides
 * whether the promote button is enabled and raises OnPromoteChange. A successful spend removes any
 * hero held in the recipe box, ranks up the base hero, saves, and plays the promotion effect
 * before raising OnPromoteActivate.
 */
using UnityEngine;
using System;
using System.Security;

using TMPro;

public class PromotePage : BanditsBehaviour
{

/*********************************************
* Internal Classes
*******************************************/
#region internal structures

[System.Serializable]
public class Recipe
{
    /// <summary>
    /// Root object of the recipe, hidden when SetRecipe finds the recipe inactive.
    /// </summary>
    public GameObject RecipeObject;
    /// <summary>
    /// Box that shows the required hero as a placeholder and, once filled, the profile that
    /// HandleClickSuccess removes.
    /// </summary>
    public HeroBoxItem BoxItem;
    /// <summary>
    /// SelectItem holds a copy of the placed hero's metadata. OrigData keeps the source entry so
    /// its VisibleToggle can be restored when the recipe is cleared or replaced.
    /// </summary>
    public HeroDragItem SelectItem;
    public HeroDragItem.HeroMetaData OrigData;

    /// <summary>
    /// RequiredHero is the promoted hero's data at its current tier, and RequiredClass is its
    /// class; ProfileMatchRecipe checks candidates against these.
    /// </summary>
    public CharacterDataManager.HeroData RequiredHero { get; set; }
    public string RequiredClass { get; set; }
    /// <summary>
    /// True when the recipe is filled or not needed; SetRecipe enables PromoteButton only when this
    /// is true.
    /// </summary>
    public bool IsReady { get; set; }
}

public delegate void PromotePageDelegate();
#endregion //internal classes

    /*********************************************
    * Variables
    *******************************************/
    #region public variables
    public event PromotePageDelegate OnPromoteChange = null;
    /// <summary>
    /// Raised after the promotion effect completes, not at the moment the spend succeeds.
    /// </summary>
    public event PromotePageDelegate OnPromoteActivate = null;
    /// <summary>
    /// Relay the recipe selector's drag events to listeners.
    /// </summary>
    public event DragItem.DragItemDelegate OnHeroDragStart = null;
    public event DragItem.DragItemDelegate OnHeroDragStop = null;

    /// <summary>
    /// Rebuilt on each SetData call. It is limited to the promoted hero's tier and, through
    /// SetRecipe, to the required class.
    /// </summary>
    public Filter PromoteFilter { get; private set; }

    public TextMeshPro RequireLevel = null;

    public Recipe RecipeOne;

    public ResourcesSpendButton PromoteButton = null;

    /// <summary>
    /// Its Profile tier decides in IsRecipeActive whether a recipe is needed.
    /// </summary>
    public BasicHero CurrentRank = null;
    #endregion //public variables

    #region protected variables

    #endregion //protected variables

    #region private variables
    [SerializeField]
    private IconAlignment additionalLevel = null;

    [SerializeField]
    private RankSprite  additionalRank = null;

    [SerializeField]
    private tk2dSprite  additionalFaction = null;

    [SerializeField]
    private AbilityBox newAbility = null;

    [SerializeField]
    private TextMeshPro   newLabel = null;

    [SerializeField]
    private TextMeshPro   statIncreaseValues = null;

    [SerializeField]
    private GameObject selectedAbilityBox = null;

    [SerializeField]
    private TextMeshPro selectedAbilityName = null;

    [SerializeField]
    private TextMeshPro selectedAbilityDescription = null;

    /// <summary>
    /// Profile of the hero being promoted. It is set by SetData and used for CanPromote and RankUp,
    /// so SetData must run before any recipe change or click handler.
    /// </summary>
    private HeroProfile baseHero = null;

    /// <summary>
    /// Essence cost from the last SetData call, or 0 when no equation exists;
    /// HandleGoldSpendForPromotion deducts it.
    /// </summary>
    private int promoteCost = 0;
    #endregion //private variables

    /*********************************************
    * Functions
    *******************************************/
    #region public methods
    #region built in

    void Awake()
    {
        // Snaps the page to its parent's origin in x and y while keeping its depth.
        transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);

        RecipeOne.SelectItem.OnDragStart += HandleOnDragStart;
        RecipeOne.SelectItem.OnDragStart += HandleOnDragStart;
        RecipeOne.SelectItem.OnDragStop += HandleOnDragStop;
        RecipeOne.SelectItem.OnDragStop += HandleOnDragStop;

        // The spend button calls back with a transaction record to fill in on success, or with
        // nothing on failure.
        PromoteButton.OnClickSuccess += HandleClickSuccess;
        PromoteButton.OnClickFail += HandleClickFail;

        // Pressing the new-ability box shows the ability tooltip, and releasing it hides the
        // tooltip.
        newAbility.OnAbilityDown += HandleAbilityHoverOver;
        newAbility.OnAbilityUp += HandleAbilityHoverOut;

        // Created here so that SetData can reset and refill it later.
        PromoteFilter = new Filter();
    }

    void OnDestroy()
    {
        // Mirrors the subscriptions in Awake so the sources stop calling into a destroyed page.
        RecipeOne.SelectItem.OnDragStart -= HandleOnDragStart;
        RecipeOne.SelectItem.OnDragStart -= HandleOnDragStart;
        RecipeOne.SelectItem.OnDragStop -= HandleOnDragStop;
        RecipeOne.SelectItem.OnDragStop -= HandleOnDragStop;

        PromoteButton.OnClickSuccess -= HandleClickSuccess;
        PromoteButton.OnClickFail -= HandleClickFail;

        newAbility.OnAbilityDown -= HandleAbilityHoverOver;
        newAbility.OnAbilityUp -= HandleAbilityHoverOut;
    }
    #endregion //built in

    public void SetData(HeroDragItem.HeroMetaData metaData)
    {
        baseHero = metaData.Profile;
        // Side effect on the caller's metadata: the source entry is marked disabled.
        metaData.IsEnable = false;
        HeroProfile profile = metaData.Profile;

        // The level requirement is shown in green when the hero can promote and in red otherwise;
        // the colour tag is closed after PromoteLevel is appended.
        if(profile.CanPromote())
            RequireLevel.text = I2.Loc.ScriptLocalization.Get("Town/RequireBaseHero") + "<color=green>";
        else
            RequireLevel.text = I2.Loc.ScriptLocalization.Get("Town/RequireBaseHero") + "<color=red>";

        RequireLevel.text += profile.PromoteLevel + "</color>";

        // current is the hero's data at its present tier, and target is the data one tier up. For
        // example, a hero at tier 2 gets tier 3 data for target.
        CharacterDataManager.HeroData current = BanditsSingleton<CharacterDataManager>.Instance.FindHero(profile.HeroClass, (CharacterDataManager.Tier)profile.HeroTier);
        CharacterDataManager.HeroData target = BanditsSingleton<CharacterDataManager>.Instance.FindHero(profile.HeroClass, (CharacterDataManager.Tier)profile.HeroTier+1);
        CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(profile.HeroClass);
        CharacterDataManager.HeroData multiClassHeroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(classData.Recipe, (CharacterDataManager.Tier)profile.HeroTier);


        // Reset before adding, so the filter shows only heroes of the promoted hero's tier.
        PromoteFilter.ResetFilter();
        PromoteFilter.displayTier.Add(profile.HeroTier);

        RecipeOne.RequiredHero = current;
        RecipeOne.RequiredClass = profile.HeroClass;
        CurrentRank.SetData(profile);

        // A null profile with addFilter true shows the required hero in the empty recipe and adds
        // its class to the filter.
        SetRecipe(RecipeOne, null, true);

        if (profile.CanPromote())
            additionalLevel.Label.color = Color.white;
        else
            additionalLevel.Label.color = Color.red;

        // The level label turns red when promotion is not yet possible.
        additionalLevel.SetData(BanditsSingleton<CharacterDataManager>.Instance.FactionIcon(current.ClassData.Faction), "Level " + profile.HeroLevel);
        additionalFaction.SetSprite(BanditsSingleton<CharacterDataManager>.Instance.FactionIcon(current.ClassData.Faction));
        additionalRank.SetRank(current.Tier, current.ClassData.Rarity);

        // The cost equation is picked by how many times the hero has been promoted (PromoteCount 1
        // reads EssenceToPromote1). It is evaluated at the hero's current level, and the result is
        // truncated to int.
        EquationParser equation = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceToPromote" + profile.PromoteCount);
        if (equation != null)
        {
            PromoteButton.gameObject.SetActive(true);
            equation.SetParam("level", profile.HeroLevel);
            promoteCost = (int)equation.Evaluate();
            PromoteButton.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.EssenceID), promoteCost);
        }
        else
        {
            // Without an equation there is no cost and the promote button is hidden.
            promoteCost = 0;
            PromoteButton.gameObject.SetActive(false);
        }

        // Both profiles use PromoteLevel rather than the hero's actual level, so the displayed
        // gains compare the two tiers at the same level.
        HeroProfile baseProfile = new HeroProfile() { HeroClass = profile.HeroClass, HeroLevel = profile.PromoteLevel, HeroTier = profile.HeroTier };
        HeroProfile nextProfile = new HeroProfile() { HeroClass = profile.HeroClass, HeroLevel = profile.PromoteLevel, HeroTier = profile.HeroTier+1 };

        int healthDiff = target.Health(nextProfile) - current.Health(baseProfile);
        int attackDiff = target.Attack(nextProfile) - current.Attack(baseProfile);
        int defenseDiff = target.Defense(nextProfile) - current.Defense(baseProfile);
        int speedDiff = target.DisplaySpeed(nextProfile) - current.DisplaySpeed(baseProfile);
        int aimDiff = target.DisplayAim(nextProfile) - current.DisplayAim(baseProfile);
        // One value per line, in the order health, attack, defense, speed, aim.
        statIncreaseValues.text = 
            healthDiff + "\n" + 
            attackDiff + "\n" + 
            defenseDiff + "\n" + 
            speedDiff + "\n" + 
            aimDiff;

        // Picks the first target-tier spell whose Type appears in none of the current tier's
        // spells. Spells missing a name or card entry are skipped on both sides. For example, if
        // current has types A and B and target has A, B and C, then C is chosen.
        CharacterDataManager.SpellData newSpell = null;
        for (int i=0; i<target.Spells.Count; ++i)
        {
            CharacterDataManager.SpellData target2 = target.Spells[i];
            if (target2.Name == null || target2.CardEntry == null || target2.CardEntry.Name == null)
                continue;

            bool newOrModified = false;
            for (int j=0; j<current.Spells.Count; ++j)
            {
                CharacterDataManager.SpellData current2 = current.Spells[j];
                if (current2.Name == null || current2.CardEntry == null || current2.CardEntry.Name == null)
                    continue;
                
                if (target2.Type == current2.Type)
                {
                    newOrModified = true;
                }
            }

            if (!newOrModified)
            {
                newSpell = target2;
                break;
            }
        }

        // When no spell is found, the ability box keeps its previous content and only a warning is
        // logged.
        if (newSpell == null)
        {
            DisableLogging.Logger.LogWarning("PromotePage::SetData(HeroDragItem.HeroMetaData): Could not find new or modified spell.");
        }
        else
        {
            newAbility.SetData(newSpell, target.Tier, current.ClassData.Rarity);
            newAbility.RefreshData();

            if (current.Spells.Count <= current.Spells.Count)
                newLabel.text = I2.Loc.ScriptLocalization.Get("Town/AbilityNew");
            else 
                newLabel.text = I2.Loc.ScriptLocalization.Get("Town/AbilityImproved");
        }

        // The selector stays hidden until a hero is placed into the recipe.
        RecipeOne.SelectItem.gameObject.SetActive(false);
    }

    /*********************************************
    * Functions
    *******************************************/
    #region private methods
    #region built in

    #endregion //built in

    private void SetRecipe(Recipe recipe, HeroProfile heroProfile, bool addFilter=false)
    {
        // A null profile means the recipe is being cleared. An inactive recipe is hidden and
        // counts as ready, while an active one shows its required hero and waits for a match.
        if (heroProfile == null) // the recipe is being cleared
        {
            if (!IsRecipeActive(recipe))
            {
                recipe.RecipeObject.SetActive(false);
                recipe.IsReady = true;
            }
            else
            {
                recipe.RecipeObject.SetActive(true);
                // Shows the required hero as a placeholder in the empty box.
                recipe.BoxItem.heroInterface.SetData(recipe.RequiredHero);
                
                if (IsFactionRecipe(recipe))
                {
                    recipe.BoxItem.SetBackground(null);
                    recipe.BoxItem.heroInterface.Animation.gameObject.SetActive(false);
                }
                else
                {
                    recipe.BoxItem.SetBackground(recipe.RequiredClass);
                }
                
                // Only SetData passes addFilter, so clearing the recipe later adds no duplicate
                // filter entries.
                if (addFilter)
                {
                    if (IsFactionRecipe(recipe))
                    {
                        PromoteFilter.displayFaction.Add(recipe.RequiredHero.ClassData.Faction);
                    }
                    else
                    {
                        PromoteFilter.displayClass.Add(recipe.RequiredHero.ClassData.Character.Character);
                        
                        PromoteFilter.displayMaxLevel = false;
                    }
                }

                recipe.IsReady = false;
            }
        }
        else
        {
            // A filled recipe shows the hero animation and class background, and counts as ready.
            recipe.BoxItem.heroInterface.Animation.gameObject.SetActive(true);
            recipe.BoxItem.SetBackground(heroProfile.HeroClass);
            recipe.BoxItem.SetData(heroProfile);
            recipe.IsReady = true;
        }

        // The button state is recomputed after every fill or clear. It is enabled only when
        // RecipeOne is ready and baseHero.CanPromote() is true, so baseHero must already be set.
        if (RecipeOne.IsReady && baseHero.CanPromote())
            PromoteButton.Enabled = true;
        else
            PromoteButton.Enabled = false;

        // Listeners are notified on every call, whether the recipe was filled or cleared.
        if (OnPromoteChange != null)
            OnPromoteChange();
    }
    
    private bool IsRecipeActive(Recipe recipe)
    {
        // No required hero means there is no recipe to fill.
        if (recipe.RequiredHero == null)
            return false;

        // Only the four listed tiers need a recipe. Any other tier returns false, which SetRecipe
        // treats as hidden and ready.
        switch (CurrentRank.Profile.HeroTier)
        {
            case CharacterDataManager.Tier.Novice:
            case CharacterDataManager.Tier.Adept:
            case CharacterDataManager.Tier.Veteran:
            case CharacterDataManager.Tier.Elite:
                return true;
        }

        return false;
    }

    private bool IsFactionRecipe(Recipe recipe)
    {
        return false;
    }

    private bool ProfileMatchRecipe(HeroProfile profile, Recipe recipe)
    {
        if (recipe.RequiredHero == null)
            return false;

        // A faction recipe matches heroes of the required hero's faction; otherwise the hero's
        // class must equal RequiredClass.
        if (IsFactionRecipe(recipe))
        {
            CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(profile.HeroClass,(CharacterDataManager.Tier)profile.HeroTier);

            return (heroData.ClassData.Faction == recipe.RequiredHero.ClassData.Faction);
        }
        else
        {
            return (profile.HeroClass == recipe.RequiredClass);
        }
    }
    #endregion //private methods

    #region public methods
    #region event handling
    private void HandleOnDragStop(DragItem dragItem)
    {
        HeroDragItem castedItem = dragItem as HeroDragItem;

        // Re-enables the selector that HandleOnDragStart or HandleSelectPanelDragStart may have
        // disabled for the drag.
        RecipeOne.SelectItem.SetEnabled(true);
        
        if (castedItem.HeroData.IsDragging)
        { 
            // Dropping the recipe's own selector anywhere except its sibling removes the hero from
            // the recipe; dropping it on the sibling keeps the hero.
            if (RecipeOne.SelectItem == castedItem && castedItem.Collision != RecipeOne.SelectItem.Sibling)
            {
                ClearRecipe(RecipeOne);
            }
        }

        if (OnHeroDragStop != null)
            OnHeroDragStop(castedItem);
    }

    private void HandleOnDragStart(DragItem dragItem)
    {
        // While any other item is being dragged, the recipe selector is disabled until the drag
        // stops.
        if (dragItem != (DragItem)RecipeOne.SelectItem)
        {
            RecipeOne.SelectItem.SetEnabled(false);
        }

        if (OnHeroDragStart != null)
            OnHeroDragStart(dragItem);
    }

    private void ClearRecipe(Recipe recipe)
    {
        // Nothing to clear when the selector holds no profile.
        if (recipe.SelectItem.HeroData.Profile == null)
            return;

        if (recipe.OrigData != null)
        { 
            // Makes the source entry visible again before the copy is discarded.
            recipe.OrigData.VisibleToggle = true;
        }

        // The selector gets empty metadata and is hidden, and then the recipe returns to showing
        // its required hero.
        recipe.SelectItem.Reset();
        recipe.SelectItem.SetData(new HeroDragItem.HeroMetaData());
        recipe.SelectItem.gameObject.SetActive(false);
        SetRecipe(recipe, null);
    }

    public void SetRecipe(HeroDragItem heroItem)
    {
        RecipeOne.SelectItem.SetEnabled(true);

        // With no hero in the box, the selector cannot be dropped onto.
        if (RecipeOne.BoxItem.Profile == null)
        { 
            RecipeOne.SelectItem.Collidable = false;
        }

        if (heroItem == null)
            return;
                
        Recipe recipe = null;
        // A dragged item must land on the selector or its sibling and match the recipe; an item
        // picked in the select panel only has to match.
        if (heroItem.HeroData.IsDragging)
        {
            // HeroDragItem is being dragged directly onto a rope to the recipe that the user wants to send it to
            if (heroItem.Collision == null)
                return;

            if (heroItem.Collision == RecipeOne.SelectItem || heroItem.Collision == RecipeOne.SelectItem.Sibling)
            {
                if (ProfileMatchRecipe(heroItem.Profile, RecipeOne))
                    recipe = RecipeOne;
            }
        }
        else
        {
            // HeroDragItem was selected in the Select Panel and will be sent to the appropriate rope downed that the user has selected
            if (ProfileMatchRecipe(heroItem.Profile, RecipeOne))
                recipe = RecipeOne;
        }

        if (recipe == null)
            return;

        // Choosing the hero already in the recipe takes it out again.
        if (recipe.SelectItem.HeroData == heroItem.HeroData)
        {
            ClearRecipe(recipe);
        }
        else if (recipe.SelectItem.Profile != null)
        {
            //a different selector was active and we need to switch it off
            recipe.SelectItem.gameObject.SetActive(true);

            // When replacing a hero, the previous hero's source entry is shown again first.
            if (recipe.OrigData != null)
            { 
                recipe.OrigData.VisibleToggle = true;
            }
            // The new hero's metadata is reset and copied into the selector, then its source entry
            // is hidden so it cannot be picked twice.
            recipe.OrigData = heroItem.HeroData;

            recipe.OrigData.Reset();

            recipe.SelectItem.CopyData(recipe.OrigData);

            recipe.OrigData.VisibleToggle = false;

            // Passing the copied profile fills the box and recomputes the button state.
            SetRecipe(recipe, recipe.SelectItem.Profile);
        }
        else
        {
            recipe.SelectItem.gameObject.SetActive(true);

            // Same placement steps as a replacement, but with no previous source entry to restore.
            recipe.OrigData = heroItem.HeroData;

            recipe.OrigData.Reset();

            recipe.SelectItem.CopyData(recipe.OrigData);

            recipe.OrigData.VisibleToggle = false;

            SetRecipe(recipe, recipe.SelectItem.Profile);
        }
    }

    public void ClearAllRecipes()
    {
        ClearRecipe(RecipeOne);
    }

    public void HandleSelectPanelDragStart(HeroDragItem heroItem)
    {
        if (heroItem == null)
            return;
   
        
        // A matching hero turns the selector into a drop target; any other hero disables it for
        // that drag.
        if (ProfileMatchRecipe(heroItem.Profile, RecipeOne))
        {
            RecipeOne.SelectItem.Collidable = true;
        }
        else
        {
            RecipeOne.SelectItem.SetEnabled(false);
        }
    }

    private void HandleClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        // The transaction is labelled before the hero removal uses it.
        transactionRecord.SetData("Promote Hero", "Hero Menu", PlayerManager.TransactionRecord.AcquireType.Earned);

        // The tier is captured before RankUp, so the effect starts from the old rank.
        CharacterDataManager.Tier originalRank = baseHero.HeroTier;

        // Remove the levelup hero
        if (RecipeOne.BoxItem.Profile != null)
        {
            // The hero placed in the recipe box is consumed by the promotion.
            BanditsSingleton<PlayerManager>.Instance.RemoveHero(RecipeOne.BoxItem.Profile, transactionRecord, "Promote Hero");
        }

        baseHero.RankUp();
        
        // The game is saved before the record is sent and the effect starts.
        BanditsSingleton<PlayerManager>.Instance.Save();
        
        transactionRecord.Send();

        // Subscribed for each promotion and removed in HandlePromoteEffectComplete, so the handler
        // fires once.
        BanditsSingleton<HeroPromotion>.Instance.OnPromotionEffectComplete += HandlePromoteEffectComplete;
        BanditsSingleton<HeroPromotion>.Instance.StartEffect(baseHero.HeroClass, originalRank);
    }

    private void HandleClickFail()
    {
        // The more-resources popup is hooked only when the button reports CanFit; both handlers
        // are removed when the popup closes.
        if (PromoteButton.CanFit)
        {
            BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose += HandleMoreResourcesClose;
            BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess += HandleGoldSpendForPromotion;
        }
    }

    private void HandleMoreResourcesClose()
    {
        BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose -= HandleMoreResourcesClose;
        BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess -= HandleGoldSpendForPromotion;
    }

    private void HandleGoldSpendForPromotion()
    {
        // Unsubscribed first, so a later spend in the popup does not trigger another promotion.
        BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess -= HandleGoldSpendForPromotion;

        // After the popup's spend, essence is deducted here by adding the negative cost (a cost of
        // 40 adds -40). The normal success path then runs with this record.
        PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord(false); 
        BanditsSingleton<PlayerManager>.Instance.AddResource(BanditsSingleton<ResourceDataManager>.Instance.EssenceID, -promoteCost, record, "Promote Hero");
        HandleClickSuccess(record);   
   }

    private void HandlePromoteEffectComplete()
    {
        BanditsSingleton<HeroPromotion>.Instance.OnPromotionEffectComplete -= HandlePromoteEffectComplete;

        if (OnPromoteActivate != null)
            OnPromoteActivate();
    }

    private void HandleAbilityHoverOver(AbilityBox box)
    {
        // Fills the tooltip from the spell of the pressed ability box.
        selectedAbilityBox.SetActive(true);
        selectedAbilityName.text = box.Spell.LocalizedName;
        selectedAbilityDescription.text = box.Spell.LocalizedDescription;
    }

    private void HandleAbilityHoverOut(AbilityBox box)
    {
        selectedAbilityBox.SetActive(false);
    }
    #endregion //event handling

    #endregion //public methods
    #endregion //private methods
}
