/*
 * A generic scene singleton that finds the UpgradePopup on the same object in Init and forwards
 * SetData, open and close to it. Subclasses override SetData, call base first, then add display
 * for their own rank.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

[RequireComponent(typeof(UpgradePopup))]
public abstract class UpgradePopupSingleton<T> : BanditsSceneSingleton<T> where T : UpgradePopupSingleton<T>
{
    // Internal properties and variables.
    protected UpgradePopup upgradePopup;

    // Singleton implementation.
    protected override void Init()
    {
        base.Init();

        upgradePopup = GetComponent<UpgradePopup>();
    }

    // Public methods.
    public virtual void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        upgradePopup.SetData(upgradeData);
    }

    public void OpenUpgradePopup()
    {
        upgradePopup.OpenPopup();
    }

    public void CloseUpgradePopup()
    {
        upgradePopup.ClosePopup();
    }
}
