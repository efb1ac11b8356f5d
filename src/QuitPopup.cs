/*
 * HandleClick closes the application through Application.Quit.
 */
using UnityEngine;

public class QuitPopup : BanditsBehaviour {
   

    //~ Handlers --------------------------------------------------------------
    private void HandleClick() {
        Application.Quit();
    }
}
