using UnityEngine;

/// <summary>
/// The options: music and sound on or off (kept in the profile), the name change, and quitting.
/// </summary>
public class OptionsPopup : PopupSingleton<OptionsPopup>
{
    public Checkbox MusicCheckbox;
    public Checkbox SoundCheckbox;

    protected override void Init()
    {
        base.Init();

        MusicCheckbox.OnCheckboxToggle += delegate { HandleMusicClick(); };
        SoundCheckbox.OnCheckboxToggle += delegate { HandleSoundClick(); };
    }

    public void HandleMusicClick()
    {
        PlayerManager player = BanditsSingleton<PlayerManager>.Instance;
        player.ProfileData.Music = !player.ProfileData.Music;
        player.Save();
    }

    public void HandleSoundClick()
    {
        PlayerManager player = BanditsSingleton<PlayerManager>.Instance;
        player.ProfileData.Sound = !player.ProfileData.Sound;
        player.Save();
    }

    public void HandleNameClick()
    {
        ClosePopup();
        BanditsSingleton<ChangeNamePopup>.Instance.OpenPopup();
    }

    public void HandleQuitClick()
    {
        ClosePopup();
        Application.Quit();
    }
}
