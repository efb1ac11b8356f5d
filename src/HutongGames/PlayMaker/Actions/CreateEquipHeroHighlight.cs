/*
 * Points the player at the equip-hero drag item. On entry it fetches that item, turns off dragging
 * in the hero selection panel and team page, and spotlights the item with the configured arrow and
 * spotlight settings. If the item has no tk2dUIItem or ListenForClick is false, the action
 * finishes at once and dragging stays off. Otherwise it waits for a click on the item, which
 * clears the highlight, turns dragging back on and finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: General")]
    public class CreateEquipHeroHighlight : FsmStateAction {
		[Tooltip("Whether or not to block input.")]
		public FsmBool BlockInput;
		
		[Tooltip("The arrow offset.")]
		public FsmVector2 ArrowOffset;
		
		[Tooltip("Whether or not to flip the arrow on the X axis.")]
		public FsmBool ArrowFlipX;
		
		[Tooltip("Whether or not to flip the arrow on the Y axis.")]
		public FsmBool ArrowFlipY;
		
		[Tooltip("The spotlight offset.")]
		public FsmVector2 SpotlightOffset;
		
		[Tooltip("The spotlight size (if no size is given and the GameObject passed has a BoxCollider, that size will be used).")]
		public FsmVector2 SpotlightSize;
		
		[Tooltip("Whether or not to match the layer of the screen highlight with the object it is highlighting.")]
		public FsmBool MatchLayer;
		
		[Tooltip("Whether or not to listen for a click if the GameObject passed in has a UIItem.")]
		public FsmBool ListenForClick;
		
		/// <summary>
		/// Holds the item whose OnClick this action subscribed to, so the handler can unsubscribe
		/// from the same instance.
		/// </summary>
		private tk2dUIItem internalItem;
		
		public CreateEquipHeroHighlight() {
			
		}
		
		public override void Reset() {
			BlockInput = true;
			ArrowOffset = Vector2.zero;
			ArrowFlipX = false;
			ArrowFlipY = false;
			SpotlightOffset = Vector2.zero;
			SpotlightSize = Vector2.zero;
			MatchLayer = false;
			ListenForClick = true;
		}

		public override void OnEnter() {
			DragItem dragItem = TownStoryManager.Instance.GetEquipHeroItem();
			Heroes.Instance.SelectionPanel.EnableDrag(false);
			Heroes.Instance.TeamPage.EnableDrag(null, false, false);
			// The arrow scale is fixed at Vector2.one here; only its offset and flips are
			// configurable.
			ScreenHighlight.Instance.Highlight(dragItem.gameObject, BlockInput.Value, ArrowOffset.Value, ArrowFlipX.Value, ArrowFlipY.Value, Vector2.one, SpotlightOffset.Value, SpotlightSize.Value, MatchLayer.Value);
			internalItem = dragItem.GetComponent<tk2dUIItem>();
			if (internalItem == null || !ListenForClick.Value) {
				Finish();
			} else {
				internalItem.OnClick += HandleOnClick;
			}
		}
		
		private void HandleOnClick() {
			// Unsubscribing first stops a later click from running this handler again after the
			// action has finished.
			internalItem.OnClick -= HandleOnClick;
			ScreenHighlight.Instance.RemoveHighlight();
			Heroes.Instance.SelectionPanel.EnableDrag(true);
			Heroes.Instance.TeamPage.EnableDrag(null, true, true);
			Finish();
		}
	}
}
