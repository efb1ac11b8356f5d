/*
 * Asks the player whether to allow notifications about a building upgrade or repair. The answer is
 * recorded as flags and saved.
 */
using NORBERIO;
using UnityEngine;

public class NotificationPopup : PopupSingleton<NotificationPopup>
{
    [SerializeField] private TMPro.TextMeshPro description;

    public void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        string localization = I2.Loc.ScriptLocalization.Get("Town/NotificationRequestUpgrade");
        // Rank 1 is treated as a repair, so it uses the repair wording instead of the upgrade
        // wording.
        if (upgradeData.Rank == 1) { localization = I2.Loc.ScriptLocalization.Get("Town/NotificationRequestRepair"); }

        description.text = BanditsUtils.ParseStringParam(localization, "value", upgradeData.Building.LocalizedName);
    }

    // Event Handlers ///////////////////////////////////////////////////////////////////
    private void HandleYesClick()
    {
        // Yes registers for local notifications, marks the prompt complete and turns on
        // scheduling.
        LGNotificationManager.Instance.RegisterForLocalNotifications();

        BanditsSingleton<PlayerManager>.Instance.SetFlag("NotificationPopupComplete", true);
        BanditsSingleton<PlayerManager>.Instance.SetFlag("AllowNotifications", true);
        BanditsSingleton<PlayerManager>.Instance.Save();

        LGNotificationManager.Instance.Schedule = true;

        ClosePopup();
    }

    private void HandleLaterClick()
    {
        // Later is stored on the game manager rather than the saved player profile. It does not
        // mark the prompt complete, so the question stays open for a later time.
        BanditsSingleton<GameManager>.Instance.SetFlag("NotificationPopupSession", true);
        BanditsSingleton<PlayerManager>.Instance.SetFlag("AllowNotifications", false);
        BanditsSingleton<PlayerManager>.Instance.Save();

        ClosePopup();
    }

    private void HandleNoClick()
    {
        // No marks the prompt complete, like Yes, but leaves notifications off.
        BanditsSingleton<PlayerManager>.Instance.SetFlag("NotificationPopupComplete", true);
        BanditsSingleton<PlayerManager>.Instance.SetFlag("AllowNotifications", false);
        BanditsSingleton<PlayerManager>.Instance.Save();

        ClosePopup();
    }
}
