using UnityEngine;

/// <summary>
/// Base of the game's buttons: a tk2d UI item that scales down while pressed and greys out when disabled.
/// </summary>
[RequireComponent(typeof(tk2dUIItem))]
public class BaseButton : BanditsBehaviour
{
    #region Public Members
    public float DownScale = 0.9f;
    public bool AdjustScale = true;
    public bool AdjustValue = true;
    #endregion

    #region Protected Members
    protected tk2dUIItem uiItem;
    protected Vector3 normalScale = Vector3.one;
    protected bool isEnabled = true;
    #endregion

    #region Public Properties
    public bool Enabled
    {
        get { return isEnabled; }
        set
        {
            isEnabled = value;

            if (uiItem == null)
            {
                uiItem = GetComponent<tk2dUIItem>();
            }
            if (uiItem != null)
            {
                uiItem.enabled = value;
            }

            GeneralUtils.ToggleCollider(gameObject, value);
            if (AdjustValue)
            {
                GeneralUtils.SetMaterialFloat(gameObject, "_Sat", value ? 1f : 0.1f, true);
            }
        }
    }
    #endregion

    #region Lifecycle
    protected virtual void Awake()
    {
        uiItem = GetComponent<tk2dUIItem>();
        RefreshScale();
    }

    protected virtual void Start()
    {
        if (uiItem == null)
        {
            uiItem = GetComponent<tk2dUIItem>();
        }

        uiItem.OnDown += OnDown;
        uiItem.OnRelease += OnRelease;
        uiItem.OnHoverOver += OnHoverOver;
        uiItem.OnHoverOut += OnHoverOut;
    }

    protected virtual void OnDestroy()
    {
        if (uiItem != null)
        {
            uiItem.OnDown -= OnDown;
            uiItem.OnRelease -= OnRelease;
            uiItem.OnHoverOver -= OnHoverOver;
            uiItem.OnHoverOut -= OnHoverOut;
        }
    }
    #endregion

    #region Public Methods
    public virtual void RefreshScale()
    {
        normalScale = transform.localScale;
    }
    #endregion

    #region Protected Methods
    protected virtual void OnDown()
    {
        if (isEnabled && AdjustScale)
        {
            transform.localScale = new Vector3(normalScale.x * DownScale, normalScale.y * DownScale, normalScale.z);
        }
    }

    protected virtual void OnRelease()
    {
        if (AdjustScale)
        {
            transform.localScale = normalScale;
        }
    }

    protected virtual void OnHoverOver()
    {
    }

    protected virtual void OnHoverOut()
    {
        OnRelease();
    }
    #endregion
}
