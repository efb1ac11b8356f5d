/*
 * A scene singleton that finds the WoodPopup on the same object in Init, moves it to its parent's
 * origin while keeping its z depth, and forwards open and close calls to it. Init must run before
 * those calls.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

[RequireComponent(typeof(WoodPopup))]
public abstract class WoodPopupSingleton<T> : BanditsSceneSingleton<T> where T : WoodPopupSingleton<T>
{
    // Internal properties and variables.
    protected WoodPopup woodPopup;

    public WoodPopup WoodPopup
    {
        get
        {
            return woodPopup;
        }
    }

    // Singleton implementation.
    protected override void Init()
    {
        base.Init();

        woodPopup = GetComponent<WoodPopup>();
        woodPopup.transform.localPosition = new Vector3(0.0f, 0.0f, woodPopup.transform.localPosition.z);
    }

    // Public methods.
    public void OpenWoodPopup()
    {
        woodPopup.OpenPopup();
    }

    public void CloseWoodPopup()
    {
        woodPopup.ClosePopup();
    }
}
