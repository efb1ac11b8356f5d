/*
 * Side panel for the selected zone. SetData stores the zone, fills in name and description, and
 * refreshes the mastery button, which is shown only when region 1 of the zone is unlocked at
 * Silver. OpenPopup and ClosePopup tween the local y between 0 and 55 over half a second, and
 * mastery-cache changes for the stored zone refresh the button.
 */
#region Using Declarations
using Holoville.HOTween;
using TMPro;
using UnityEngine;
#endregion

/// <summary>
/// Shows information of a zone.
/// </summary>
public class ZonePopup : BanditsBehaviour
{
    #region Constants
    private const float ZonePopupShow = 0f;

    /// <summary>
    /// Local y when hidden; both tweens keep x and z as they are.
    /// </summary>
    private const float ZonePopupHide = 55f;

    private const float TweenTime = 0.5f;
    #endregion

    #region Variables
    [SerializeField]
    private TextMeshPro zoneName;

    [SerializeField]
    private TextMeshPro zoneDescription;

    [SerializeField]
    private MasteryButton masteryButton;

    private ZoneDataManager.ZoneData zoneData;
    #endregion

    private void Start()
    {
        BanditsSingleton<PlayerManager>.Instance.OnCacheMasteryChange += this.HandleCacheMasteryChange;
    }

    private void OnDestroy()
    {
        if (BanditsSingleton<PlayerManager>.Initialized)
        {
            BanditsSingleton<PlayerManager>.Instance.OnCacheMasteryChange -= this.HandleCacheMasteryChange;
        }
    }

    /// <summary>
    /// Sets the zone data.
    /// </summary>
    public void SetData(ZoneDataManager.ZoneData zoneData)
    {
        this.zoneData = zoneData;

        this.zoneName.text = zoneData.LocalizedName;
        this.zoneDescription.text = zoneData.LocalizedDescription;

        this.RefreshData();
    }

    /// <summary>
    /// Refreshes zone data.
    /// </summary>
    public void RefreshData()
    {
        // The mastery button is shown only when the region returned for 1 is unlocked at Silver;
        // the button then shows the zone's cached mastery.
        ZoneDataManager.RegionData region = this.zoneData.FindRegion(1);
        bool isUnlocked = BanditsSingleton<PlayerManager>.Instance.IsRegionUnlocked(region, ZoneDataManager.Mastery.Silver);
        if (isUnlocked)
        {
            // refresh current mastery set
            this.masteryButton.gameObject.SetActive(true);
            ZoneDataManager.Mastery zoneMasteryID = BanditsSingleton<PlayerManager>.Instance.FindZoneCachedMastery(this.zoneData.ID);
            this.masteryButton.SetData(this.zoneData, zoneMasteryID);
        }
        else
        {
            // hide mastery set
            this.masteryButton.gameObject.SetActive(false);
        }
    }

    public void OpenPopup()
    {
        // Killing this transform's tweens first lets an open interrupt a close in progress, and
        // the reverse, with each starting from the current position.
        HOTween.Kill(this.transform);
        HOTween.To(this.transform, TweenTime, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(transform.localPosition.x, ZonePopup.ZonePopupShow, transform.localPosition.z)));
    }

    public void ClosePopup()
    {
        HOTween.Kill(this.transform);
        HOTween.To(this.transform, TweenTime, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(transform.localPosition.x, ZonePopup.ZonePopupHide, transform.localPosition.z)));
    }

    /// <summary>
    /// Handles a cache mastery change.
    /// </summary>
    private void HandleCacheMasteryChange(int zoneID)
    {
        // ensure that mastery is detected on a refresh stars run
        if(this.zoneData == null)
        {
            // Before SetData there is no zone to compare against, so the event is ignored.
            return;
        }

        if (zoneID == this.zoneData.ID)
        {
            this.RefreshData();
        }
    }
}
