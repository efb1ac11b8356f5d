/*
 * A drag region that sets its material's "_Val" to 2 while overlapped and to 1 otherwise, and
 * switches its collider on and off along with its enabled state.
 */
using UnityEngine;

public class DragBase : DragRegion
{
    public override void ToggleOverlap(bool toggle)
    {
        base.ToggleOverlap(toggle);

        if (toggle)
        {
            GeneralUtils.SetMaterialFloat(this.gameObject, "_Val", 2f, true);
        }
        else
        {
            GeneralUtils.SetMaterialFloat(this.gameObject, "_Val", 1f, true);
        }
    }

    protected override void ToggleEnabled(bool toggle)
    {
        base.ToggleEnabled(toggle);

        GeneralUtils.ToggleCollider(this.gameObject, toggle);
    }
}
