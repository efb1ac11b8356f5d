/*
 * Places and draws the map flag for an event zone, and parents the shared team marker to it if the
 * player's in-progress region lies in that zone. SetData chooses between a closed state (locked
 * art, "opening in" text, collider off) and an open state. An open zone shows its mastery art, and
 * is also disabled behind a level-requirement lock when events can't be accessed yet. The
 * remaining time is written in both states, rounded to hours. A click opens the event zone menu.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class EventZoneButton : BanditsBehaviour
{
	/// <summary>
	/// These are local offsets for the team marker while it is parented to this button: 75 units up
	/// and -100 on z.
	/// </summary>
	private const float ZoneYOffset = 75f;

	private const float MarkerZ = -100f;

	private BaseButton button;

	private GameObject activeRoot;

	private GameObject lockedRoot;

	private tk2dSprite activeBase;

	private TextMeshPro label;

	private TextMeshPro time;

	private GameObject lockRoot;

	private TextMeshPro lockText;

	private ZoneDataManager.ZoneData zoneData;

	private void Awake()
	{
		this.AssignComponents();
	}

	/// <summary>
	/// Each lookup runs only while its field is null, so repeated calls keep earlier references.
	/// lockText is searched under lockRoot, so lockRoot must be found first.
	/// </summary>
	private void AssignComponents()
	{
		if (this.button == null)
		{
			this.button = base.GetComponent<BaseButton>();
		}
		if (this.activeRoot == null)
		{
			this.activeRoot = base.transform.FindChild("Active").gameObject;
		}
		if (this.lockedRoot == null)
		{
			this.lockedRoot = base.transform.FindChild("Locked").gameObject;
		}
		if (this.activeBase == null)
		{
			this.activeBase = GeneralUtils.FindComponentInChild<tk2dSprite>(base.gameObject, "Active/Base");
		}
		if (this.label == null)
		{
			this.label = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "Label");
		}
		if (this.time == null)
		{
			this.time = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "Time");
		}
		if (this.lockRoot == null)
		{
			this.lockRoot = base.transform.FindChild("Active/Lock").gameObject;
		}
		if (this.lockText == null)
		{
			this.lockText = GeneralUtils.FindComponentInChild<TextMeshPro>(this.lockRoot, "Label");
		}
	}

	public void SetData(ZoneDataManager.ZoneData zoneData, int timeToGo, bool isClosed)
	{
		this.zoneData = zoneData;
		base.transform.localPosition = zoneData.FlagPosition;
		// The button is enabled and the lock hidden on every call, so a button that was locked by
		// an earlier call starts from the unlocked state.
		this.button.Enabled = true;
		this.lockRoot.gameObject.SetActive(false);
		if (isClosed)
		{
			GeneralUtils.ToggleCollider(base.gameObject, false);
			this.activeRoot.gameObject.SetActive(false);
			this.lockedRoot.gameObject.SetActive(true);
			this.label.text = ScriptLocalization.Get("Map/OpeningIn", false);
		}
		else
		{
			GeneralUtils.ToggleCollider(base.gameObject, true);
			this.activeRoot.gameObject.SetActive(true);
			this.lockedRoot.gameObject.SetActive(false);
			this.label.text = ScriptLocalization.Get("Map/ClosingIn", false);
			// The sprite name suffix is the event profile's mastery enum value plus one, e.g.
			// value 0 gives "nodeLTEMastery1".
			this.activeBase.SetSprite("nodeLTEMastery" + ((int)BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentMastery + 1).ToString());
			// The level lock is applied only to open zones; closed zones already have their
			// collider turned off above.
			if (!EventDataManager.CanAccessEvents)
			{
				this.button.Enabled = false;
				this.lockRoot.gameObject.SetActive(true);
				this.lockText.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Town/RequiresLevelNewLine", false), "level", BanditsSingleton<GeneralDataManager>.Instance.FindValue("EventMinimumLevel"));
			}
		}
		this.time.text = BanditsUtils.ConvertToBanditsTime(timeToGo, BanditsUtils.RoundType.Hours, false);
		// The marker is moved only when the in-progress region belongs to this zone. Otherwise it
		// is left where it is, possibly under another button.
		if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
		{
			ZoneDataManager.RegionData regionData = BanditsSingleton<ZoneDataManager>.Instance.FindRegion(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID);
			if (regionData != null && regionData.Zone.ID == zoneData.ID)
			{
				BanditsSingleton<TeamMarker>.Instance.gameObject.SetActive(true);
				BanditsSingleton<TeamMarker>.Instance.RegionProgressID = regionData.ID;
				BanditsSingleton<TeamMarker>.Instance.Refresh();
				// Reparenting first and then setting local position and scale places the marker
				// relative to this flag, wherever it sat before.
				BanditsSingleton<TeamMarker>.Instance.transform.parent = base.transform;
				BanditsSingleton<TeamMarker>.Instance.transform.localPosition = new Vector3(0f, ZoneYOffset, MarkerZ);
				BanditsSingleton<TeamMarker>.Instance.transform.localScale = Vector3.one;
			}
		}
	}

	private void HandleClick()
	{
		BanditsSingleton<EventZoneMenu>.Instance.OpenMenu();
	}
}
