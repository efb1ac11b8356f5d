using UnityEngine;

[RequireComponent(typeof(InfoPopup))]
public abstract class InfoPopupSingleton<T> : BanditsSceneSingleton<T> where T : InfoPopupSingleton<T>
{
    // Internal properties and variables.
    protected InfoPopup infoPopup;

    // Singleton implementation.
    protected override void Init()
    {
        base.Init();

        infoPopup = GetComponent<InfoPopup>();
    }

    // Public methods.
    public virtual void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        infoPopup.SetData(upgradeData);
    }

    public void OpenInfoPopup()
    {
        infoPopup.OpenPopup();
    }

    public void CloseInfoPopup()
    {
        infoPopup.ClosePopup();
    }
}
