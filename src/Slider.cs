/*
 * Slides a panel between a closed and an open local position with an eased tween, flipping an
 * arrow sprite each time. It also shows an alert while the inbox has new items and the panel is
 * closed. FrontCollider is turned on while a slide runs and off when it ends. After the HUD bars
 * finish toggling, RefreshCollider turns it on only when the panel is closed.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

using UnityEngine;

public class Slider : BanditsBehaviour
{
   public float SlideDuration = 0.5f;
   public Vector3 OpenPosition;
   public Vector3 OpenPositionMobile;

   private Vector3 InternalOpenPos;
   public Vector3 ClosePosition;

   public tk2dSprite Arrow;

   public bool OpenOnAwake;

   private bool IsOpen;

   public GameObject Alert;

   public BoxCollider FrontCollider;

   private void Awake()
   {
      // The open target comes from OpenPositionMobile.
      this.InternalOpenPos = this.OpenPositionMobile;

      this.transform.localPosition = this.OpenOnAwake ? this.InternalOpenPos : this.ClosePosition;
      this.IsOpen = this.OpenOnAwake;

      this.FrontCollider.enabled = false;
   }

   private void Start()
   {
      BanditsSingleton<TownUIManager>.Instance.OnToggleBarsHUDComplete += this.RefreshCollider;

      BanditsSingleton<PlayerManager>.Instance.OnInboxUpdate += this.HandleInboxAlert;
      this.HandleInboxAlert();
   }

   private void OnDestroy()
   {
      if(BanditsSingleton<PlayerManager>.Initialized)
      {
         BanditsSingleton<PlayerManager>.Instance.OnInboxUpdate -= this.HandleInboxAlert;
      }
   }

   private void Toggle()
   {
      this.IsOpen = !this.IsOpen;

      if(this.IsOpen)
      {
         // The front collider stays on for the whole slide in either direction and is switched off
         // by the completion callbacks.
         this.FrontCollider.enabled = true;

         HOTween.To(this.transform, this.SlideDuration, new TweenParms().AutoKill(true).Prop("localPosition", this.InternalOpenPos).OnComplete(this.OnOpenComplete).Ease(EaseType.EaseOutQuint));
      }
      else
      {
         this.FrontCollider.enabled = true;

         HOTween.To(this.transform, this.SlideDuration, new TweenParms().AutoKill(true).Prop("localPosition", this.ClosePosition).OnComplete(this.OnCloseComplete).Ease(EaseType.EaseOutQuint));
      }

      // Negating the x scale mirrors the arrow so it points the other way after each toggle.
      this.Arrow.scale = new Vector3(-this.Arrow.scale.x, this.Arrow.scale.y, this.Arrow.scale.z);
   }

   private void OnOpenComplete()
   {
      this.FrontCollider.enabled = false;
   }

   private void OnCloseComplete()
   {
      this.FrontCollider.enabled = false;
   }

   private void HandleInboxAlert()
   {
      // This is evaluated only at Start and when the inbox changes, so it does not react to a
      // toggle by itself.
      this.Alert.gameObject.SetActive(BanditsSingleton<PlayerManager>.Instance.HasNewItemInbox() && !this.IsOpen);
   }

   private void RefreshCollider()
   {
      this.gameObject.ToggleCollider(true);

      this.FrontCollider.enabled = !this.IsOpen;
   }
}
