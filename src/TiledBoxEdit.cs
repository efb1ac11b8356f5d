/*
 * Rebuilds the sibling TiledBox in the editor, once on Start and again on each GUI event while
 * Edit is ticked.
 */
using UnityEngine;

[RequireComponent(typeof(TiledBox))]
public class TiledBoxEdit : BaseEdit
{
    public bool Edit;

    private TiledBox tiledBox;

    protected override void Start() {
        base.Start();
        this.tiledBox = base.GetComponent<TiledBox>();
        this.tiledBox.BuildPopup();
    }

    private void OnGUI() {
        if (Edit) {
            this.tiledBox.BuildPopup();
        }
    }
}
