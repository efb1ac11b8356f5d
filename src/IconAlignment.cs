/*
 * Lays out an icon sprite and a text label side by side, centered as a pair on the parent's origin
 * with a gap set by Buffer. The SetData overloads fill the icon from resource data, item data or a
 * sprite name and set the label text, then call Refresh by default. Refresh measures both widths
 * and moves the two transforms along x. Because of ExecuteInEditMode it also runs in the editor,
 * so the layout shows without playing.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class IconAlignment : BanditsBehaviour {

    //~ Enum ------------------------------------------------------------------
    public enum Alignment {
        Center
    }

    public enum Side {
        Left,
        Right
    }

    //~ Public ----------------------------------------------------------------
    public IconAlignment.Alignment AlignmentStyle;
    public IconAlignment.Side SideStyle;
    public float Buffer;

    public tk2dSprite Icon;
    public TMPro.TextMeshPro Label;


    //~ MonoBehaviour ---------------------------------------------------------
    void Start() {
        // Lays out whatever the serialized icon and label hold as soon as the component starts.
        Refresh();
    }


    //~ Public ----------------------------------------------------------------
    public void SetData(ResourceDataManager.ResourceData resourceData, int priceValue, BanditsUtils.IconType iconType = BanditsUtils.IconType.Small, bool refreshAlignment = true) {
        resourceData.SetIcon(Icon, iconType);
        Label.text = priceValue.ToString();
        if (refreshAlignment) Refresh();
    }
    public void SetData(ResourceDataManager.ResourceData resourceData, string labelText, BanditsUtils.IconType iconType = BanditsUtils.IconType.Small, bool refreshAlignment = true) {
        resourceData.SetIcon(Icon, iconType);
        Label.text = labelText;
        if (refreshAlignment) Refresh();
    }
    public void SetData(ItemDataManager.ItemData itemData, int priceValue, BanditsUtils.IconType iconType = BanditsUtils.IconType.Small, bool refreshAlignment = true) {
        this.SetData(itemData, priceValue.ToString(), iconType, true);
        if (refreshAlignment) Refresh();
    }
    public void SetData(ItemDataManager.ItemData itemData, string labelText, BanditsUtils.IconType iconType = BanditsUtils.IconType.Small, bool refreshAlignment = true) {
        itemData.SetIcon(Icon, iconType);
        Label.text = labelText;
        if (refreshAlignment) Refresh();
    }
    public void SetData(string iconName, string labelText, bool refreshAlignment = true) {
        Icon.SetSprite(iconName);
        Label.text = labelText;
        if (refreshAlignment) Refresh();
    }
    public void Refresh() {
        if (Icon == null) return;
        if (Label == null) return;
        // Rebuilds the text mesh now so Label.bounds reflects text set just before, not the
        // previous string.
        Label.ForceMeshUpdate();

        float iconWidth;
        float labelWidth;
        float totalWidth;

        // Each object's bounds are multiplied by its localScale.x to get a width in the parent's
        // space, the same space that SetLocalX positions use.
        iconWidth = Icon.GetBounds().size.x * Icon.transform.localScale.x;
        labelWidth = Label.bounds.size.x * Label.transform.localScale.x;

        totalWidth = iconWidth + labelWidth;

        switch (AlignmentStyle) {
            case Alignment.Center: {
                // With Left, the icon sits at the left end and the label, anchored at its left
                // edge, follows it. With iconWidth 2, labelWidth 6 and Buffer 1, the total is 8.
                // The icon goes to x = -4 + 1 = -3 and the label to -3 + 1 + 0.5 = -1.5. The icon
                // then moves to -3.5 and the label to -1.0.
                if (SideStyle == Side.Left) {
                    Label.textContainer.anchorPosition = TMPro.TextContainerAnchors.Left;
                    Icon.transform.SetLocalX(-totalWidth * 0.5f + iconWidth * 0.5f);
                    Label.transform.SetLocalX(Icon.transform.localPosition.x + iconWidth * 0.5f + Buffer * 0.5f);
                    // These last two steps push the pair apart by half the Buffer each, the icon
                    // to the left and the label to the right.
                    Icon.transform.SetLocalX(Icon.transform.localPosition.x - Buffer * 0.5f);
                    Label.transform.SetLocalX(Label.transform.localPosition.x + Buffer * 0.5f);
                } else if (SideStyle == Side.Right) {
                    // Right mirrors Left with the signs reversed: the label is anchored at its
                    // right edge and placed to the icon's left.
                    Label.textContainer.anchorPosition = TMPro.TextContainerAnchors.Right;
                    Icon.transform.SetLocalX(totalWidth * 0.5f - iconWidth * 0.5f);
                    Label.transform.SetLocalX(Icon.transform.localPosition.x - iconWidth * 0.5f - Buffer * 0.5f);
                    Icon.transform.SetLocalX(Icon.transform.localPosition.x + Buffer * 0.5f);
                    Label.transform.SetLocalX(Label.transform.localPosition.x - Buffer * 0.5f);
                }
            } break;
        }
    }
}
