/*
 * Base for scene singletons that drive a Popup component on the same object and forward open and
 * close calls to it.
 */
using UnityEngine;

[RequireComponent(typeof(Popup))]
public abstract class PopupSingleton<T> : BanditsSceneSingleton<T> where T : PopupSingleton<T>
{
    protected Popup internalPopup;
    public Popup Popup { get { return internalPopup; } }

    protected override void Init()
    {
        base.Init();

        internalPopup = GetComponent<Popup>();
    }

    public virtual void OpenPopup()
    {
        // If the cached component is still empty, it is fetched here so the call still reaches the
        // Popup.
        if (internalPopup == null)
        {
            internalPopup = GetComponent<Popup>();
        }
        internalPopup.OpenPopup();
    }

    public virtual void ClosePopup()
    {
        if (internalPopup == null)
        {
            internalPopup = GetComponent<Popup>();
        }
        internalPopup.ClosePopup();
    }
}
