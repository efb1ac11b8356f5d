/*
 * Opens the shared options popup when the options button is clicked.
 */
using UnityEngine;

public class OptionsButton : BanditsBehaviour {

    //~ Handlers --------------------------------------------------------------
    private void HandleOptionsClick() {
        OptionsPopup.Instance.OpenPopup();
    }
}
