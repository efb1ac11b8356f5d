using UnityEngine;

/// <summary>
/// Asked after a low rating: the player can write to support instead.
/// </summary>
public class ComplaintPopup : PopupSingleton<ComplaintPopup>
{
    public const string SupportAddress = "mailto:support@studio.example";

    public void HandleContactClick()
    {
        Application.OpenURL(SupportAddress);
        ClosePopup();
    }
}
