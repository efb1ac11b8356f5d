using UnityEngine;

/// <summary> A popup that displays an error for attempting to enter a campaign with an incomplete team. </summary>
public class TeamIncompletePopup : WoodPopupSingleton<TeamIncompletePopup>
{
    #region Protected Methods

    protected override void Init()
    {
        base.Init();
        woodPopup.transform.localPosition = new Vector3(0, 0, woodPopup.transform.localPosition.z);
    }

    #endregion
}
