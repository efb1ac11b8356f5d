using UnityEngine;
using TMPro;

/// <summary>
/// Asks the player to confirm putting a piece of equipment on a hero; the confirm button's message
/// (HandleConfirmClick) raises OnEquipSuccess and closes the popup.
/// </summary>
public class EquipConfirmPopup : WoodPopup
{
    #region Public Events
    public event WoodPopup.PopupDelegate OnEquipSuccess;
    #endregion

    #region Public Members
    public TextMeshPro Description;
    public EquipmentBox Equipment;
    #endregion

    #region Public Properties
    public EquipmentProfile EquipmentProfile { get; private set; }

    public HeroProfile HeroProfile { get; private set; }
    #endregion

    #region Public Methods
    public virtual void SetData(EquipmentProfile equipmentProfile, HeroProfile heroProfile)
    {
        EquipmentProfile = equipmentProfile;
        HeroProfile = heroProfile;

        if (Equipment != null)
        {
            Equipment.SetData(equipmentProfile, heroProfile);
        }
    }
    #endregion

    #region Private Methods
    private void HandleConfirmClick()
    {
        if (OnEquipSuccess != null)
        {
            OnEquipSuccess();
        }

        ClosePopup();
    }

    private void HandleCancelClick()
    {
        ClosePopup();
    }
    #endregion
}
