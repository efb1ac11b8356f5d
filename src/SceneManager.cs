/*
 * Drives scene changes behind a black camera fade with a loading bar and tumbleweed overlay, and
 * handles logout by routing back through the splash scene. TransitionToScene and ShowSplashScene
 * set CurrentMode and nextScene and fade to black. After that fade, they either load the splash
 * scene directly or run LoadLevel, which downloads and preloads asset bundles and then loads
 * nextScene asynchronously with activation held back. Once loading reaches 0.9 and minWaitTime has
 * passed, a second fade to black lets the scene activate. OnLevelWasLoaded then hides the overlay
 * and fades in, and HandleEnterFadeInComplete decides by CurrentMode whether LoadComplete runs.
 * The fadeOutRequest and fadeInRequest flags keep each fade handler subscribed at most once, and
 * each request cancels the opposite one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using NORBERIO;
using NORBERIO.Network;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using S13Audio;

public class SceneManager : BanditsSingleton<SceneManager> {
	public delegate void SceneManagerDelegate();
	/// <summary>
	/// Splash waits on the splash scene for FinishSplashScreen; SplashFinish lets the splash hand
	/// over to nextScene; Transition is a direct scene change; None is idle and is set again by
	/// LoadComplete.
	/// </summary>
	public enum Mode {
		None,
		Splash,
		SplashFinish,
		Transition,
	}

	private const string SplashScene = "SplashScene";
	private const string TownScene = "TownScene";
	/// <summary>
	/// Minimum time, in milliseconds, that LoadLevelAsync keeps the loading screen up, measured
	/// from the start of asset download.
	/// </summary>
	private const long minWaitTime = 2000;

	public GameObject TopCenterRoot;
	public GameObject LowerRightRoot;
	public GameObject LowerCenterRoot;
	public tk2dClippedSprite DownloadBar;
	public TextMeshPro DownloadBarText;
	public tk2dClippedSprite LoadingBar;
	public TextMeshPro LoadingBarText;
	private string nextScene;
	/// <summary>
	/// Set from the start of the async scene load until HandleExitFadeOutComplete allows
	/// activation; InitiateLoad ignores new requests while it is set.
	/// </summary>
	private AsyncOperation async;

	public event SceneManagerDelegate OnSceneLoaded;

	public float SceneFadeTime = 0.5f;
	private bool fadeOutRequest;
	private bool fadeInRequest;
	private int loadStartTime;
	/// <summary>
	/// Offset added to every SetLoadingProgress value so a pre-loading phase can fill part of the
	/// bar first; reset to 0 when the loading bar is hidden.
	/// </summary>
	private float preloading = 0;
	
	/// <summary>
	/// When TransitionToScene sets this, the load waits for a forced heartbeat response after the
	/// fade-out.
	/// </summary>
	private bool requireHeartbeat = false;
	private List<string> downloadAssets;
	private List<string> preloadAssets;
	public string PreloadCampaign;
	
	private Mode CurrentMode = Mode.None;

	public void ShowSplashScene(string sceneName) {
		CurrentMode = Mode.Splash;
		nextScene = sceneName;
		loadStartTime = BanditsUtils.SystemTime;
		SetLoadingProgress(0);
		ShowLoadingBar(true);
		ShowTumbleweed(true);

		// Already on the splash scene, so no fade or reload happens: the call only clears any
		// fade-in request, and in Splash mode the scene then waits for FinishSplashScreen.
		if (Application.loadedLevelName.Equals(SplashScene)) {
			HandleEnterFadeInComplete();
		} else {
			RequestEnterFadeOut();
		}
		BanditsSingleton<DialogueBox>.Instance.CloseDialogue();
	}

	/// <summary>
	/// Only acts in Splash mode. If the splash scene is still loading, the mode change alone makes
	/// OnLevelWasLoaded and HandleEnterFadeInComplete start LoadLevel once it arrives.
	/// </summary>
	public void FinishSplashScreen() {
		if (CurrentMode == Mode.Splash) {
			CurrentMode = Mode.SplashFinish;
			if (Application.loadedLevelName.Equals(SplashScene)) {
				LoadLevel();
			}
		}
	}

	public void TransitionToScene(string sceneName, bool requireHeartbeat = false) {
		this.requireHeartbeat = requireHeartbeat;
		// Input stays disabled until LoadComplete turns it back on.
		tk2dUIManager.Instance.InputEnabled = false;
		loadStartTime = BanditsUtils.SystemTime;
		CurrentMode = Mode.Transition;
		nextScene = sceneName;
		RequestEnterFadeOut();
		BanditsSingleton<DialogueBox>.Instance.CloseDialogue();
	}

	/// <summary>
	/// Cancels a pending fade-in first so its completion handler cannot fire mid-transition.
	/// Without a CameraFade instance the completion handler runs synchronously, so loading can
	/// start before this method returns.
	/// </summary>
	private void RequestEnterFadeOut() {
		ClearEnterFadeInRequest();

		if (!fadeOutRequest) {
			fadeOutRequest = true;

			if (BanditsSingleton<CameraFade>.Initialized) {
				BanditsSingleton<CameraFade>.Instance.OnFadeComplete += HandleEnterFadeOutComplete;
				BanditsSingleton<CameraFade>.Instance.StartFade(new Color(0, 0, 0, 1), SceneFadeTime, false);
			} else {
				HandleEnterFadeOutComplete();
			}
		
			S13Audio.AudioManager.Instance.InvokeEvent ("evt_fade_to_black");
		}
	}

	private void ClearEnterFadeOutRequest() {
		if (fadeOutRequest) {
			fadeOutRequest = false;

			if (BanditsSingleton<CameraFade>.Initialized) {
				BanditsSingleton<CameraFade>.Instance.OnFadeComplete -= HandleEnterFadeOutComplete;
				BanditsSingleton<CameraFade>.Instance.StopFade();
			}
		}
	}

	/// <summary>
	/// Unsubscribes itself so the handler runs once per fade.
	/// </summary>
	private void HandleEnterFadeOutComplete() {
		if (BanditsSingleton<CameraFade>.Initialized) {
			BanditsSingleton<CameraFade>.Instance.OnFadeComplete -= HandleEnterFadeOutComplete;
		}

		if (requireHeartbeat) {
			// InitiateLoad is deferred to the heartbeat callback; the response value is not read.
			BanditsSingleton<GameManager>.Instance.ForceHeartbeat(false, resp => {
					InitiateLoad();
				});
		} else {
			InitiateLoad();
		}
	}

	/// <summary>
	/// Splash mode reloads the splash scene synchronously and waits there; Transition mode goes
	/// straight to LoadLevel. Other modes, or a load already in flight (async set), do nothing.
	/// </summary>
	private void InitiateLoad() {
		fadeOutRequest = false;

		if (async == null) {
			if (CurrentMode == Mode.Splash) {
				Application.LoadLevel(SplashScene);
			} else if (CurrentMode == Mode.Transition) {
				LoadLevel();
			}
		} else {
			// already loading
		}
	}

	/// <summary>
	/// Unity message raised after each scene load. In a splash mode on the splash scene it waits
	/// 0.1 s, sets the fade fully clear without animating, and finishes at once; every other
	/// arrival hides the overlay and fades in from black.
	/// </summary>
	IEnumerator OnLevelWasLoaded(int level) {
		if (CurrentMode == Mode.Splash || CurrentMode == Mode.SplashFinish) {
			if (Application.loadedLevelName.Equals(SplashScene)) {
				yield return new WaitForSeconds(0.1f);

				if (BanditsSingleton<CameraFade>.Initialized) {
					BanditsSingleton<CameraFade>.Instance.SetFade(new Color(0, 0, 0, 0));
				}
				HandleEnterFadeInComplete();

				yield break;
			}
		}

		ShowLoadingBar(false);
		ShowTumbleweed(false);
		RequestEnterFadeIn();
	}

	private void RequestEnterFadeIn() {
		ClearEnterFadeOutRequest();

		if (!fadeInRequest) {
			fadeInRequest = true;

			if (BanditsSingleton<CameraFade>.Initialized) {
				BanditsSingleton<CameraFade>.Instance.OnFadeComplete += HandleEnterFadeInComplete;
				
				S13Audio.AudioManager.Instance.InvokeEvent ("evt_fade_from_black");
				BanditsSingleton<CameraFade>.Instance.StartFade(new Color(0, 0, 0, 0), SceneFadeTime, false);
			} else {
				HandleEnterFadeInComplete();
			}
		}
	}

	private void ClearEnterFadeInRequest() {
		if (fadeInRequest) {
			fadeInRequest = false;

			if (BanditsSingleton<CameraFade>.Initialized) {
				BanditsSingleton<CameraFade>.Instance.OnFadeComplete -= HandleEnterFadeInComplete;
				BanditsSingleton<CameraFade>.Instance.StopFade();
			}
		}
	}

	/// <summary>
	/// Final step of every fade-in. Splash mode landing on a non-splash scene completes;
	/// SplashFinish on the splash scene starts LoadLevel for nextScene; Transition completes only
	/// when the loaded scene matches nextScene.
	/// </summary>
	private void HandleEnterFadeInComplete() {
		if (BanditsSingleton<CameraFade>.Initialized) {
			BanditsSingleton<CameraFade>.Instance.OnFadeComplete -= HandleEnterFadeInComplete;
		}

		fadeInRequest = false;

		switch (CurrentMode) {
		case Mode.Splash:
			if (!Application.loadedLevelName.Equals(SplashScene)) {
				LoadComplete();
			}
			break;
		case Mode.SplashFinish:
			if (!Application.loadedLevelName.Equals(SplashScene)) {
				LoadComplete();
			} else {
				LoadLevel();
			}
			break;
		case Mode.Transition:
			if (Application.loadedLevelName.Equals(nextScene)) {
				LoadComplete();
			}
			break;
		}
	}

	private void LoadComplete() {
		tk2dUIManager.Instance.InputEnabled = true;
		
		// Reports elapsed time since loadStartTime and the target scene name, so it must run
		// before nextScene is cleared below.
		BanditsSingleton<KongregateManager>.Instance.SendEvent("loading_ends", new Dictionary<string, object>() {
			{"load_time_ms", (BanditsUtils.SystemTime - loadStartTime)*1000},
			{"loading_type", nextScene}
		});
		
		nextScene = null;
		CurrentMode = Mode.None;

		// Subscribers are notified only after mode and nextScene are reset, so they can start
		// another transition.
		if (OnSceneLoaded != null) {
			OnSceneLoaded();
		}
	}

	/// <summary>
	/// Both fade flags are dropped so no stale fade handler fires during the load. Splash modes
	/// skip re-showing the overlay because ShowSplashScene already showed it.
	/// </summary>
	private void LoadLevel() {
		ClearEnterFadeInRequest();
		ClearEnterFadeOutRequest();

		if (CurrentMode == Mode.Transition) {
			SetLoadingProgress(0);
			ShowLoadingBar(true);
			ShowTumbleweed(true);
		}
		
		// Fills both asset lists for nextScene; LoadLevelAsync consumes and clears them.
		BanditsSingleton<AssetDataManager>.Instance.CompilePreloadAssets(PreloadCampaign, nextScene, out this.preloadAssets, out this.downloadAssets);

		if (BanditsSingleton<DebugProfile>.Instance.UseServer) {
			if (!string.IsNullOrEmpty(nextScene)) {
				StartCoroutine(LoadLevelAsync());
			}
		} else {
			if (!string.IsNullOrEmpty(nextScene)) {
				StartCoroutine(LoadLevelAsync());
			}
		}
	}

	private IEnumerator LoadLevelAsync() {
		if (!string.IsNullOrEmpty(nextScene)) {
			System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
			stopwatch.Start();

			// download
			if (downloadAssets != null && downloadAssets.Count > 0) {
				yield return StartCoroutine(BanditsSingleton<AssetBundleManager>.Instance.LoadBundlesRoutine(downloadAssets, null, null, false, true, true));
				downloadAssets.Clear();
			}

			// preload
			if (preloadAssets != null && preloadAssets.Count > 0) {
				// Each preloaded bundle is handed by name and data to the master sound bank.
				yield return StartCoroutine(BanditsSingleton<AssetBundleManager>.Instance.LoadBundlesRoutine(preloadAssets, (name, data) => S13Audio.AudioManager.Instance.masterSoundBank.OnAudioLoad(name, data), null, true, true, true));
				preloadAssets.Clear();
			}

			// preload level before allowing scene activation
			async = Application.LoadLevelAsync(nextScene);
			// With activation held, Unity stops reporting progress at 0.9, which is why the loop
			// exits there rather than at 1.
			async.allowSceneActivation = false;

			while (async.progress < 0.9f) {
				SetLoadingProgress(async.progress);
				yield return null;
			}

			SetLoadingProgress(async.progress);

			// make sure show load screen with set amount of time
			stopwatch.Stop();
			// Example: bundles and scene ready after 1500 ms gives remain 500 and a 0.5 s wait;
			// after 2500 ms remain is negative and there is no wait.
			long remain = minWaitTime - stopwatch.ElapsedMilliseconds;
			if (remain > 0) {
				yield return new WaitForSeconds(remain / 1000.0f);
			}

			// fade out
			BanditsSingleton<CameraFade>.Instance.OnFadeComplete += HandleExitFadeOutComplete;
			BanditsSingleton<CameraFade>.Instance.StartFade(new Color(0, 0, 0, 1), SceneFadeTime, false);
		}
	}

	private void HandleExitFadeOutComplete() {
		if (BanditsSingleton<CameraFade>.Initialized) {
			BanditsSingleton<CameraFade>.Instance.OnFadeComplete -= HandleExitFadeOutComplete;
		}

		// Clearing async lets InitiateLoad start the next load.
		if (async != null) {
			async.allowSceneActivation = true;
			async = null;
		}
	}
	
	/// <summary>
	/// Shared start of both logout paths: marks the profile unloaded, closes open UI, logs out of
	/// the server and heads back through the splash scene toward the town scene.
	/// </summary>
	private void PreLogout() {
		BanditsSingleton<PlayerManager>.Instance.ProfileLoaded = false;

		BanditsSingleton<OptionsPopup>.Instance.ClosePopup();
		BanditsSingleton<DialogueBox>.Instance.CloseDialogue();

		// don't call UI in log out function
		LGServerCommunication.Instance.Logout();
		ShowSplashScene(TownScene);

		tk2dUIManager.Instance.InputEnabled = true;
	}
	
	public void LogoutWithoutError() {
		PreLogout();
		
		PostLogout();
	}
	
	public void LogoutWithError(string errorMessage, bool buttonEnabled=true) {
		PreLogout();
		
		// Removing before adding keeps the handler registered once even if several errors trigger
		// logout.
		BanditsSingleton<ErrorPopup>.Instance.OnPopupClose -= HandleErrorPopupClose;
		BanditsSingleton<ErrorPopup>.Instance.OnPopupClose += HandleErrorPopupClose;
		BanditsSingleton<ErrorPopup>.Instance.ShowError(errorMessage, buttonEnabled);
	}
	
	private void HandleErrorPopupClose() {
		BanditsSingleton<ErrorPopup>.Instance.OnPopupClose -= HandleErrorPopupClose;
		
		PostLogout();
	}
	
	/// <summary>
	/// Runs after the error popup closes, or at once in LogoutWithoutError; input is switched off
	/// before initialization begins.
	/// </summary>
	private void PostLogout() {
		tk2dUIManager.Instance.InputEnabled = false;
		BanditsSingleton<GameInitialization>.Instance.BeginInitialization();
	}

	/// <summary>
	/// Killing tweens first stops an earlier show or hide from finishing over this one. Showing
	/// slides TopCenterRoot to local y -12 and hiding slides it to 28; the completion callback
	/// deactivates it only when hiding.
	/// </summary>
	public void ShowDownloadBar(bool show) {
		HOTween.Kill(TopCenterRoot.transform);
		
		if (show) {
			TopCenterRoot.SetActive(true);
			HOTween.To(TopCenterRoot.transform,
			           SceneFadeTime,
			           new TweenParms().Prop("localPosition", new Vector3(TopCenterRoot.transform.localPosition.x, -12.0f, TopCenterRoot.transform.localPosition.z)).OnComplete(ShowDownloadBarComplete, show));
		} else {
			HOTween.To(TopCenterRoot.transform,
			           SceneFadeTime,
			           new TweenParms().Prop("localPosition", new Vector3(TopCenterRoot.transform.localPosition.x, 28.0f, TopCenterRoot.transform.localPosition.z)).OnComplete(ShowDownloadBarComplete, show));
		}
	}

	private void ShowDownloadBarComplete(TweenEvent callbackData) {
		// OnComplete packs its extra argument into an object array, so the show flag is element 0.
		bool show = (bool)((object[])callbackData.parms)[0];
		if (!show) {
			TopCenterRoot.SetActive(false);
		}
	}

	/// <summary>
	/// percent is a 0–1 fraction. It sets the visible width of the clipped bar and prints as a
	/// whole percentage; for example, 0.456 shows 46%.
	/// </summary>
	public void SetDownloadProgress(float percent) {
		DownloadBar.clipTopRight = new Vector2(percent, 1);
		DownloadBarText.text = String.Format("{0:0%}", percent);
	}

	public void ShowLoadingBar(bool show) {
		HOTween.Kill(LowerCenterRoot.transform);

		// Showing slides the bar up to local y 0. Hiding skips the tween, snaps to y -50,
		// deactivates at once and resets the pre-loading offset.
		if (show) {
			LowerCenterRoot.SetActive(true);
			HOTween.To(LowerCenterRoot.transform,
			           SceneFadeTime,
			           new TweenParms().Prop("localPosition", new Vector3(LowerCenterRoot.transform.localPosition.x, 0, LowerCenterRoot.transform.localPosition.z)).OnComplete(ShowLoadingBarComplete, show));
		} else {
			preloading = 0;
			LowerCenterRoot.transform.SetLocalY(-50f);
			LowerCenterRoot.SetActive(false);
		}
	}

	private void ShowLoadingBarComplete(TweenEvent callbackData) {
		bool show = (bool)((object[])callbackData.parms)[0];
		if (!show) {
			LowerCenterRoot.SetActive(false);
		}
	}

	public void SetLoadingProgress(float percent) {
		// Example: preloading 0.3 plus async progress 0.9 gives 1.2, which is clamped to 1 and
		// shown as 100%.
		percent = Mathf.Clamp(percent + preloading, 0, 1);
		LoadingBar.clipTopRight = new Vector2(percent, 1);
		LoadingBarText.text = String.Format("{0:0%}", percent);
	}

	public void SetPreLoadingProgress(float percent) {
		// Stores the offset that later SetLoadingProgress calls add, and displays it directly.
		preloading = Mathf.Clamp(percent, 0, 1);
		LoadingBar.clipTopRight = new Vector2(preloading, 1);
		LoadingBarText.text = String.Format("{0:0%}", preloading);
	}

	/// <summary>
	/// Same pattern as the loading bar: slides to local y 60 when shown, and snaps to -80 and
	/// deactivates when hidden.
	/// </summary>
	public void ShowTumbleweed(bool show) {
		HOTween.Kill(LowerRightRoot.transform);
		
		if (show) {
			LowerRightRoot.SetActive(true);
			HOTween.To(LowerRightRoot.transform,
			           SceneFadeTime,
			           new TweenParms().Prop("localPosition", new Vector3(LowerRightRoot.transform.localPosition.x, 60, LowerRightRoot.transform.localPosition.z)).OnComplete(ShowTumbleweedComplete, show));
		} else {
			LowerRightRoot.transform.SetLocalY(-80);
			LowerRightRoot.SetActive(false);
		}
	}

	private void ShowTumbleweedComplete(TweenEvent callbackData) {
		bool show = (bool)((object[])callbackData.parms)[0];
		if (!show) {
			LowerRightRoot.SetActive(false);
		}
	}
}
