using UnityEngine;

/// <summary>
/// Something the player drags from one DragRegion (its Sibling, the slot it rests on) to another. On release
/// Collision is the region it was dropped on; OnDragTransfer tells that it landed on another item.
/// </summary>
[RequireComponent(typeof(tk2dUIDragItem))]
public class DragItem : DragRegion
{
    #region Public Delegates
    public delegate void DragItemDelegate(DragItem dragItem);
    public delegate void DragTransferDelegate(DragItem dragFrom, DragItem dragTo);
    #endregion

    #region Public Events
    public event DragItemDelegate OnDragStart;
    public event DragItemDelegate OnDragStop;
    public event DragTransferDelegate OnDragTransfer;
    #endregion

    #region Nested Classes
    public class MetaData
    {
        public MetaData()
        {
            Reset();
        }

        public MetaData(MetaData meta)
        {
            IsEnable = meta.IsEnable;
            IsDragging = false;
            AllowEnable = meta.AllowEnable;
        }

        public bool IsEnable { get; set; }
        public bool IsDragging { get; set; }
        public bool AllowEnable { get; set; }

        public virtual void Reset()
        {
            IsEnable = true;
            IsDragging = false;
            AllowEnable = true;
        }
    }
    #endregion

    #region Public Members
    public DragRegion Sibling;
    #endregion

    #region Private Members
    private bool allowDrag = true;
    private bool isEnabled = true;
    private Vector3 restPosition;
    #endregion

    #region Public Properties
    public MetaData Data { get; set; }

    /// <summary>
    /// The region the item was over when it was released.
    /// </summary>
    public DragRegion Collision { get; set; }

    /// <summary>
    /// Whether other items can be dropped on this one.
    /// </summary>
    public bool Collidable { get; set; }

    public bool AllowDrag
    {
        get { return allowDrag; }
    }
    #endregion

    #region Lifecycle
    protected virtual void Awake()
    {
        if (Data == null)
        {
            Data = new MetaData();
        }

        Collidable = true;
        restPosition = transform.localPosition;
    }
    #endregion

    #region Public Methods
    public virtual void RefreshState()
    {
        ToggleEnabled(isEnabled && Data.AllowEnable);
        ToggleDragComponent();
    }

    public void SetEnabled(bool enable)
    {
        isEnabled = enable;
        RefreshState();
    }

    public void ToggleAllowDrag(bool allow)
    {
        allowDrag = allow;
        ToggleDragComponent();
    }

    /// <summary>
    /// Does what the player's finger does: picks the item up, moves it over the target and lets it go.
    /// </summary>
    public void DragTo(DragRegion target)
    {
        if (!allowDrag || !isEnabled)
        {
            return;
        }

        Data.IsDragging = true;
        Collision = null;
        if (OnDragStart != null)
        {
            OnDragStart(this);
        }

        Collision = target;
        if (target != null)
        {
            target.ToggleOverlap(true);
            transform.position = target.transform.position;
        }

        if (OnDragStop != null)
        {
            OnDragStop(this);
        }

        DragItem targetItem = target as DragItem;
        if (targetItem != null && targetItem != this && targetItem.Collidable && OnDragTransfer != null)
        {
            OnDragTransfer(this, targetItem);
        }

        if (target != null)
        {
            target.ToggleOverlap(false);
        }

        Reset();
    }

    /// <summary>
    /// Puts the item back on its slot.
    /// </summary>
    public void Reset()
    {
        Data.IsDragging = false;
        Collision = null;
        transform.localPosition = restPosition;
    }
    #endregion

    #region Private Methods
    private void ToggleDragComponent()
    {
        tk2dUIDragItem dragItem = GetComponent<tk2dUIDragItem>();
        if (dragItem != null)
        {
            dragItem.enabled = isEnabled && Data.AllowEnable && allowDrag;
        }
    }
    #endregion
}
