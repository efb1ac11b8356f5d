/*
 * Shows a shared tooltip for whatever data was last assigned while the attached tk2d UI item is
 * held down, and closes it on release. Each SetData overload stores one kind of data and nulls the
 * other data fields. The press and release handlers test those fields in the same fixed order, so
 * both pick the same tooltip singleton. Reward data is routed further by its reward type, and the
 * PvP bonus strings are checked only when every data field is null. The component's transform, Dir
 * and the two offsets are passed through so the tooltip can place itself.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(tk2dUIItem))]
public class TooltipHandler : BanditsBehaviour
{
	public TooltipDirection Dir;
	/// <summary>
	/// Offsets are handed unchanged to every ShowTooltip call along with Dir; how they are applied
	/// is up to the tooltip.
	/// </summary>
	public float BaseXOffset = 30;
	public float BaseYOffset = 30;

	/// <summary>
	/// Read only when equipment is shown, either directly or through an equipment reward. Overloads
	/// that take no profile leave the last one in place.
	/// </summary>
	private HeroProfile HeroProfile;
	private EquipmentDataManager.EquipmentItemData EquipData;
	private ItemDataManager.ItemData ItemData;
	private ResourceDataManager.ResourceData ResourceData;
	private CharacterDataManager.HeroData HeroData;
	private MountDataManager.MountData MountData;
	private RewardDataManager.RewardData RewardData;
	private string PvPBonusName;
	private string PvPBonusDesc;
	private bool useSubType;
	/// <summary>
	/// Defaults to -1, both in Awake and in the item and resource overloads; the other overloads
	/// leave the last value unchanged.
	/// </summary>
	private int quantity;

	private tk2dUIItem uiItem;

	#region Unity Event Functions
	void Awake()
	{
		// The handlers are attached once here. OnDown shows the tooltip and OnRelease closes it,
		// so a tooltip is visible only while the item is pressed.
		quantity = -1;

		uiItem = GetComponent<tk2dUIItem>();
		uiItem.OnDown += HandleHoverOver;
		uiItem.OnRelease += HandleHoverOut;
	}

	void OnDestroy()
	{
		// Unsubscribes so the UI item no longer calls into a destroyed handler.
		uiItem.OnDown -= HandleHoverOver;
		uiItem.OnRelease -= HandleHoverOut;
	}
	#endregion

	#region Public Methods
	public void SetData(EquipmentProfile equipProfile, HeroProfile heroProfile)
	{
		// An invalid profile returns before any field changes, so the data assigned earlier keeps
		// being shown.
		if(!BanditsUtils.ValidEquipmentProfile(equipProfile))
			return;

		// Resolves the equipment definition from the profile's ID; the rest of the class works
		// only with this looked-up data, not with the profile.
		EquipData = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(equipProfile.EquID);

		this.HeroProfile = heroProfile;

		ItemData = null;
		ResourceData = null;
		HeroData = null;
		MountData = null;
		RewardData = null;
	}

	/// <summary>
	/// Does the same as the profile overload, but the equipment data is already resolved and there
	/// is no validity check.
	/// </summary>
	public void SetData(EquipmentDataManager.EquipmentItemData equipData, HeroProfile heroProfile)
	{
		EquipData = equipData;
		this.HeroProfile = heroProfile;

		ItemData = null;
		ResourceData = null;
		HeroData = null;
		MountData = null;
		RewardData = null;
	}

	public void SetData(ItemDataManager.ItemData itemData, int quantity = -1)
	{
		ItemData = itemData;
		this.quantity = quantity;

		EquipData = null;
		ResourceData = null;
		HeroData = null;
		MountData = null;
		RewardData = null;
	}

	public void SetData(ResourceDataManager.ResourceData resourceData, int quantity = -1)
	{
		ResourceData = resourceData;
		this.quantity = quantity;

		ItemData = null;
		EquipData = null;
		HeroData = null;
		MountData = null;
		RewardData = null;
	}

	public void SetData(CharacterDataManager.HeroData heroData)
	{
		HeroData = heroData;

		ItemData = null;
		ResourceData = null;
		EquipData = null;
		MountData = null;
		RewardData = null;
	}

	public void SetData(MountDataManager.MountData mountData)
	{
		MountData = mountData;

		HeroData = null;
		ItemData = null;
		ResourceData = null;
		EquipData = null;
		RewardData = null;
	}

	/// <summary>
	/// useSubType is kept for the item and resource tooltips, which receive the whole reward record
	/// rather than its nested data.
	/// </summary>
	public void SetData(RewardDataManager.RewardData rewardData, bool useSubType = false)
	{
		RewardData = rewardData;
		this.useSubType = useSubType;

		ItemData = null;
		ResourceData = null;
		HeroData = null;
		EquipData = null;
		MountData = null;
	}

	/// <summary>
	/// The other overloads do not clear the PvP strings. The strings still take effect only when no
	/// data is set, because they are tested last, after all six data fields.
	/// </summary>
	public void SetData(string pvpName, string pvpDesc)
	{
		PvPBonusName = pvpName;
		PvPBonusDesc = pvpDesc;

		HeroData = null;
		ItemData = null;
		ResourceData = null;
		EquipData = null;
		MountData = null;
		RewardData = null;
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// The first non-null field wins. Every overload clears the other five data fields, so at most
	/// one is set; PvP strings can exist alongside it but lose to any data.
	/// </summary>
	private void HandleHoverOver()
	{
		if(EquipData != null)
		{
			BanditsSingleton<EquipmentTooltip>.Instance.SetData(EquipData, HeroProfile);
			BanditsSingleton<EquipmentTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
		}
		else if(ItemData != null)
		{
			BanditsSingleton<ItemTooltip>.Instance.SetData(ItemData, quantity);
			BanditsSingleton<ItemTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
		}
		else if(ResourceData != null)
		{
			BanditsSingleton<ResourceTooltip>.Instance.SetData(ResourceData, quantity);
			BanditsSingleton<ResourceTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
		}
		else if(HeroData != null)
		{
			BanditsSingleton<HeroTooltip>.Instance.SetData(HeroData);
			BanditsSingleton<HeroTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
		}
		else if(MountData != null)
		{
			BanditsSingleton<MountTooltip>.Instance.SetData(MountData);
			BanditsSingleton<MountTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
		}
		else if(RewardData != null)
		{
			// Equipment, hero and mount rewards pass their nested data on, just as if it had been
			// set directly. Item and resource rewards pass the reward record itself. Reward types
			// not listed show nothing. For example, a ResourcePercentage reward opens the resource
			// tooltip, just as Resource does.
			switch(RewardData.RewardType)
			{
				case RewardDataManager.RewardType.Equipment:
					BanditsSingleton<EquipmentTooltip>.Instance.SetData(RewardData.EquipmentData, HeroProfile);
					BanditsSingleton<EquipmentTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
					break;

				case RewardDataManager.RewardType.Hero:
					BanditsSingleton<HeroTooltip>.Instance.SetData(RewardData.HeroData);
					BanditsSingleton<HeroTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
					break;

				case RewardDataManager.RewardType.Item:
					BanditsSingleton<ItemTooltip>.Instance.SetData(RewardData, useSubType);
					BanditsSingleton<ItemTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
					break;

				case RewardDataManager.RewardType.Resource:
				case RewardDataManager.RewardType.ResourcePercentage:
					BanditsSingleton<ResourceTooltip>.Instance.SetData(RewardData, useSubType);
					BanditsSingleton<ResourceTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
					break;

				case RewardDataManager.RewardType.Mount:
					BanditsSingleton<MountTooltip>.Instance.SetData(RewardData.MountData);
					BanditsSingleton<MountTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
					break;
			}
		}
		else if(!string.IsNullOrEmpty(PvPBonusName))
		{
			BanditsSingleton<PvPBonusTooltip>.Instance.SetData(PvPBonusName, PvPBonusDesc);
			BanditsSingleton<PvPBonusTooltip>.Instance.ShowTooltip(transform, Dir, BaseXOffset, BaseYOffset);
		}
	}

	/// <summary>
	/// Mirrors the selection in HandleHoverOver, so release closes the same singleton that the
	/// press opened; any new branch must be added to both methods.
	/// </summary>
	private void HandleHoverOut()
	{
		if(EquipData != null)
			BanditsSingleton<EquipmentTooltip>.Instance.CloseTooltip();
		else if(ItemData != null)
			BanditsSingleton<ItemTooltip>.Instance.CloseTooltip();
		else if(ResourceData != null)
			BanditsSingleton<ResourceTooltip>.Instance.CloseTooltip();
		else if(HeroData != null)
			BanditsSingleton<HeroTooltip>.Instance.CloseTooltip();
		else if(MountData != null)
			BanditsSingleton<MountTooltip>.Instance.CloseTooltip();
		else if(RewardData != null)
		{
			// Uses the same reward-type mapping as on press, with ResourcePercentage again sharing
			// the resource tooltip.
			switch(RewardData.RewardType)
			{
				case RewardDataManager.RewardType.Equipment:
					BanditsSingleton<EquipmentTooltip>.Instance.CloseTooltip();
					break;

				case RewardDataManager.RewardType.Hero:
					BanditsSingleton<HeroTooltip>.Instance.CloseTooltip();
					break;

				case RewardDataManager.RewardType.Item:
					BanditsSingleton<ItemTooltip>.Instance.CloseTooltip();
					break;

				case RewardDataManager.RewardType.Resource:
				case RewardDataManager.RewardType.ResourcePercentage:
					BanditsSingleton<ResourceTooltip>.Instance.CloseTooltip();
					break;

				case RewardDataManager.RewardType.Mount:
					BanditsSingleton<MountTooltip>.Instance.CloseTooltip();
					break;
			}
		}
		else if(!string.IsNullOrEmpty(PvPBonusName))
			BanditsSingleton<PvPBonusTooltip>.Instance.CloseTooltip();
	}
	#endregion
}
