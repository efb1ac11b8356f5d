/*
 * Shows a wood-style popup telling the player that storage is full, filling its description and
 * large icon from either a resource or an item. The resource overload accepts only copper and
 * essence and logs an error for any other resource, leaving the text and icon unchanged.
 */
using I2.Loc;
using UnityEngine;

public class NotEnoughStoragePopup : WoodPopupSingleton<NotEnoughStoragePopup>
{
    // Public variables /////////////////////////////////////////////////////////////////
    public TMPro.TextMeshPro popupDescription;
    public tk2dSprite popupIcon;

    // Public methods ///////////////////////////////////////////////////////////////////
    public void SetData(ResourceDataManager.ResourceData resourceData)
    {
        // Resources are matched by ID against the manager's copper and essence IDs, so each one
        // gets its own localized message.
        if (resourceData.ID == BanditsSingleton<ResourceDataManager>.Instance.CopperID)
        {
            popupDescription.text = ScriptLocalization.Popups.NotEnoughCopperStorage;
            resourceData.SetIcon(popupIcon, BanditsUtils.IconType.Large);
        }
        else if (resourceData.ID == BanditsSingleton<ResourceDataManager>.Instance.EssenceID)
        {
            popupDescription.text = ScriptLocalization.Popups.NotEnoughEssenceStorage;
            resourceData.SetIcon(popupIcon, BanditsUtils.IconType.Large);
        }
        else
        {
            DisableLogging.Logger.LogError("Invalid resource type used in NotEnoughStoragePopup SetData(Resource).");
            return;
        }
    }

    public void SetData(ItemDataManager.ItemData itemData)
    {
        popupDescription.text = ScriptLocalization.Popups.NotEnoughItemStorage;
        // The localized item text holds an "@(item)" placeholder, which is swapped for the item's
        // localized name.
        popupDescription.text = popupDescription.text.Replace("@(item)", itemData.LocalizedName);

        itemData.SetIcon(popupIcon, BanditsUtils.IconType.Large);
    }
}
