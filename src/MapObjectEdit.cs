/*
 * Edit-mode companion that holds the sibling MapObject outside play mode and frees its grid cells
 * when destroyed; in play mode the reference stays null.
 */
using UnityEngine;

public class MapObjectEdit : BaseEdit
{
    private MapObject mapObject;

    private void OnDestroy() {
        if (this.mapObject != null) {
            this.mapObject.UnoccupyGrid();
        }
    }

    protected override void Start() {
        base.Start();
        if (!Application.isPlaying) {
            this.mapObject = base.GetComponent<MapObject>();
        }
        else {
            this.mapObject = null;
        }
    }
}
