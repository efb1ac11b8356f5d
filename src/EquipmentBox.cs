/*
 * Shows one equipment item as a box with a rarity border, the item animation, a level label and an
 * optional quantity badge. The profile overload looks the item up by ID and returns without
 * changes for an invalid profile, so the box keeps its earlier contents.
 */
using TMPro;
using UnityEngine;

public class EquipmentBox : BanditsBehaviour
{
	public tk2dSprite Border;

	public TextMeshPro Level;

	public GameObject QuantityBox;

	public TextMeshPro Quantity;

	[SerializeField]
	private SkeletonAnimation equipmentAnimation;

	private EquipmentDataManager.EquipmentItemData EquipmentData;

	private HeroProfile HeroProfile;

	public void SetData(EquipmentProfile equipmentProfile, HeroProfile heroProfile = null, int quantity = -1)
	{
		if (BanditsUtils.ValidEquipmentProfile(equipmentProfile))
		{
			EquipmentDataManager.EquipmentItemData equipmentData = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(equipmentProfile.EquID);
			SetData(equipmentData, heroProfile, quantity);
		}
	}

	public void SetData(EquipmentDataManager.EquipmentItemData equipmentData, HeroProfile heroProfile = null, int quantity = -1)
	{
		EquipmentData = equipmentData;
		HeroProfile = heroProfile;
		// The sprite name is the prefix followed by the rarity value, so each rarity needs a
		// sprite with that name.
		Border.SetSprite("boxEquipment" + equipmentData.Template.Rarity);
		equipmentData.SetAnimation(equipmentAnimation);
		Level.SetText("Lv {0}", equipmentData.Template.Level);
		// A quantity of 1, or the default -1, hides the badge.
		if (quantity > 1)
		{
			QuantityBox.gameObject.SetActive(true);
			Quantity.SetText("{0}", quantity);
		}
		else
		{
			QuantityBox.gameObject.SetActive(false);
		}
		// The tooltip is optional and gets the same item and hero.
		TooltipHandler component = GetComponent<TooltipHandler>();
		if (component != null)
		{
			component.SetData(equipmentData, heroProfile);
		}
	}
}
