/*
 * Fills a localized confirmation template with the item's name, the hero's level and the hero's
 * class once the base popup has its data, and shows the result in Description.
 */
using I2.Loc;

public class EquipConfirmAddPopup : EquipConfirmPopup
{
	protected override void Awake()
	{
		base.Awake();
		// Centres the popup on its parent in X and Y while keeping its own Z depth.
		base.transform.localPosition = new UnityEngine.Vector3(0.0f, 0.0f, base.transform.localPosition.z);
	}

	public override void SetData(EquipmentProfile equipmentProfile, HeroProfile heroProfile)
	{
		base.SetData(equipmentProfile, heroProfile);
		EquipmentDataManager.EquipmentItemData equipmentItemData = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(equipmentProfile.EquID);
		string text = ScriptLocalization.Town.EquipItemAddText;
		text = BanditsUtils.ParseStringParam(text, "equipment", equipmentItemData.LocalizedName);
		text = BanditsUtils.ParseStringParam(text, "level", heroProfile.HeroLevel.ToString());
		text = BanditsUtils.ParseStringParam(text, "class", heroProfile.HeroClass);
		Description.text = text;
	}
}
