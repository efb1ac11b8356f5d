/*
 * Shows a screen highlight of a drag from the item returned by TownStoryManager's GetPromoterItem
 * to the DragItem on PromoteItem. If ListenForDrag is false the action finishes right away.
 * Otherwise it retags both items and any siblings with "PlayMakerDragHighlight" and waits for a
 * drag transfer from the start item to the target. When that happens it restores the saved tags,
 * unsubscribes, removes the highlight and finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: General")]
	public class CreatePromoterToPromoteHighlight : FsmStateAction
	{
		[Tooltip("The recipe slot.")]
		public FsmGameObject PromoteItem;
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

		private DragItem StartItem;
		private DragItem TargetItem;
		/// <summary>
		/// Original tags are saved here in OnEnter so HandleDragTransfer can put them back.
		/// </summary>
		private string StartTag;
		private string StartSibilingTag;
		private string TargetTag;
		private string TargetSibilingTag;

		public override void Reset()
		{
			// Defaults: input is blocked, the drag takes one second, and all offsets and sizes are
			// zero.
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

		public override void OnEnter()
		{
			StartItem = BanditsSingleton<TownStoryManager>.Instance.GetPromoterItem();
			TargetItem = PromoteItem.Value.GetComponent<DragItem>();
			BanditsSingleton<ScreenHighlight>.Instance.DragHighlight(StartItem.gameObject, TargetItem.gameObject, BlockInput.Value, DragTime.Value, FingerOffsetStart.Value, FingerOffsetTarget.Value, SpotlightOffset.Value, SpotlightSize.Value, TargetSize.Value, MatchLayer.Value);

			// When not listening, the highlight stays on screen and no tags are changed or saved.
			if (!ListenForDrag.Value)
			{
				Finish();
				return;
			}
			
			StartTag = StartItem.gameObject.tag;
			// The old tag is read before overwriting so the restore puts back the original value.
			StartItem.gameObject.tag = "PlayMakerDragHighlight";
			if (StartItem.Sibling != null)
			{
				StartSibilingTag = StartItem.Sibling.gameObject.tag;
				StartItem.Sibling.gameObject.tag = "PlayMakerDragHighlight";
			}

			TargetTag = TargetItem.gameObject.tag;
			TargetItem.gameObject.tag = "PlayMakerDragHighlight";
			if (TargetItem.Sibling != null)
			{
				TargetSibilingTag = TargetItem.Sibling.gameObject.tag;
				TargetItem.Sibling.gameObject.tag = "PlayMakerDragHighlight";
			}
			
			// With listening on, this handler is the only path to Finish.
			StartItem.OnDragTransfer += HandleDragTransfer;
		}

		private void HandleDragTransfer(DragItem dragFrom, DragItem dragTo)
		{
			// Transfers between any other pair are ignored, so the state keeps running with the
			// highlight shown.
			if (dragFrom == StartItem && dragTo == TargetItem)
			{
				StartItem.gameObject.tag = StartTag;
				if (StartItem.Sibling != null)
				{
					StartItem.Sibling.gameObject.tag = StartSibilingTag;
				}

				TargetItem.gameObject.tag = TargetTag;
				if (TargetItem.Sibling != null)
				{
					TargetItem.Sibling.gameObject.tag = TargetSibilingTag;
				}
				
				// Unsubscribing stops a later transfer from restoring tags or finishing a second
				// time.
				StartItem.OnDragTransfer -= HandleDragTransfer;
				BanditsSingleton<ScreenHighlight>.Instance.RemoveHighlight();
				base.Finish();
			}
		}
	}
}
