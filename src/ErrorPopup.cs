using UnityEngine;

/// <summary>
/// The error shown when the game loses its connection or account: its message, and a button (when enabled)
/// that closes it and tells OnPopupClose.
/// </summary>
public class ErrorPopup : PopupSingleton<ErrorPopup>
{
    public delegate void ErrorPopupDelegate();

    public event ErrorPopupDelegate OnPopupClose;

    public TMPro.TextMeshPro Message;
    public GameObject Button;

    public string CurrentMessage { get; private set; }

    public void ShowError(string errorMessage, bool buttonEnabled)
    {
        CurrentMessage = errorMessage;
        DisableLogging.Logger.LogWarning("ErrorPopup: " + errorMessage);

        if (Message != null)
        {
            Message.text = errorMessage;
        }

        GeneralUtils.ToggleGameObject(Button, buttonEnabled);
        OpenPopup();
    }

    /// <summary>
    /// Does what the popup's button does.
    /// </summary>
    public void HandleButtonClick()
    {
        ClosePopup();

        if (OnPopupClose != null)
        {
            OnPopupClose();
        }
    }
}
