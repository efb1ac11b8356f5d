/*
 * Shows one mastery reward icon and whether it has been collected. SetData stores the MasteryData
 * and draws its reward at small size. SetCollected switches between a faded, desaturated icon with
 * a checkmark and a full-colour icon with a glow.
 */
using UnityEngine;

public class MasteryReward : BanditsBehaviour
{
	private IconBox iconBox;

	private tk2dSprite checkmark;

	private tk2dSprite glow;

	public ZoneDataManager.MasteryData MasteryData { get; private set; }

	public bool Collected { get; private set; }

	private void Awake()
	{
		this.AssignComponents();
	}

	private void AssignComponents()
	{
		if (this.iconBox == null)
		{
			this.iconBox = base.GetComponent<IconBox>();
		}
		if (this.checkmark == null)
		{
			this.checkmark = GeneralUtils.FindComponentInChild<tk2dSprite>(base.gameObject, "Checkmark");
		}
		if (this.glow == null)
		{
			this.glow = GeneralUtils.FindComponentInChild<tk2dSprite>(base.gameObject, "Glow");
		}
	}

	public void SetData(ZoneDataManager.MasteryData masteryData)
	{
		this.MasteryData = masteryData;
		this.iconBox.SetData(masteryData.Reward, false, 0, BanditsUtils.IconType.Small);
	}

	public void SetCollected(bool isCollected)
	{
		this.Collected = isCollected;
		if (isCollected)
		{
			this.checkmark.gameObject.SetActive(true);
			this.glow.gameObject.SetActive(false);
			// Order matters: the object's alpha and _Sat are set first and the checkmark's
			// afterwards, so the checkmark's own values are the last ones written.
			GeneralUtils.SetAlpha(base.gameObject, 0.5f, true);
			GeneralUtils.SetAlpha(this.checkmark.gameObject, 1f, true);
			GeneralUtils.SetMaterialFloat(base.gameObject, "_Sat", 0f, true);
			GeneralUtils.SetMaterialFloat(this.checkmark.gameObject, "_Sat", 1f, true);
		}
		else
		{
			// Only the object's alpha and _Sat are restored here. The checkmark is hidden, so its
			// values are left as they were.
			this.checkmark.gameObject.SetActive(false);
			this.glow.gameObject.SetActive(true);
			GeneralUtils.SetAlpha(base.gameObject, 1f, true);
			GeneralUtils.SetMaterialFloat(base.gameObject, "_Sat", 1f, true);
		}
	}
}
