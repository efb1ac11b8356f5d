using UnityEngine;

/// <summary>
/// A place a DragItem can be dropped on: it lights up while an item is over it.
/// </summary>
public class DragRegion : BanditsBehaviour
{
    #region Private Members
    private bool overlapped;
    private bool regionEnabled = true;
    #endregion

    #region Public Properties
    public bool Overlapped
    {
        get { return overlapped; }
    }

    public bool RegionEnabled
    {
        get { return regionEnabled; }
    }
    #endregion

    #region Public Methods
    public virtual void ToggleOverlap(bool toggle)
    {
        overlapped = toggle;
    }
    #endregion

    #region Protected Methods
    protected virtual void ToggleEnabled(bool toggle)
    {
        regionEnabled = toggle;
    }
    #endregion
}
