/// <summary>
/// Draggable equipment slot that carries the item profile in its drag metadata. SetData stores the
/// hero, resolves the hero's class and the item data, updates the box and the tooltip, and hides
/// the slot for an invalid profile. It then calls RefreshState, which blocks dragging when the
/// hero's level is below the item's level or the factions differ.
/// </summary>
public class EquipmentDragItem : DragItem
{
	public class EquipmentMetaData : DragItem.MetaData
	{
		public EquipmentProfile Profile { get; set; }
	}

	public EquipmentBox EquipmentBox;

	public HeroProfile HeroProfile { get; private set; }

	public EquipmentMetaData EquipmentData { get; set; }

	public EquipmentDataManager.EquipmentItemData ItemData { get; private set; }

	public CharacterDataManager.ClassData HeroClass { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		// Data and EquipmentData are one object, so SetData needs Awake to have run first.
		Data = new EquipmentMetaData();
		EquipmentData = Data as EquipmentMetaData;
	}

	public void SetData(EquipmentProfile equipmentProfile, HeroProfile heroProfile = null, int quantity = -1)
	{
		HeroProfile = heroProfile;
		EquipmentData.Profile = equipmentProfile;
		EquipmentBox.SetData(EquipmentData.Profile, HeroProfile, quantity);
		if (heroProfile != null)
		{
			HeroClass = BanditsSingleton<CharacterDataManager>.Instance.FindClass(heroProfile.HeroClass);
		}
		if (EquipmentData.Profile != null)
		{
			ItemData = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(EquipmentData.Profile.EquID);
		}
		TooltipHandler component = GetComponent<TooltipHandler>();
		if (component != null)
		{
			component.SetData(equipmentProfile, HeroProfile);
		}
		if (!BanditsUtils.ValidEquipmentProfile(EquipmentData.Profile))
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			base.gameObject.SetActive(true);
		}
		RefreshState();
	}

	public override void RefreshState()
	{
		base.RefreshState();
		// For example, a level 5 hero with a level 8 item of the same faction fails this check, so
		// the level text turns red at full saturation. A faction mismatch leaves the level text
		// white.
		if (HeroProfile != null && ItemData != null && HeroClass != null && (HeroProfile.HeroLevel < ItemData.Template.Level || HeroClass.Faction != ItemData.Faction))
		{
			ToggleAllowDrag(false);
			EquipmentData.AllowEnable = false;
			GeneralUtils.SetMaterialFloat(base.gameObject, "_Sat", 0.1f);
			if (HeroClass.Faction != ItemData.Faction)
			{
				GeneralUtils.SetTextColor3(EquipmentBox.Level.gameObject, UnityEngine.Color.white);
			}
			else
			{
				GeneralUtils.SetTextColor3(EquipmentBox.Level.gameObject, UnityEngine.Color.red);
				GeneralUtils.SetMaterialFloat(EquipmentBox.Level.gameObject, "_Sat", 1f);
			}
		}
		else
		{
			GeneralUtils.SetTextColor3(EquipmentBox.Level.gameObject, UnityEngine.Color.white);
		}
	}
}
