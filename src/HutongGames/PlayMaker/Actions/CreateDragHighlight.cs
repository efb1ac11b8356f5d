/*
 * A PlayMaker state action that shows a drag hint between two GameObjects, or between two screen
 * positions when both GameObjects are empty. In the position case it draws the hint and finishes
 * at once. In the GameObject case, if both objects have a DragItem and ListenForDrag is set, the
 * objects and their siblings are retagged "PlayMakerDragHighlight" while the action waits.
 * HandleDragTransfer waits for a transfer from the start item to the target item, then restores
 * the saved tags, removes the highlight and finishes. The tag handling matches the
 * booster-to-boost action.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: General")]
    public class CreateDragHighlight : FsmStateAction {
		[Tooltip("The GameObject to highlight.")]
		public FsmGameObject GameObjectStart;
		[Tooltip("The target GameObject.")]
		public FsmGameObject GameObjectTarget;
		[Tooltip("The position to highlight (if no GameObject is given).")]
		public FsmVector2 PositionStart;
		[Tooltip("The target position (if no GameObject is given).")]
		public FsmVector2 PositionTarget;
		[Tooltip("Whether or not to block input.")]
		public FsmBool BlockInput;
		
		[Tooltip("The finger offset start.")]
		public FsmVector2 FingerOffsetStart;
		[Tooltip("The finger offset target.")]
		public FsmVector2 FingerOffsetTarget;
		
		[Tooltip("The spotlight offset.")]
		public FsmVector2 SpotlightOffset;
		
		[Tooltip("The spotlight size (if no size is given and the GameObject passed has a BoxCollider, that size will be used).")]
		public FsmVector2 SpotlightSize;
		
		[Tooltip("The target size (if no size is given and the GameObject passed has a BoxCollider, that size will be used).")]
		public FsmVector2 TargetSize;

        [Tooltip("Time Dragging from Start to Target")]
        public FsmFloat DragTime;

		[Tooltip("Whether or not to match the layer of the screen highlight with the object it is highlighting.")]
		public FsmBool MatchLayer;
		
		[Tooltip("Whether or not to listen for drag if the GameObject passed in has a DragItem.")]
		public FsmBool ListenForDrag;
		
		/// <summary>
		/// These are read from the inspector GameObjects on entry. They are only used when both
		/// GameObjects have a DragItem.
		/// </summary>
		private DragItem StartItem;
		private DragItem TargetItem;
		
		/// <summary>
		/// The original tags are restored on the matching transfer. The sibling entries are filled
		/// only if a sibling existed on entry.
		/// </summary>
		private string StartTag;
		private string StartSibilingTag;
		private string TargetTag;
		private string TargetSibilingTag;
		
		public CreateDragHighlight() {
			
		}
		
		public override void Reset() {
			GameObjectStart = null;
			GameObjectTarget = null;
			PositionStart = Vector2.zero;
			PositionTarget = Vector2.zero;
			BlockInput = true;
			FingerOffsetStart = Vector2.zero;
			FingerOffsetTarget = Vector2.zero;
			SpotlightOffset = Vector2.zero;
			SpotlightSize = Vector2.zero;
			TargetSize = Vector2.zero;
			DragTime = 1.0f;
			MatchLayer = false;
			ListenForDrag = true;
		}

		public override void OnEnter() {
			// The position form is used only when both GameObject fields are empty. That overload
			// takes no MatchLayer, and nothing listens for a drag.
			if (GameObjectStart.Value == null && GameObjectTarget.Value == null) {
				ScreenHighlight.Instance.DragHighlight(PositionStart.Value, PositionTarget.Value, BlockInput.Value, DragTime.Value, FingerOffsetStart.Value, FingerOffsetTarget.Value, SpotlightOffset.Value, SpotlightSize.Value, TargetSize.Value);
				Finish();
			} else {
				// The highlight is drawn before the DragItem checks, so it stays on screen even
				// when the action finishes at once below.
				ScreenHighlight.Instance.DragHighlight(GameObjectStart.Value, GameObjectTarget.Value, BlockInput.Value, DragTime.Value, FingerOffsetStart.Value, FingerOffsetTarget.Value, SpotlightOffset.Value, SpotlightSize.Value, TargetSize.Value, MatchLayer.Value);
				StartItem = GameObjectStart.Value.GetComponent<DragItem>();
				TargetItem = GameObjectTarget.Value.GetComponent<DragItem>();
				// Without a DragItem on both ends there is no transfer event to wait for, so the
				// action finishes and the hint stays up.
				if (StartItem == null || TargetItem == null || !ListenForDrag.Value) {
					Finish();
				} else {
					// Each tag is saved before the temporary one is written, so the handler can
					// put the exact earlier value back.
					StartTag = StartItem.gameObject.tag;
					StartItem.gameObject.tag = "PlayMakerDragHighlight";
					if (StartItem.Sibling != null) {
						StartSibilingTag = StartItem.Sibling.gameObject.tag;
						StartItem.Sibling.gameObject.tag = "PlayMakerDragHighlight";
					}
					TargetTag = TargetItem.gameObject.tag;
					TargetItem.gameObject.tag = "PlayMakerDragHighlight";
					if (TargetItem.Sibling != null) {
						TargetSibilingTag = TargetItem.Sibling.gameObject.tag;
						TargetItem.Sibling.gameObject.tag = "PlayMakerDragHighlight";
					}
					// Only the start item's transfer event is subscribed; the target is checked
					// inside the handler.
					StartItem.OnDragTransfer += HandleDragTransfer;
				}
			}
		}
		
		private void HandleDragTransfer(DragItem dragFrom, DragItem dragTo) {
			// The comparison is by reference against the items found in OnEnter. For example, a
			// drop from StartItem onto some other DragItem does nothing and the action keeps
			// waiting.
			if (dragFrom == StartItem && dragTo == TargetItem) {
				StartItem.gameObject.tag = StartTag;
				if (StartItem.Sibling != null) {
					StartItem.Sibling.gameObject.tag = StartSibilingTag;
				}
				TargetItem.gameObject.tag = TargetTag;
				if (TargetItem.Sibling != null) {
					TargetItem.Sibling.gameObject.tag = TargetSibilingTag;
				}
				StartItem.OnDragTransfer -= HandleDragTransfer;
				ScreenHighlight.Instance.RemoveHighlight();
				Finish();
			}
		}
	}
}
