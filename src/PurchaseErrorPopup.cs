/*
 * Popup singleton for purchase errors; its retry handler asks the purchase manager to process
 * pending purchases again.
 */
using TMPro;
using UnityEngine;

public class PurchaseErrorPopup : PopupSingleton<PurchaseErrorPopup> {

    [SerializeField]
    private TextMeshPro errorLabel;

    [SerializeField]
    private BaseButton retryButton;

    //~ Handlers --------------------------------------------------------------
    private void HandleRetryClick() {
        BanditsSingleton<PurchaseManager>.Instance.AttemptProcessPendingPurchases();
    }

}
