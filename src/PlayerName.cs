/*
 * Keeps the TextMeshPro on the same object showing the server's username, and updates it on each
 * username-change event.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshPro))]
public class PlayerName : BanditsBehaviour {

    //~ Private ---------------------------------------------------------------
    private TextMeshPro textMesh;

    //~ MonoBehaviour ---------------------------------------------------------
    void Start() {
        textMesh = this.GetComponent<TextMeshPro>();

        // In a debug build with the debug profile's server disabled, a fixed test name is shown
        // instead. The subscription below still happens, so a later change event replaces that
        // name.
        if (Debug.isDebugBuild && !BanditsSingleton<DebugProfile>.Instance.EnableServer) {
            textMesh.text = "TestHero"; //you want to test a particular name in debug, you can hard code it here
        } else {
            HandleUsernameChanged();
        }

        NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.OnUsernameChanged += HandleUsernameChanged;
    }

    /// <summary>
    /// Unsubscribes only while the server singleton is still initialized.
    /// </summary>
    void OnDestroy() {
        if (NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Initialized) {
            NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.OnUsernameChanged -= HandleUsernameChanged;
        }
    }

    //~ Handlers --------------------------------------------------------------
    private void HandleUsernameChanged() {
        textMesh.text = NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.Username;
    }
}
