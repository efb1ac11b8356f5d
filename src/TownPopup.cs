/*
 * A wood popup that moves itself to its parent's origin on Awake while keeping its depth, reports
 * opening and closing to TownUIManager when that manager is initialized, and plays the matching
 * audio event.
 */
using DisableLogging;
using S13Audio;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class TownPopup : WoodPopup
{
    protected override void Awake()
    {
        transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z);
    }

    public override void OpenPopup()
    {
        base.OpenPopup();

        // When the manager isn't initialized the notification is skipped, and the popup still
        // opens and plays its sound.
        if (BanditsSingleton<TownUIManager>.Initialized)
        {
            BanditsSingleton<TownUIManager>.Instance.PopupOpened(this);
        }

        AudioManager.Instance.InvokeEvent("evt_building_info_appear", 0.0f);
    }

    public override void ClosePopup()
    {
        base.ClosePopup();

        if (BanditsSingleton<TownUIManager>.Initialized)
        {
            BanditsSingleton<TownUIManager>.Instance.PopupClosed(this);
        }

        AudioManager.Instance.InvokeEvent("evt_building_info_done", 0.0f);
    }
}
