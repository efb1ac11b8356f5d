/*
 * Shows a name-change alert and turns on the player name's collider only when the profile allows a
 * name change and the loaded level is TownScene. The check runs at Start and on every username
 * change from the server communication singleton. A name click opens the change-name popup under
 * the same condition.
 */
using UnityEngine;

public class PlayerBar : BanditsBehaviour {

    [SerializeField]
    private tk2dSprite nameChangeAlert;
    [SerializeField]
    private PlayerName playerName;

    //~ MonoBehaviour ---------------------------------------------------------
    void Start() {
        NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.OnUsernameChanged += HandleUsernameChanged;
        HandleUsernameChanged();
    }

    /// <summary>
    /// Unsubscribes only while the server singleton is still initialized at teardown.
    /// </summary>
    void OnDestroy() {
        if (NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Initialized) {
            NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.OnUsernameChanged -= HandleUsernameChanged;
        }
    }

    //~ Handlers --------------------------------------------------------------
    private void HandleNameClick() {
        if (BanditsSingleton<PlayerManager>.Instance.ProfileData.AllowNameChange && Application.loadedLevelName.Equals("TownScene")) {
            BanditsSingleton<ChangeNamePopup>.Instance.OpenPopup();
        }
    }

    private void HandleUsernameChanged() {
        if (BanditsSingleton<PlayerManager>.Instance.ProfileData.AllowNameChange && Application.loadedLevelName.Equals("TownScene")) {
            nameChangeAlert.gameObject.SetActive(true);
            GeneralUtils.ToggleCollider(playerName.gameObject, true);
        } else {
            nameChangeAlert.gameObject.SetActive(false);
            GeneralUtils.ToggleCollider(playerName.gameObject, false);
        }
    }
}
