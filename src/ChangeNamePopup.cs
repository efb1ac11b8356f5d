using UnityEngine;

/// <summary>
/// Changes the player's name, once: the name typed is kept by the server, and the profile no longer allows
/// a change.
/// </summary>
public class ChangeNamePopup : PopupSingleton<ChangeNamePopup>
{
    public tk2dUITextInput NameInput;

    public void HandleDoneClick()
    {
        string newName = (NameInput != null) ? NameInput.Text.Trim() : string.Empty;
        if (string.IsNullOrEmpty(newName) || !BanditsSingleton<PlayerManager>.Instance.ProfileData.AllowNameChange)
        {
            return;
        }

        NORBERIO.Network.LGServerCommunication.Instance.Username = newName;
        BanditsSingleton<PlayerManager>.Instance.ProfileData.AllowNameChange = false;
        BanditsSingleton<PlayerManager>.Instance.Save();
        ClosePopup();
    }
}
