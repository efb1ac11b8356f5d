/*
 * Fits the splash sprite to the screen width and shows an empty loading bar. The first time any
 * LoadingScreen starts, it also begins loading BootScene additively.
 */
using UnityEngine;

public class LoadingScreen : BanditsSceneSingleton<LoadingScreen> {

    [SerializeField]
    private Camera loadingCamera;
    [SerializeField]
    private tk2dSprite splashSprite;

    //~ MonoBehaviour ---------------------------------------------------------
    void Start() {
        Bounds bounds;
        Vector3 convertedLeft;
        Vector3 convertedRight;
        float newScale;

        bounds = splashSprite.GetBounds();
        convertedLeft = tk2dCamera.Instance.GetComponent<Camera>().WorldToScreenPoint(new Vector3(bounds.center.x - bounds.size.x / 2.0f, 0, 0));
        convertedRight = tk2dCamera.Instance.GetComponent<Camera>().WorldToScreenPoint(new Vector3(bounds.center.x + bounds.size.x / 2.0f, 0, 0));
        // The scale is the target width divided by the sprite's current on-screen width. A
        // 512-pixel span with a 1024 target gives 2, applied to both x and y.
        newScale = tk2dCamera.Instance.TargetResolution.x / (convertedRight.x - convertedLeft.x);
        this.splashSprite.transform.localScale = new Vector3(newScale, newScale, 1);

        SceneManager.Instance.SetLoadingProgress(0.0f);
        SceneManager.Instance.ShowLoadingBar(true);

        if (!LoadingScreenHack) {
            LoadingScreenHack = true;
            Application.LoadLevelAdditiveAsync("BootScene");
        }
    }

    /// <summary>
    /// Static, so it stays set across later scene loads in the same run and BootScene isn't
    /// requested again.
    /// </summary>
    private static bool LoadingScreenHack = false;


}
