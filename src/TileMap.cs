/*
 * Records which MapObjects cover each tile of the tk2dTileMap on this object, decides whether an
 * object may stand on or step into cells, and orders objects by depth. Init sizes the cell grid to
 * match the map. MapObject calls Occupy and Unoccupy as it changes cells. These update the cell
 * lists and, when anything changed, insert the object into or remove it from a parent/child graph;
 * a depth pass over that graph writes each object's local z. Placement tests combine cell contents
 * with marker substrings in the tile strings read from the map's last layer, such as hill, water
 * and direction markers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(tk2dTileMap))]
[ExecuteInEditMode]
public class TileMap : BanditsSceneSingleton<TileMap>
{
    /// <summary>
    /// In grid terms Up is +y and Down is −y, per GetOffset.
    /// </summary>
    public enum Direction
    {
        Left,
        Right,
        Up,
        Down,
        None
    }

    /// <summary>
    /// Cell entry listing every MapObject whose footprint covers the cell; several objects can
    /// share one cell.
    /// </summary>
    [Serializable]
    private class GridNode
    {
        public List<MapObject> Objects;

        public GridNode()
        {
        }
    }

    /// <summary>
    /// Substrings searched for in a tile's string value; one tile can carry several, such as more
    /// than one direction marker.
    /// </summary>
    private const string RIGHT_DIR = "R";
    private const string LEFT_DIR = "L";
    private const string UP_DIR = "U";
    private const string DOWN_DIR = "D";
    private const string ROAD_TILE = "O";
    private const string HILL_TILE = "H";
    private const string WATER_TILE = "W";
    private const string RAIL_TILE = "A";

    [SerializeField]
    private GridNode[,] Nodes;

    /// <summary>
    /// Every object currently in the depth graph; InsertToGraph compares each newcomer against all
    /// of them.
    /// </summary>
    private List<MapObject> ObjectList = new List<MapObject>();

    public tk2dTileMap MapComponent { get; private set; }
    /// <summary>
    /// Set by MapObject whenever an object changes cells.
    /// </summary>
    public bool SortDirty { get; set; }

    #region Init
    protected override void Init()
    {
        base.Init();

        MapComponent = GetComponent<tk2dTileMap>();
        // One node per tile, sized from the map's width and height, so grid coordinates index it
        // directly.
        Nodes = new GridNode[MapComponent.width, MapComponent.height];
        for (int i = 0; i < Nodes.GetLength(0); ++i)
        {
            for (int j = 0; j < Nodes.GetLength(1); ++j)
            {
                Nodes[i, j] = new GridNode();
                // Each node gets its own list, so occupancy checks never meet null.
                Nodes[i, j].Objects = new List<MapObject>();
            }
        }
    }
    #endregion

    #region Occupation Test
    /// <summary>
    /// Removes the object from each cell of its Width×Height footprint starting at (gridX, gridY),
    /// skipping cells outside the map.
    /// </summary>
    public void Unoccupy(MapObject mapObject, int gridX, int gridY)
    {
        if (Nodes == null)
        {
            return;
        }

        bool removed = false;
        if (gridX >= 0 && gridY >= -1)
        {
            for (int i = 0; i < mapObject.Width; ++i)
            {
                for (int j = 0; j < mapObject.Height; ++j)
                {
                    if (gridX + i >= 0 && gridX + i < Nodes.GetLength(0) && gridY + j >= 0 && gridY + j < Nodes.GetLength(1))
                    {
                        if (Nodes[gridX + i, gridY + j].Objects.Remove(mapObject))
                        {
                            removed = true;
                        }
                    }
        		}
            }
        }

        // The graph is only changed if the object was actually registered, so a second call has no
        // further effect.
        if (removed)
        {
            RemoveFromGraph(mapObject);
        }
    }

    /// <summary>
    /// Mirror of Unoccupy; the Contains check keeps an object from being listed twice in one cell.
    /// </summary>
    public void Occupy(MapObject mapObject, int gridX, int gridY)
    {
        if (Nodes == null)
        {
            return;
        }

        bool added = false;
        if (gridX >= 0 && gridY >= -1)
        {
            for (int i = 0; i < mapObject.Width; ++i)
            {
                for (int j = 0; j < mapObject.Height; ++j)
                {
                    if (gridX + i >= 0 && gridX + i < Nodes.GetLength(0) && gridY + j >= 0 && gridY + j < Nodes.GetLength(1))
                    {
                        if (!Nodes[gridX + i, gridY + j].Objects.Contains(mapObject))
                        {
                            Nodes[gridX + i, gridY + j].Objects.Add(mapObject);
                            added = true;
                        }
                    }
                }
            }
        }

        // An object already listed in all its cells is not re-inserted, so repeated Occupy calls
        // add no duplicate graph links.
        if (added)
        {
            InsertToGraph(mapObject); 
        }
    }
    #endregion

    #region Object Occupation
    /// <summary>
    /// Tests the footprint at an explicit cell; with negative coordinates the test passes without
    /// looking at any cell.
    /// </summary>
    public bool CanObjectOccupy(MapObject mapObject, int gridX, int gridY, MapObject.Type type)
    {
        return CanObjectOccupy(mapObject, gridX, gridY, Direction.None, type);
    }

    /// <summary>
    /// With a direction, tests the footprint shifted one cell from the object's current cell; the
    /// -1 coordinates are replaced inside.
    /// </summary>
    public bool CanObjectOccupy(MapObject mapObject, Direction dir, MapObject.Type type)
    {
        if (dir == Direction.None)
        {
            return CanObjectOccupy(mapObject, mapObject.GridX, mapObject.GridY, Direction.None, type);
        }

        return CanObjectOccupy(mapObject, -1, -1, dir, type);
    }

    private bool CanObjectOccupy(MapObject mapObject, int gridX, int gridY, Direction dir, MapObject.Type type)
    {
        if (Nodes == null)
        {
            return true;
        }

        // The target becomes the neighbouring cell; e.g. Right from (3,4) tests (4,4).
        if (dir != Direction.None)
        {
            int offsetX = 0;
            int offsetY = 0;
            GetOffset(dir, ref offsetX, ref offsetY);

            gridX = mapObject.GridX + offsetX;
            gridY = mapObject.GridY + offsetY;
        }

        // A stepped-to target is checked even when it is negative, so stepping off the map's low
        // edge fails through the bounds branch.
        if ((gridX >= 0 && gridY >= 0) || dir != Direction.None)
        {
            for (int i = 0; i < mapObject.Width; ++i)
            {
                for (int j = 0; j < mapObject.Height; ++j)
                {
                    // Any footprint cell outside the map fails the whole test.
                    if (gridX + i >= 0 && gridX + i < Nodes.GetLength(0) && gridY + j >= 0 && gridY + j < Nodes.GetLength(1))
                    {
                        // Buildings are blocked by any other non-actor in the cell and by hill or
                        // water tiles; actors do not block them.
                        if (type == MapObject.Type.Building)
                        {
                            if (Nodes[gridX + i, gridY + j].Objects.Exists((MapObject x) => { return x.ObjectType != MapObject.Type.Actor && x != mapObject; }))
                            {
                                return false;
                            }

                            List<tk2dRuntime.TileMap.TileInfo> tileInfo = GetTileInfo(gridX + i, gridY + j);
                            if (IsTileOfType(tileInfo, HILL_TILE) || IsTileOfType(tileInfo, WATER_TILE))
                            {
                                return false;
                            }
                        }
                        else if (type == MapObject.Type.Actor)
                        {
                            // Actors need the cell to be empty or to hold only themselves.
                            int actorOccupants = Nodes[gridX + i, gridY + j].Objects.Count;
                            if (actorOccupants == 1 && Nodes[gridX + i, gridY + j].Objects[0] != mapObject)
                            {
                                return false;
                            }
                            else if (actorOccupants > 1)
                            {
                                return false;
                            }

                            List<tk2dRuntime.TileMap.TileInfo> tileInfo = GetTileInfo(gridX + i, gridY + j);
                            // A cell with no tile info on the last layer is also off-limits to
                            // actors.
                            if (tileInfo.Count == 0 || IsTileOfType(tileInfo, HILL_TILE) || IsTileOfType(tileInfo, WATER_TILE))
                            {
                                return false;
                            }

                            // Moving In
                            if (dir != Direction.None)
                            {
                                // Entering needs the target tile to carry the marker for the side
                                // being entered from: moving Right needs L. E.g. moving Right onto
                                // a tile whose string holds only R fails.
                                if (dir == Direction.Right && !IsTileOfType(tileInfo, LEFT_DIR))
                                { 
                                    return false;
                                }
                                else if (dir == Direction.Left && !IsTileOfType(tileInfo, RIGHT_DIR))
                                {
                                    return false;
                                }
                                else if (dir == Direction.Up && !IsTileOfType(tileInfo, DOWN_DIR))
                                {
                                    return false;
                                }
                                else if (dir == Direction.Down && !IsTileOfType(tileInfo, UP_DIR))
                                {
                                    return false;
                                }
                            }

                            // Moving Away
                            if (dir != Direction.None)
                            {
                                // Leaving needs the current tile to carry the marker for the
                                // direction of travel, so moving Right needs R on the origin; both
                                // checks must pass.
                                List<tk2dRuntime.TileMap.TileInfo> originInfo = GetTileInfo(mapObject.GridX + i, mapObject.GridY + j);
                                if (dir == Direction.Right && !IsTileOfType(originInfo, RIGHT_DIR))
                                {
                                    return false;
                                }
                                else if (dir == Direction.Left && !IsTileOfType(originInfo, LEFT_DIR))
                                {
                                    return false;
                                }
                                else if (dir == Direction.Up && !IsTileOfType(originInfo, UP_DIR))
                                {
                                    return false;
                                }
                                else if (dir == Direction.Down && !IsTileOfType(originInfo, DOWN_DIR))
                                {
                                    return false;
                                }
                            }
                        }
                        else if (type == MapObject.Type.None)
                        {
                            // Untyped objects need every cell to be free of other objects.
                            if (Nodes[gridX + i, gridY + j].Objects.Exists((MapObject x) => { return x != mapObject; }))
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Outside Bounds
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Sets the one-cell step for dir and returns the opposite direction; None leaves both offsets
    /// at 0 and returns None. CanObjectOccupy ignores the returned value.
    /// </summary>
    public static Direction GetOffset(Direction dir, ref int offsetX, ref int offsetY)
    {
        offsetX = 0;
        offsetY = 0;

        Direction reverseDir = Direction.None;
        switch (dir)
        {
            case Direction.Left:
                offsetX = -1;
                reverseDir = Direction.Right;
                break;
            case Direction.Right:
                offsetX = 1;
                reverseDir = Direction.Left;
                break;
            case Direction.Down:
                offsetY = -1;
                reverseDir = Direction.Up;
                break;
            case Direction.Up:
                offsetY = 1;
                reverseDir = Direction.Down;
                break;
        }

        return reverseDir;
    }

    #endregion

    #region Tile Checks
    /// <summary>
    /// Substring match over all entries; an empty list never matches any type.
    /// </summary>
    private bool IsTileOfType(List<tk2dRuntime.TileMap.TileInfo> infos, string type)
    {
        for (int i = 0; i < infos.Count; ++i)
        {
            if (infos[i].stringVal.Contains(type))
            {
                return true;
            }
        }
        return false;
    }

    private List<tk2dRuntime.TileMap.TileInfo> GetTileInfo(int gridX, int gridY)
    {
        List<tk2dRuntime.TileMap.TileInfo> infoList = new List<tk2dRuntime.TileMap.TileInfo>();

        // Only the last layer is read, so markers on lower layers have no effect.
        int tileId = MapComponent.GetTile(gridX, gridY, MapComponent.Layers.Length - 1);
        tk2dRuntime.TileMap.TileInfo info = MapComponent.GetTileInfoForTileId(tileId);
        // A tile id with no info gives an empty list, which actors treat as blocked.
        if (info != null)
        {
            infoList.Add(info);
        }

        return infoList;
    }

    public bool IsRoadTile(int gridX, int gridY)
    {
        List<tk2dRuntime.TileMap.TileInfo> info = GetTileInfo(gridX, gridY);
        return IsTileOfType(info, ROAD_TILE);
    }
    #endregion

    #region DAG
    /// <summary>
    /// Links the new object to every existing object that Compare relates it to: when the existing
    /// object returns below zero it becomes a parent of the newcomer, above zero it becomes a
    /// child, and at zero no link is made.
    /// </summary>
    private void InsertToGraph(MapObject newObj)
    {
        for (int i = 0; i < ObjectList.Count; ++i)
        {
            MapObject obj = ObjectList[i];
            int compareResult = obj.Compare(newObj);
            if (compareResult < 0)
            {
                // Child
                obj.ChildObjects.Add(newObj);
                newObj.ParentObjects.Add(obj);
            }
            else if (compareResult > 0)
            {
                // Parent
                newObj.ChildObjects.Add(obj);
                obj.ParentObjects.Add(newObj);
            }
            else if (compareResult == 0)
            {
                // Do Nothing
            }
        }

        // Marks the newcomer and its children dirty, then computes its z from its parents and
        // pushes the change down through its children.
        newObj.SetSortDirty(true);
        UpdateMapObjectZ(newObj);

        // Added after the loop, so it is never compared with itself.
        ObjectList.Add(newObj);
    }

    /// <summary>
    /// Detaches the object on both sides, so no other object keeps a reference to it.
    /// </summary>
    private void RemoveFromGraph(MapObject mapObject)
    {
        for (int i = 0; i < mapObject.ParentObjects.Count; ++i)
        {
            mapObject.ParentObjects[i].ChildObjects.Remove(mapObject);
            // Each neighbour and its descendants are marked dirty because their part of the graph
            // changed.
            mapObject.ParentObjects[i].SetSortDirty(true);
        }

        for (int i = 0; i < mapObject.ChildObjects.Count; ++i)
        {
            mapObject.ChildObjects[i].ParentObjects.Remove(mapObject);
            mapObject.ChildObjects[i].SetSortDirty(true);
        }

        // The children have lost a parent, so their z is recomputed from the parents that remain;
        // e.g. a child whose only parent this was drops back to 10.
        for (int i = 0; i < mapObject.ChildObjects.Count; ++i)
        {
            UpdateMapObjectZ(mapObject.ChildObjects[i], true);
        }

        // Cleanup
        mapObject.ParentObjects.Clear();
        // Emptied last because the loops above walk these lists.
        mapObject.ChildObjects.Clear();
        ObjectList.Remove(mapObject);
    }

    /// <summary>
    /// z is one step of 10 beyond the deepest parent, with 0 as the floor: parents at 10 and 30
    /// give 40, and no parents gives 10. Dirty parents are resolved first, so parent links must not
    /// form a cycle.
    /// </summary>
    private void UpdateMapObjectZ(MapObject mapObject, bool recursive = true)
    {
        if (mapObject.SortDirty)
        {
            float depth = 0;
            for (int i = 0; i < mapObject.ParentObjects.Count; ++i)
            {
                MapObject parent = mapObject.ParentObjects[i];
                if (parent.SortDirty)
                {
                    UpdateMapObjectZ(parent, true);
                }

                if (parent.MyTransform.localPosition.z > depth)
                {
                    depth = parent.MyTransform.localPosition.z;
                }
            }

            mapObject.UpdateSort(depth + 10);

            // The children read this object's new z, so they follow; a child that is already clean
            // is skipped by its own SortDirty check.
            if (recursive)
            {
                for (int i = 0; i < mapObject.ChildObjects.Count; ++i)
                {
                    UpdateMapObjectZ(mapObject.ChildObjects[i], true);
                }
            }
        }
    }

    #endregion
}
