using UnityEngine;

/// <summary> A popup that displays an error when attempting to enter a campaign without any heroes on the team. </summary>
public class TeamErrorPopup : WoodPopupSingleton<TeamErrorPopup>
{
    #region Protected Methods

    protected override void Init()
    {
        base.Init();
        woodPopup.transform.localPosition = new Vector3(0, 0, woodPopup.transform.localPosition.z);
    }

    #endregion
}
