/*
 * Draws one mastery option for a zone (a label plus an icon or lock) and raises OnClick with the
 * mastery it was given. SetData picks the look by mastery. All is ignored. Bronze shows the label
 * alone, centred. Any other mastery is enabled with its icon only when the player has unlocked
 * region 1 of the zone at that mastery; otherwise it is shown locked and disabled.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class MasteryButton : BanditsBehaviour
{
	public delegate void MasteryButtonDelegate(ZoneDataManager.Mastery currentMastery);

	private BaseButton masteryButton;

	private tk2dSprite masteryIcon;

	private TextMeshPro masteryLabel;

	private tk2dSprite masteryLock;

	private ZoneDataManager.Mastery currentMastery;

	/// <summary>
	/// Reads the BaseButton directly, so it reflects whatever SetData last set.
	/// </summary>
	public bool Enabled
	{
		get
		{
			return this.masteryButton.Enabled;
		}
	}

	public event MasteryButton.MasteryButtonDelegate OnClick = new MasteryButton.MasteryButtonDelegate(delegate(ZoneDataManager.Mastery currentMastery)
	{
	});

	private void Awake()
	{
		this.AssignComponents();
	}

	private void AssignComponents()
	{
		if (this.masteryButton == null)
		{
			this.masteryButton = base.GetComponent<BaseButton>();
		}
		if (this.masteryIcon == null)
		{
			this.masteryIcon = GeneralUtils.FindComponentInChild<tk2dSprite>(base.gameObject, "Icon");
		}
		if (this.masteryLabel == null)
		{
			this.masteryLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "Label");
		}
		if (this.masteryLock == null)
		{
			this.masteryLock = GeneralUtils.FindComponentInChild<tk2dSprite>(base.gameObject, "Lock");
		}
	}

	public void SetData(ZoneDataManager.ZoneData zoneData, ZoneDataManager.Mastery masteryType)
	{
		this.currentMastery = masteryType;
		switch (masteryType)
		{
		case ZoneDataManager.Mastery.All:
			// Returns before the label is written, so a button given All keeps its earlier text.
			return;
		// The Bronze case never sets masteryButton.Enabled, so the button keeps its previous or
		// default state.
		case ZoneDataManager.Mastery.Bronze:
			this.masteryIcon.gameObject.SetActive(false);
			this.masteryLock.gameObject.SetActive(false);
			this.masteryLabel.transform.SetLocalX(0f);
			break;
		default:
		{
			// Unlock is judged only by the zone's region 1 at this mastery.
			if (BanditsSingleton<PlayerManager>.Instance.IsRegionUnlocked(zoneData.FindRegion(1), masteryType))
			{
				this.masteryIcon.gameObject.SetActive(true);
				this.masteryLock.gameObject.SetActive(false);
				this.masteryButton.Enabled = true;
				// The sprite name uses the enum value, e.g. value 2 gives "mode2Empty".
				this.masteryIcon.SetSprite("mode" + ((int)masteryType).ToString() + "Empty");
			}
			else
			{
				this.masteryIcon.gameObject.SetActive(false);
				this.masteryLock.gameObject.SetActive(true);
				this.masteryButton.Enabled = false;
			}
			// Shifts the label right to make room for the icon or lock, unlike the centred Bronze
			// label.
			this.masteryLabel.transform.SetLocalX(10f);
			break;
		}
		}
		// The localization key uses the enum value plus one, e.g. value 0 reads "Map/Mastery1".
		this.masteryLabel.text = ScriptLocalization.Get("Map/Mastery" + ((int)masteryType + 1).ToString(), false);
	}

	private void HandleClick()
	{
		this.OnClick(this.currentMastery);
	}
}
