/*
 * Rebuilds the sibling WoodPopup in the editor on Start, then on every Update and every GUI event
 * while Edit is ticked.
 */
using UnityEngine;

[RequireComponent(typeof(WoodPopup))]
public class WoodPopupEdit : BaseEdit
{
    public bool Edit;

    private WoodPopup woodPopup;

    protected override void Start() {
        base.Start();
        woodPopup = base.GetComponent<WoodPopup>();
        woodPopup.BuildPopup();
    }

    private void Update() {
        if (Edit) {
            this.woodPopup.BuildPopup();
        }
    }
    
    private void OnGUI() {
        if (Edit) {
            this.woodPopup.BuildPopup();
        }
    }
}
