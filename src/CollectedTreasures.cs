/*
 * Shows the treasures gathered in the current region run: normal chests, rare chests and campaign
 * keys each get an icon with an "xN" count. SetData resolves child components by path and reads
 * the three counts from the player manager. SetTreasureState shows or hides each icon and adds the
 * shown ones to a shared list. The size of that list then sets the box width and icon spacing.
 * With nothing collected, or no region in progress, the panel shows a progress header with an
 * energy icon instead.
 */
using TMPro;

public class CollectedTreasures : BanditsBehaviour
{
	private class Treasure
	{
		public tk2dSprite Icon;

		public TextMeshPro Label;
	}

	private const float TreasureBufferX = 68f;

	private SlicedBox slicedBox;

	private TextMeshPro header;

	private tk2dSprite energyResourceIcon;

	private Treasure normalTreasure = new Treasure();

	private Treasure rareTreasure = new Treasure();

	private Treasure campaignKeys = new Treasure();

	/// <summary>
	/// Holds the treasures shown by the latest in-region SetData call, in normal, rare, key order.
	/// SetData clears it before refilling so entries are not duplicated.
	/// </summary>
	private System.Collections.Generic.List<Treasure> collectedTreasures = new System.Collections.Generic.List<Treasure>();

	private void Awake()
	{
		AssignComponents();
	}

	/// <summary>
	/// Each lookup runs only while its field is still null, so calling this from both Awake and
	/// SetData repeats no work. It also lets SetData work if it runs first.
	/// </summary>
	private void AssignComponents()
	{
		if (slicedBox == null)
		{
			slicedBox = GetComponent<SlicedBox>();
		}
		if (header == null)
		{
			header = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "Background/Content/Anchor/Header");
		}
		if (energyResourceIcon == null)
		{
			energyResourceIcon = GeneralUtils.FindComponentInChild<tk2dSprite>(base.gameObject, "Background/Content/Anchor/EnergyResource");
		}
		if (normalTreasure.Icon == null)
		{
			normalTreasure.Icon = GeneralUtils.FindComponentInChild<tk2dSprite>(base.gameObject, "Background/Content/Anchor/NormalChest");
		}
		if (normalTreasure.Label == null)
		{
			normalTreasure.Label = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "Background/Content/Anchor/NormalChest/Label");
		}
		if (rareTreasure.Icon == null)
		{
			rareTreasure.Icon = GeneralUtils.FindComponentInChild<tk2dSprite>(base.gameObject, "Background/Content/Anchor/RareChest");
		}
		if (rareTreasure.Label == null)
		{
			rareTreasure.Label = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "Background/Content/Anchor/RareChest/Label");
		}
		if (campaignKeys.Icon == null)
		{
			campaignKeys.Icon = GeneralUtils.FindComponentInChild<tk2dSprite>(base.gameObject, "Background/Content/Anchor/CampaignKeys");
		}
		if (campaignKeys.Label == null)
		{
			campaignKeys.Label = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "Background/Content/Anchor/CampaignKeys/Label");
		}
	}

	public void SetData()
	{
		AssignComponents();
		if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
		{
			int normalAmount = BanditsSingleton<PlayerManager>.Instance.FindCollectedTreasureAmount(ZoneDataManager.Treasure.Normal);
			int rareAmount = BanditsSingleton<PlayerManager>.Instance.FindCollectedTreasureAmount(ZoneDataManager.Treasure.Rare);
			int keyAmount = BanditsSingleton<PlayerManager>.Instance.FindCollectedTreasureAmount(ZoneDataManager.Treasure.Key);
			collectedTreasures.Clear();
			SetTreasureState(normalTreasure, normalAmount);
			SetTreasureState(rareTreasure, rareAmount);
			SetTreasureState(campaignKeys, keyAmount);
			if (collectedTreasures.Count > 0)
			{
				header.text = I2.Loc.ScriptLocalization.Get("Other/CollectedTreasures", false);
				energyResourceIcon.gameObject.SetActive(false);
				// Width grows by 65 per shown treasure (80, 145, 210), and icons are centred on
				// zero with 68 units between neighbours. For example, two treasures sit at -34 and
				// 34. The list holds at most three entries, since it is cleared and then fed by
				// three calls.
				switch (collectedTreasures.Count)
				{
				case 1:
					slicedBox.Width = 80;
					collectedTreasures[0].Icon.transform.SetLocalX(0f);
					break;
				case 2:
					slicedBox.Width = 145;
					collectedTreasures[0].Icon.transform.SetLocalX(-34f);
					collectedTreasures[1].Icon.transform.SetLocalX(34f);
					break;
				case 3:
					slicedBox.Width = 210;
					collectedTreasures[0].Icon.transform.SetLocalX(-68f);
					collectedTreasures[1].Icon.transform.SetLocalX(0f);
					collectedTreasures[2].Icon.transform.SetLocalX(68f);
					break;
				}
			}
			else
			{
				header.text = I2.Loc.ScriptLocalization.Get("Other/Progress", false);
				energyResourceIcon.gameObject.SetActive(true);
				// Event zones switch the energy icon to the mana sprite, and every other zone type
				// uses water.
				ZoneDataManager.RegionData regionData = BanditsSingleton<ZoneDataManager>.Instance.FindRegion(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID);
				if (regionData.Zone.ZoneType == ZoneDataManager.ZoneType.Event)
				{
					energyResourceIcon.SetSprite("iconManaLarge");
				}
				else
				{
					energyResourceIcon.SetSprite("iconWaterLarge");
				}
				slicedBox.Width = 80;
			}
			return;
		}
		// Passing zero hides every treasure icon and adds nothing to the list.
		SetTreasureState(normalTreasure, 0);
		SetTreasureState(rareTreasure, 0);
		SetTreasureState(campaignKeys, 0);
		header.text = I2.Loc.ScriptLocalization.Get("Other/Progress", false);
		energyResourceIcon.gameObject.SetActive(true);
		slicedBox.Width = 80;
	}

	private void SetTreasureState(Treasure treasureState, int amountCollected)
	{
		// Only positive amounts are shown. Zero or negative hides the icon and leaves its label
		// text unchanged.
		if (amountCollected > 0)
		{
			treasureState.Icon.gameObject.SetActive(true);
			// Formats the count with an x prefix, so 3 becomes "x3".
			treasureState.Label.SetText("x{0}", amountCollected);
			collectedTreasures.Add(treasureState);
		}
		else
		{
			treasureState.Icon.gameObject.SetActive(false);
		}
	}
}
