using UnityEngine;

/// <summary>
/// Turns the player's taps on a building into its modes (tapped, selected) and tells the building when it is
/// activated, opened, closed and zoomed to.
/// </summary>
public class BuildingController : BanditsBehaviour
{
    #region Public Delegates
    public delegate void ModeDelegate(Mode mode);
    public delegate void BuildingControllerDelegate();
    #endregion

    #region Public Events
    public event ModeDelegate OnModeChanged;
    public event BuildingControllerDelegate OnBuildingActivated;
    public event BuildingControllerDelegate OnBuildingOpened;
    public event BuildingControllerDelegate OnBuildingClosed;
    public event BuildingControllerDelegate OnBuildingZoomIn;
    public event BuildingControllerDelegate OnBuildingZoomOut;
    #endregion

    #region Public Enums
    public enum Mode
    {
        Default,
        Tap,
        Selected,
    }
    #endregion

    #region Private Members
    private Mode currentMode = Mode.Default;
    #endregion

    #region Public Properties
    public Mode CurrentMode
    {
        get { return currentMode; }
        set
        {
            currentMode = value;
            if (OnModeChanged != null)
            {
                OnModeChanged(value);
            }
        }
    }
    #endregion

    #region Public Methods
    public void Activate()
    {
        if (OnBuildingActivated != null)
        {
            OnBuildingActivated();
        }
    }

    public void Open()
    {
        if (OnBuildingZoomIn != null)
        {
            OnBuildingZoomIn();
        }
        if (OnBuildingOpened != null)
        {
            OnBuildingOpened();
        }
    }

    public void Close()
    {
        if (OnBuildingClosed != null)
        {
            OnBuildingClosed();
        }
        if (OnBuildingZoomOut != null)
        {
            OnBuildingZoomOut();
        }
    }

    /// <summary>
    /// A tap on the building.
    /// </summary>
    private void HandleTap()
    {
        BanditsSingleton<BuildingMover>.Instance.TapBuilding(GetComponent<Building>());
    }

    /// <summary>
    /// Turns on the colliders of the building's current rank (children named "Rank" and a number) and the others off.
    /// </summary>
    public void RefreshRankColliders(int rank)
    {
        foreach (Collider collider in GetComponentsInChildren<Collider>(true))
        {
            string colliderName = collider.gameObject.name;
            int colliderRank;
            if (colliderName.StartsWith("Rank") && int.TryParse(colliderName.Substring(4), out colliderRank))
            {
                collider.enabled = colliderRank == rank;
            }
        }
    }
    #endregion
}
