using I2.Loc;

/// <summary>
/// Asks the player to confirm replacing the equipment a hero wears with another.
/// </summary>
public class EquipConfirmReplacePopup : EquipConfirmPopup
{
    public EquipmentBox ReplacedEquipment;

    public void SetData(EquipmentProfile equipmentProfile, EquipmentProfile replacedProfile, HeroProfile heroProfile)
    {
        base.SetData(equipmentProfile, heroProfile);

        if (ReplacedEquipment != null)
        {
            ReplacedEquipment.SetData(replacedProfile, heroProfile);
        }

        EquipmentDataManager.EquipmentItemData equipmentItemData = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(equipmentProfile.EquID);
        EquipmentDataManager.EquipmentItemData replacedItemData = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(replacedProfile.EquID);
        string text = ScriptLocalization.Get("Town/EquipItemReplaceText");
        text = BanditsUtils.ParseStringParam(text, "equipment", equipmentItemData.LocalizedName);
        text = BanditsUtils.ParseStringParam(text, "replaced", replacedItemData.LocalizedName);
        Description.text = text;
    }
}
