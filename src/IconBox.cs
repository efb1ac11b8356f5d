/*
 * Shows one entry in a single slot: an item, resource, piece of equipment, hero, mount or generic
 * reward. Each SetData overload hides the whole slot when given null. Otherwise it activates the
 * slot, hides every visual child with HideAllElements, and turns on only the child that suits the
 * data type. It then sets the quantity label and, if a TooltipHandler was found in Awake, forwards
 * the data to it. The reward overload passes hero, equipment and mount rewards to those overloads
 * and draws every other reward type itself.
 */
using UnityEngine;

public class IconBox : BanditsBehaviour
{
    public tk2dSprite Icon;
    public CharacterAnimation Character;
    public MountAnimation Mount;
    public TMPro.TextMeshPro Quantity;
    public TMPro.TextMeshPro Text1;
    public TMPro.TextMeshPro Text2;
    /// <summary>
    /// Read only by the hero overload: true plays the "head" animation, false plays the portrait
    /// chosen from the hero's tier.
    /// </summary>
    public bool UseCharacterHead = true;

    /// <summary>
    /// Only the equipment overload switches this on, and it does so without a null check, so it
    /// must be assigned on boxes that show equipment.
    /// </summary>
    [SerializeField]
    SkeletonAnimation iconAnimation;

    TooltipHandler tooltipHandler;

    /// <summary>
    /// False when the same GameObject has no TooltipHandler; every overload then skips the tooltip
    /// step.
    /// </summary>
    bool HasTooltip
    {
        get { return tooltipHandler != null; }
    }

    void Awake()
    {
        tooltipHandler = GetComponent<TooltipHandler>();
    }

    /// <summary>
    /// Only visual children that are assigned get deactivated. Quantity, Text1 and Text2 are left
    /// alone, so they keep whatever an earlier call set until an overload writes them again.
    /// </summary>
    void HideAllElements()
    {
        if (Icon != null)
        {
            Icon.gameObject.SetActive(false);
        }

        if (Character != null)
        {
            Character.gameObject.SetActive(false);
        }

        if (Mount != null)
        {
            Mount.gameObject.SetActive(false);
        }

        if (iconAnimation != null)
        {
            iconAnimation.gameObject.SetActive(false);
        }
    }

