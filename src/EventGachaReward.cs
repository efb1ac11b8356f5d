/*
 * One reward slot in the gacha box. SetData chooses what to show from the rarity set on the slot
 * in the inspector: the title appears at uncommon and above, the description at rare and above,
 * and common slots get a medium icon while the rest get a large one. SetCollected toggles a
 * checkmark and glow and fades and desaturates the icon. Setting data always resets the slot to
 * not collected, so callers must mark it collected afterwards.
 */
using TMPro;
using UnityEngine;

public class EventGachaReward : BanditsBehaviour
{

	/// <summary>
	/// Serialized so each slot's rarity is fixed in the scene. The &gt;= checks below rely on the
	/// declared order of the Rarity enum.
	/// </summary>
	[SerializeField]
	private CharacterDataManager.Rarity gachaRarity;

	protected TextMeshPro title;
	protected IconBox iconBox;
	protected TextMeshPro description;
	private tk2dSprite checkmark;
	private tk2dSprite glow;

	/// <summary>
	/// Set only through the GachaData overload. The RewardData overload, which the menu uses for
	/// the completion reward, leaves it unchanged.
	/// </summary>
	public EventDataManager.GachaData GachaData { get; private set; }

	public bool Collected { get; private set; }

	private void Awake()
	{
		AssignComponents();
	}

	protected virtual void AssignComponents()
	{
		if (title == null)
		{
			title = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Title");
		}

		if (iconBox == null)
		{
			iconBox = GeneralUtils.FindComponentInChild<IconBox>(gameObject, "IconBox");
		}

		if (description == null)
		{
			description = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Description");
		}

		if (checkmark == null)
		{
			checkmark = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Checkmark");
		}

		if (glow == null)
		{
			glow = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Glow");
		}
	}

	public virtual void SetData(EventDataManager.GachaData gachaData)
	{
		GachaData = gachaData;

		SetData(gachaData.Reward);
	}

	public void SetData(RewardDataManager.RewardData rewardData)
	{
		// Both labels are hidden first so that a lower-rarity slot never keeps text or visibility
		// from earlier data.
		title.gameObject.SetActive(false);
		description.gameObject.SetActive(false);

		if (gachaRarity >= CharacterDataManager.Rarity.Rare)
		{
			description.gameObject.SetActive(true);
			description.text = rewardData.LocalizedDescription;
		}

		if (gachaRarity >= CharacterDataManager.Rarity.Uncommon)
		{
			title.gameObject.SetActive(true);
			title.text = rewardData.LocalizedName;
		}

		EventDataManager.ChapterData currentChapter = BanditsSingleton<EventDataManager>.Instance.CurrentChapter;

		if (gachaRarity == CharacterDataManager.Rarity.Common)
		{
			iconBox.SetData(rewardData, false, 0, BanditsUtils.IconType.Medium);
		}
		else
		{
			iconBox.SetData(rewardData, false, 0, BanditsUtils.IconType.Large);
		}

		SetCollected(false);
	}

	/// <summary>
	/// Virtual, and called from SetData as well, so a subclass override also runs every time data
	/// is set.
	/// </summary>
	public virtual void SetCollected(bool isCollected)
	{
		Collected = isCollected;

		if (isCollected)
		{
			checkmark.gameObject.SetActive(true);
			glow.gameObject.SetActive(false);

			// A collected icon drops to half alpha and has its material "_Sat" value set to 0. The
			// uncollected branch restores 1.0 for both.
			GeneralUtils.SetAlpha(iconBox.gameObject, 0.5f, true);
			GeneralUtils.SetMaterialFloat(iconBox.gameObject, "_Sat", 0.0f, true);
		}
		else
		{
			checkmark.gameObject.SetActive(false);
			glow.gameObject.SetActive(true);

			GeneralUtils.SetAlpha(iconBox.gameObject, 1.0f, true);
			GeneralUtils.SetMaterialFloat(iconBox.gameObject, "_Sat", 1.0f, true);
		}
	}

}
