/*
 * A modal waiting overlay that is centered on x and y and then hidden at Start. While shown, it
 * disables tk2d UI input and registers itself for the back button. HideMenu undoes all three, and
 * OnDestroy drops the back-button registration if the game manager is still initialized.
 */
using UnityEngine;

public class PurchaseWaiting : BanditsSceneSingleton<PurchaseWaiting> {

    //~ MonoBehaviour ---------------------------------------------------------
    void Start() {
        this.transform.localPosition = new Vector3(0f, 0f, this.transform.localPosition.z);
        this.gameObject.SetActive(false);
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        if (BanditsSingleton<GameManager>.Initialized) {
            GameManager.Instance.RemoveBackButtonCallback(this);
        }
    }

    //~ Public ----------------------------------------------------------------
    public void ShowMenu() {
        this.gameObject.SetActive(true);
        tk2dUIManager.Instance.InputEnabled = false;
        GameManager.Instance.AddBackButtonCallback(this);
    }

    public void HideMenu() {
        this.gameObject.SetActive(false);
        tk2dUIManager.Instance.InputEnabled = true;
        GameManager.Instance.RemoveBackButtonCallback(this);
    }
}