    public void SetData(ItemDataManager.ItemData itemData, int quantity = 0, BanditsUtils.IconType iconType = BanditsUtils.IconType.Medium)
    {
        if (itemData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        // Hiding comes before the one needed child is turned on, so a reused box never shows two
        // visuals, such as an earlier hero next to a new item icon.
        HideAllElements();

        Icon.gameObject.SetActive(true);
        itemData.SetIcon(Icon, iconType);

        if (Quantity != null)
        {
            // A positive quantity is shown as given, for example 3 shows "3". Zero or less shows
            // how many the player owns, looked up by item ID in PlayerManager. This overload sets
            // the text but never activates the label.
            if (quantity > 0)
            {
                Quantity.SetText("{0}", quantity);
            }
            else
            {
                Quantity.SetText("{0}", BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(itemData.ID));
            }
        }

        if (HasTooltip)
        {
            // The tooltip gets the raw quantity argument, not the owned count the label may be
            // showing.
            tooltipHandler.SetData(itemData, quantity);
        }
    }

    public void SetData(ResourceDataManager.ResourceData resourceData, int quantity = 0, BanditsUtils.IconType iconType = BanditsUtils.IconType.Medium)
    {
        if (resourceData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        HideAllElements();

        Icon.gameObject.SetActive(true);
        resourceData.SetIcon(Icon, iconType);

        if (Quantity != null)
        {
            if (quantity > 0)
            {
                Quantity.SetText("{0}", quantity);
            }
            else
            {
                // Same fallback as items, but the player's count comes from the resource lookup.
                Quantity.SetText("{0}", BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(resourceData.ID));
            }
        }

        if (HasTooltip)
        {
            tooltipHandler.SetData(resourceData, quantity);
        }
    }

    public void SetData(EquipmentDataManager.EquipmentItemData equipData, int quantity = 0)
    {
        if (equipData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        HideAllElements();

        iconAnimation.gameObject.SetActive(true);
        equipData.SetAnimation(iconAnimation);

        if (Quantity != null)
        {
            // For equipment, heroes, mounts and generic rewards the label only shows above 1. A
            // quantity of 1 or 0 hides it, and 2 shows "2".
            if (quantity > 1)
            {
                Quantity.gameObject.SetActive(true);
                Quantity.SetText("{0}", quantity);
            }
            else
            {
                Quantity.gameObject.SetActive(false);
            }
        }

        if (HasTooltip)
        {
            // The cast to HeroProfile picks the tooltip overload that takes a hero profile and
            // passes it no profile.
            tooltipHandler.SetData(equipData, (HeroProfile)null);
        }
    }

    public void SetData(CharacterDataManager.HeroData heroData, int quantity = 0)
    {
        if (heroData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        HideAllElements();

        Character.gameObject.SetActive(true);

        if (UseCharacterHead)
        {
            Character.SpawnHeroAnimation(heroData.ClassData.Character.Character, heroData.Tier, "head");
        }
        else
        {
            Character.SpawnHeroAnimation(heroData.ClassData.Character.Character, heroData.Tier, BanditsUtils.PortraitForRank(heroData.Tier));
        }

        if (Quantity != null)
        {
            if (quantity > 1)
            {
                Quantity.gameObject.SetActive(true);
                Quantity.SetText("{0}", quantity);
            }
            else
            {
                Quantity.gameObject.SetActive(false);
            }
        }

        if (Text1 != null)
        {
            Text1.text = heroData.ClassData.Character.LocalizedName;
        }

        if (Text2 != null)
        {
            Text2.text = heroData.ClassData.LocalizedRarity;
        }

        if (HasTooltip)
        {
            tooltipHandler.SetData(heroData);
        }
    }

    /// <summary>
    /// withBody is passed to Mount.SpawnAnimation, which is only used when no Icon sprite is
    /// assigned.
    /// </summary>
    public void SetData(MountDataManager.MountData mountData, int quantity = 0, bool withBody = true)
    {
        if (mountData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        HideAllElements();

        // When both Icon and Mount are assigned, the static icon wins. When neither is assigned,
        // the slot stays active but shows no visual.
        if (Icon != null)
        {
            Icon.gameObject.SetActive(true);

            mountData.SetIcon(Icon);
        }
        else if (Mount != null)
        {
            Mount.gameObject.SetActive(true);

            // The mount's name is passed as given and also in lower case, then the "icon"
            // animation is selected.
            Mount.SpawnAnimation(mountData.Name, mountData.Name.ToLower(), false, withBody);
            Mount.ChangeAnimation("icon", true);
        }

        if (Quantity != null)
        {
            if (quantity > 1)
            {
                Quantity.gameObject.SetActive(true);
                Quantity.SetText("{0}", quantity);
            }
            else
            {
                Quantity.gameObject.SetActive(false);
            }
        }

        if (HasTooltip)
        {
            tooltipHandler.SetData(mountData);
        }
    }

    public void SetData(RewardDataManager.RewardData rewardData, bool useSubType = false, int quantity = 0, BanditsUtils.IconType iconType = BanditsUtils.IconType.Medium)
    {
        if (rewardData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Hero, equipment and mount rewards are handled by the matching overloads, which do their
        // own activation and tooltip. useSubType and iconType are not passed to them, and mounts
        // always get their body.
        if (rewardData.RewardType == RewardDataManager.RewardType.Hero)
        {
            SetData(rewardData.HeroData, quantity);
        }
        else if (rewardData.RewardType == RewardDataManager.RewardType.Equipment)
        {
            SetData(rewardData.EquipmentData, quantity);
        }
        else if (rewardData.RewardType == RewardDataManager.RewardType.Mount)
        {
            SetData(rewardData.MountData, quantity, true);
        }
        else
        {
            gameObject.SetActive(true);

            HideAllElements();

            if (Icon != null)
            {
                Icon.gameObject.SetActive(true);

                // Unlike the item and resource overloads, reward icons are set through the
                // sprite's GameObject.
                if (useSubType)
                {
                    rewardData.SetSubTypeIcon(Icon.gameObject, iconType);
                }
                else
                {
                    rewardData.SetIcon(Icon.gameObject, iconType);
                }
            }

            if (Quantity != null)
            {
                if (quantity > 1)
                {
                    Quantity.gameObject.SetActive(true);
                    Quantity.SetText("{0}", quantity);
                }
                else
                {
                    Quantity.gameObject.SetActive(false);
                }
            }

            if (HasTooltip)
            {
                // The reward tooltip gets the useSubType flag but not the quantity.
                tooltipHandler.SetData(rewardData, useSubType);
            }
        }
    }
}
