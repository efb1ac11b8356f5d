/*
 * Places an object on the tile grid and keeps TileMap informed of it. It registers its footprint
 * in TileMap's per-cell lists, joins TileMap's depth graph through its parent and child lists, and
 * moves with a speed-based HOTween tween. Awake resets the lists and marks the sort dirty, Start
 * snaps the object onto its GridX/GridY cell, and OnDestroy releases its footprint. Every change
 * of cell goes through OccupyGrid, which unregisters the old footprint before registering the new
 * one so TileMap re-links the object in the graph. The depth that results is written to local z,
 * which positioning and movement never change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

[SelectionBase]
public class MapObject : BanditsBehaviour, IComparable
{
    /// <summary>
    /// Tween speed before the modifier passed to MoveTo is applied; in HOTween's speed-based mode a
    /// modifier of 0.5 gives 55 units per second.
    /// </summary>
    private const float BaseMoveSpeed = 110f;

    public enum Type
    {
        None,
        Building,
        Actor
    }

    /// <summary>
    /// Footprint size in cells: TileMap covers GridX..GridX+Width-1 by GridY..GridY+Height-1.
    /// </summary>
    public int Width;
    public int Height;
    /// <summary>
    /// Cell of the footprint's lowest corner; both become -1 when OccupyGrid finds no tile under
    /// the object.
    /// </summary>
    public int GridX;
    public int GridY;
    /// <summary>
    /// Tie-breaker for both comparisons when two objects share the same front cell.
    /// </summary>
    public int Priority;

    private Transform _MyTransform;

    public delegate void MapObjectDelegate();

    public event MapObjectDelegate OnMoveComplete;

    private List<MapObject> parentObjects = new List<MapObject>();
    /// <summary>
    /// Objects this one is placed deeper than, filled by TileMap's graph code; the getter never
    /// returns null.
    /// </summary>
    public List<MapObject> ParentObjects {
        get {
            if (parentObjects == null) {
                parentObjects = new List<MapObject>();
            }
            return parentObjects;
        }
    }

    private List<MapObject> childObjects = new List<MapObject>();
    /// <summary>
    /// Objects whose z derives from this one's; SetSortDirty and TileMap's depth pass walk this
    /// list.
    /// </summary>
    public List<MapObject> ChildObjects {
        get {
            if (childObjects == null) {
                childObjects = new List<MapObject>();
            }
            return childObjects;
        }
    }

    public Type ObjectType { get; set; }

    /// <summary>
    /// Tweened by MoveTo through its property name; MoveUpdate copies only x and y to the
    /// transform.
    /// </summary>
    public Vector3 MovingPosition { get; set; }

    /// <summary>
    /// Stays true until UpdateSort writes a depth; TileMap recomputes z only for objects that have
    /// it set.
    /// </summary>
    public bool SortDirty { get; private set; }

    private Tweener currentMoveTween;

    public Transform MyTransform
    {
        get
        {
            if (_MyTransform == null)
                _MyTransform = GetComponent<Transform>();
            return _MyTransform;
        }
    }

    void Awake()
    {
        parentObjects = new List<MapObject>();
        childObjects = new List<MapObject>();
        SortDirty = true;
    }

    void Start()
    {
        // force registers the cell even though GridX/GridY already hold these values.
        SetToGridPosition(GridX, GridY, true);
    }

    void OnDestroy()
    {
        UnoccupyGrid();
    }

    #region Grid Occupation

    /// <summary>
    /// Finds the tile under the object by casting a ray from its position along the camera's
    /// forward axis and keeping only the hit on TileMap's collider; MoveUpdate calls this every
    /// tween update.
    /// </summary>
    public void OccupyGrid()
    {
        if (!TileMap.Initialized)
        {
            return;
        }

        RaycastHit[] hits = UnityEngine.Physics.RaycastAll(MyTransform.position, tk2dCamera.Instance.transform.forward);
        foreach (RaycastHit h in hits)
        {
            if (h.collider == TileMap.Instance.GetComponent<Collider>())
            {
                int gridX = GridX;
                int gridY = GridY;
                if (TileMap.Instance.MapComponent.GetTileAtPosition(h.point, out gridX, out gridY))
                {
                    OccupyGrid(gridX, gridY);
                }
                else
                {
                    // Off the map: the footprint is released and the grid set to -1, so later
                    // occupancy checks skip it.
                    UnoccupyGrid();
                    GridX = GridY = -1;
                }
                // Only the first hit on the tile map counts.
                break;
            }
        }
    }

    public void OccupyGrid(int gridX, int gridY, bool force = false)
    {
        if (!TileMap.Initialized)
        {
            return;
        }

        // Unchanged cells skip the work, so per-frame calls from MoveUpdate re-link the graph only
        // when a cell boundary is crossed.
        if (force || gridX != GridX || gridY != GridY)
        {
            // Must run before GridX/GridY change, because Unoccupy clears cells starting from the
            // stored position.
            UnoccupyGrid();

            GridX = gridX;
            GridY = gridY;

            TileMap.Instance.Occupy(this, GridX, GridY);

            TileMap.Instance.SortDirty = true;
        }
    }

    public void UnoccupyGrid()
    {
        if (!TileMap.Initialized)
        {
            return;
        }

        TileMap.Instance.Unoccupy(this, GridX, GridY);
    }

    public void SetToGridPosition(int gridX, int gridY, bool force = false)
    {
        if (!TileMap.Initialized)
        {
            return;
        }

        Vector3 pos = TileMap.Instance.MapComponent.GetTilePosition(gridX, gridY);
        OccupyGrid(gridX, gridY, force);

        // y is offset by one unit and z is kept, because z carries the sort depth.
        MyTransform.position = new Vector3(pos.x, pos.y + 1, MyTransform.position.z);
    }

    #endregion

    #region Sorting

    public Vector2 GetSortPositionFront()
    {
        return new Vector2(GridX, GridY);
    }

    /// <summary>
    /// Far corner of the footprint; e.g. Width 2, Height 3 at (4,5) gives back (5,7), left (4,7)
    /// and right (5,5).
    /// </summary>
    public Vector2 GetSortPositionBack()
    {
        return new Vector2(GridX + Width - 1, GridY + Height - 1);
    }

    public Vector2 GetSortPositionLeft()
    {
        return new Vector2(GridX, GridY + Height - 1);
    }

    public Vector2 GetSortPositionRight()
    {
        return new Vector2(GridX + Width - 1, GridY);
    }

    #endregion

    #region Actor Occupation

    public bool HasOverlap()
    {
        return !TileMap.Instance.CanObjectOccupy(this, GridX, GridY, ObjectType);
    }

    public bool CanOccupy(TileMap.Direction direction)
    {
        return TileMap.Instance.CanObjectOccupy(this, direction, ObjectType);
    }
    #endregion

    #region Interface Implementations

    /// <summary>
    /// Orders by footprint: if this front corner is at or below the other's back corner on both
    /// axes this comes first, the mirrored test puts it after, otherwise the smaller x+y wins, then
    /// the smaller x. E.g. 1x1 objects at (0,0) and (2,1): (0,0) ≤ (2,1) gives -1. The argument is
    /// read as a MapObject.
    /// </summary>
    public int CompareTo(object other)
    {
        MapObject o = other as MapObject;

        Vector2 myFront = GetSortPositionFront();
        Vector2 myBack = GetSortPositionBack();
        Vector2 oFront = o.GetSortPositionFront();
        Vector2 oBack = o.GetSortPositionBack();

        if (myFront.x == oFront.x && myFront.y == oFront.y)
        {
            return Priority.CompareTo(o.Priority);
        }
        if (myFront.x <= oBack.x && myFront.y <= oBack.y)
        {
            return -1;
        }
        else if (oFront.x <= myBack.x && oFront.y <= myBack.y)
        {
            return 1;
        }

        float left = myFront.x + myFront.y;
        float right = oFront.x + oFront.y;
        if (left == right)
        {
            return myFront.x.CompareTo(oFront.x);
        }

        return left.CompareTo(right);
    }

    /// <summary>
    /// TileMap builds its depth graph from this; 0 means no edge between the two objects.
    /// </summary>
    public int Compare(MapObject other)
    {
        Vector2 myFront = GetSortPositionFront();
        Vector2 otherFront = other.GetSortPositionFront();

        if (myFront.x == otherFront.x && myFront.y == otherFront.y)
        {
            return Priority.CompareTo(other.Priority);
        }

        Vector2 myLeft = GetSortPositionLeft();
        Vector2 myRight = GetSortPositionRight();
        Vector2 otherLeft = other.GetSortPositionLeft();
        Vector2 otherRight = other.GetSortPositionRight();

        // These set each footprint's diagonal y−x range against the other's, widened by one cell,
        // and hold the other's x+y at its left and right corners.
        float otherRightLine = otherLeft.y + 1 - otherLeft.x;
        float otherLeftLine = otherLeft.x + otherLeft.y;
        float myRightLine = otherRight.y - 1 - otherRight.x;
        float myLeftLine = otherRight.x + otherRight.y;

        // Both are true when the y−x bands overlap, meaning one object can be in front of the
        // other.
        bool intersectsLeft = myRight.y <= myRight.x + otherRightLine;
        bool intersectsRight = myLeft.y >= myLeft.x + myRightLine;

        if (intersectsLeft && intersectsRight)
        {
            // Returns 1 when this object lies further along x+y at either corner. E.g. 1x1 at
            // (3,3) against (2,2): 3 > -3 + 4, so the result is 1, and TileMap makes the (3,3)
            // object the child with the larger z.
            if (myLeft.y > -myLeft.x + otherLeftLine || myRight.y > -myRight.x + myLeftLine)
            {
                return 1;
            }
            return -1;
        }
        return 0;
    }
    #endregion

    #region Sorting
    /// <summary>
    /// Marks this object and everything below it in the graph, since the children's z depends on
    /// it.
    /// </summary>
    public void SetSortDirty(bool dirty)
    {
        SortDirty = dirty;
        for (int i = 0; i < ChildObjects.Count; ++i)
        {
            ChildObjects[i].SetSortDirty(dirty);
        }
    }

    /// <summary>
    /// TileMap calls this after the parents are resolved; clearing the flag stops the object from
    /// being recomputed again.
    /// </summary>
    public void UpdateSort(float z)
    {
        MyTransform.SetLocalZ(z);
        SortDirty = false;
    }

    #endregion

    #region Movement
    /// <summary>
    /// The target uses the same +1 y offset as SetToGridPosition, and z stays so sorting is
    /// unaffected.
    /// </summary>
    public void MoveTo(int gridX, int gridY, float speedModifier)
    {
        Vector3 pos = TileMap.Instance.MapComponent.GetTilePosition(gridX, gridY);
        pos = new Vector3(pos.x, pos.y + 1, MyTransform.position.z);

        MoveTo(pos, speedModifier);
    }

    private void MoveTo(Vector3 position, float speedModifier)
    {
        // A new move replaces any running one instead of queueing behind it.
        if (currentMoveTween != null)
            currentMoveTween.Kill();

        // The tween starts from the current position.
        MovingPosition = MyTransform.position;
        currentMoveTween = HOTween.To(this, MapObject.BaseMoveSpeed * speedModifier,
                                      new TweenParms().AutoKill(true).SpeedBased()
                                                      .Prop("MovingPosition", position)
                                                      .OnUpdate(MoveUpdate)
                                                      .OnComplete(MoveComplete));
    }

    private void MoveUpdate()
    {
        MyTransform.position = new Vector3(MovingPosition.x, MovingPosition.y, MyTransform.position.z);
        // The grid cells follow the object while it travels, so it is re-linked in the depth graph
        // each time it crosses into a new cell.
        OccupyGrid();
    }

    private void MoveComplete()
    {
        // Cleared so the next MoveTo does not kill a finished tween.
        currentMoveTween = null;
        if (OnMoveComplete != null)
            OnMoveComplete.Invoke();
    }

    #endregion
}
