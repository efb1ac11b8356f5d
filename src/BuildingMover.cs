using UnityEngine;

/// <summary>
/// Keeps the building the player has selected in the town: a tap selects it (and shows its HUD), a second tap
/// or a tap elsewhere lets it go.
/// </summary>
public class BuildingMover : BanditsSceneSingleton<BuildingMover>
{
    #region Private Members
    private bool cameraEnabled = true;
    #endregion

    #region Public Properties
    public Building CurrentSelection { get; private set; }

    public bool CameraEnabled
    {
        get { return cameraEnabled; }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Does what a tap on the building does.
    /// </summary>
    public void TapBuilding(Building building)
    {
        if (!building.IsObstacleClear())
        {
            return;
        }

        if (building == CurrentSelection && BanditsSingleton<BuildingHUD>.Instance.IsShown)
        {
            if (building.CanClick())
            {
                building.Collect();
            }
            return;
        }

        UnselectBuilding();

        if (building.Profile != null && building.Profile.BuildingShowBow)
        {
            building.UntieBow();
            return;
        }

        if (building.CanClick() && building.Collect())
        {
            return;
        }

        CurrentSelection = building;
        building.Controller.CurrentMode = BuildingController.Mode.Tap;
        building.Controller.CurrentMode = BuildingController.Mode.Selected;
        BanditsSingleton<BuildingHUD>.Instance.ShowHUD(building);
    }

    public void UnselectBuilding()
    {
        if (CurrentSelection != null)
        {
            CurrentSelection.Controller.CurrentMode = BuildingController.Mode.Default;
            BanditsSingleton<BuildingHUD>.Instance.HideHUD();
            if (CurrentSelection.IsOpen)
            {
                CurrentSelection.Controller.Close();
            }
        }

        CurrentSelection = null;
    }

    public void EnableCamera()
    {
        cameraEnabled = true;
    }

    public void DisableCamera()
    {
        cameraEnabled = false;
    }

    /// <summary>
    /// The next touch stops the camera's running tweens.
    /// </summary>
    public void AutoKillTweensOnDown()
    {
        if (BanditsSingleton<CameraDrag>.Initialized)
        {
            Holoville.HOTween.HOTween.Kill(BanditsSingleton<CameraDrag>.Instance.transform);
        }
    }
    #endregion
}
