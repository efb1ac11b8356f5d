/*
 * Shows its object only while the player manager reports a notification icon under Name. It checks
 * once at Start and again on each change event.
 */
using UnityEngine;

public class NotificationIcon : BanditsBehaviour {

    //~ Public ----------------------------------------------------------------
    public string Name;


    //~ MonoBehaviour ---------------------------------------------------------
    void Start() {
        PlayerManager.Instance.OnNotificationIconChange += HandleNotificationIconChange;

        HandleNotificationIconChange();
    }

    /// <summary>
    /// The handler stays subscribed while the object is inactive, so it can reactivate the object.
    /// Unsubscribing happens only while PlayerManager is still initialized.
    /// </summary>
    void OnDestroy() {
        if (PlayerManager.Initialized) {
            PlayerManager.Instance.OnNotificationIconChange -= HandleNotificationIconChange;
        }
    }

    //~ Handlers --------------------------------------------------------------
    private void HandleNotificationIconChange() {
        if (PlayerManager.Instance.HasNotificationIcon(Name)) {
            this.gameObject.SetActive(true);
        } else {
            this.gameObject.SetActive(false);
        }
    }
}
