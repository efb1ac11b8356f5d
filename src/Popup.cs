/*
 * A sliced-box popup whose open and close calls keep a backdrop stack, a back-button callback and
 * the camera-drag input counter in step. OpenPopup pushes one backdrop state, registers a
 * back-button callback and increments CameraDrag.EnableInput, then raises OnPopupOpen; ClosePopup
 * pops, unregisters, decrements and raises OnPopupClose. Opened guards both, so each push is
 * matched by exactly one pop. Awake builds the box and header, and Start opens or closes it
 * according to openOnStartup.
 */
using UnityEngine;

public class Popup : SlicedBox {

    //~ Constants -------------------------------------------------------------
    private const int HeaderBuffer = 36;


    //~ Public Events ---------------------------------------------------------
    public delegate void PopupDelegate();
    public event PopupDelegate OnPopupOpen;
    public event PopupDelegate OnPopupClose;


    //~ Properties ------------------------------------------------------------
    public bool Opened { get; private set; }

    [SerializeField]
    private bool showHeader;
    [SerializeField]
    private bool showBackdrop;

    [SerializeField]
    private bool closeOnBackdropClick;
    [SerializeField]
    private bool openOnStartup;
    
    [SerializeField]
    private bool toggleCameraDrag = true;

    //~ Private ---------------------------------------------------------------
    private tk2dSlicedSprite header;

    //~ MonoBehaviour ---------------------------------------------------------
    void Awake() {
        Build();
    }

    void Start() {
        if (openOnStartup) {
            OpenPopup();
        } else {
            ClosePopup();
        }
    }

    void OnDestroy() {
        // If the popup is destroyed while open, this unwinds the backdrop push and drag counter
        // that ClosePopup would have undone, but only while those singletons are still
        // initialized.
        if (Opened && Backdrop.Initialized) {
            Backdrop.Instance.PopState();
        }
        if (Opened && toggleCameraDrag && BanditsSingleton<CameraDrag>.Initialized) {
            CameraDrag.Instance.EnableInput--;
        }
        if (GameManager.Initialized) {
            GameManager.Instance.RemoveBackButtonCallback(this);
        }
    }

    //~ Interface -------------------------------------------------------------
    public void OpenPopup() {
        gameObject.SetActive(true);
        // A second OpenPopup call only reactivates the object, so the backdrop and counter are
        // pushed once per open.
        if (!Opened) {
            if (showBackdrop) {
                if (closeOnBackdropClick) {
                    Backdrop.Instance.PushState(Backdrop.StateType.Show, transform.position.z + 1, gameObject.layer, delegate () { this.ClosePopup(); });
                } else {
                    Backdrop.Instance.PushState(Backdrop.StateType.Show, transform.position.z + 1, gameObject.layer);
                }
            } else {
                // A hidden backdrop state is still pushed so that the PopState in ClosePopup
                // always has a matching entry.
                Backdrop.Instance.PushState(Backdrop.StateType.Hide, transform.position.z + 1, gameObject.layer);
            }

            // The back button closes the popup only when closeOnBackdropClick is set; otherwise
            // the callback is registered but does nothing.
            GameManager.Instance.AddBackButtonCallback(this, delegate () {
                if (closeOnBackdropClick) {
                    this.ClosePopup();
                }
            });

            if (BanditsSingleton<CameraDrag>.Initialized && toggleCameraDrag) {
                CameraDrag.Instance.EnableInput++;
            }
            if (OnPopupOpen != null) OnPopupOpen();
            Opened = true;
        }

        
    }

    public void ClosePopup() {
        // Deactivation runs even when the popup is not opened, which is how Start hides a popup
        // that does not open on startup.
        gameObject.SetActive(false);
        if (Opened) {
            Backdrop.Instance.PopState();
            GameManager.Instance.RemoveBackButtonCallback(this);
            if (BanditsSingleton<CameraDrag>.Initialized && toggleCameraDrag) {
                CameraDrag.Instance.EnableInput--;
            }
            if (OnPopupClose != null) OnPopupClose();
            Opened = false;
        }
    }

    public override void Build() {
        base.Build();

        if (showHeader) {
            if (header == null) {
                header = GeneralUtils.FindComponentInChild<tk2dSlicedSprite>(gameObject, "Header");
                // If there is no "Header" child, the header step is skipped silently.
                if (header == null) return;
            }
            header.gameObject.SetActive(true);
            // For example, a box width of 200 gives a header 236 wide, placed at y = height * 0.5,
            // the top edge.
            header.dimensions = new Vector2(this.width + Popup.HeaderBuffer, header.dimensions.y);
            header.transform.localPosition = new Vector3(header.transform.localPosition.x, this.height * 0.5f, header.transform.localPosition.z);
        } else {
            if (header == null) return;
            header.gameObject.SetActive(false);
        }
    }


}
