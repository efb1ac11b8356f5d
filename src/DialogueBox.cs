/*
 * Shows a chain of dialogue lines in one shared box, either as a bottom panel with a character
 * head or as a speech bubble placed over a scene object. OpenDialogue looks up the dialogue data,
 * builds one DialogueObject per line, locks camera drag, hides HUD panels, and then
 * OpenDialogueInternal positions the box and plays its intro animation. Spine Complete callbacks
 * drive the State field: Opening turns into Waiting, OnBoxClick in Waiting advances currentIndex,
 * and each outro either reopens the box for the next line or, past the last line, restores the UI
 * and raises OnDialogComplete. UpdateDialogueData sizes the box to the current line's text.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;

public class DialogueBox : BanditsSingleton<DialogueBox>
{
    /// <summary>
    /// Placement for one line: Index matches a position in the dialogue items, a null GameObject
    /// selects the bottom style, and otherwise the bubble follows that object, shifted by Offset
    /// and laid out by Direction.
    /// </summary>
    public class DialogueObject
    {
        public int Index { get; private set; }
        public GameObject GameObject { get; private set; }
        public Vector3 Offset { get; private set; }
        public Direction Direction { get; private set; }

        /// <summary>
        /// The defaults give a bottom-style entry, which is what OpenDialogue creates for lines the
        /// caller did not define.
        /// </summary>
        public DialogueObject(int index, GameObject gameObject = null, Vector3 offset = default(Vector3), Direction direction = Direction.BottomRight)
        {
            Index = index;
            GameObject = gameObject;
            Offset = offset;
            Direction = direction;
        }
    }

    public delegate void DialogueBoxDelegate();
    /// <summary>
    /// Receives the index of the line just shown; it is raised at the end of every
    /// UpdateDialogueData.
    /// </summary>
    public delegate void DialogueBoxIndexDelegate(int dialogIndex);

    /// <summary>
    /// Top directions put the arrow on the box's lower edge and Bottom directions put it on the
    /// upper edge; Right directions anchor the arrow at the left side and Left directions at the
    /// right side.
    /// </summary>
    public enum Direction
    {
        TopRight,
        TopLeft,
        BottomRight,
        BottomLeft
    }

    /// <summary>
    /// OpenDialogue only starts from None; Opening and Closing last until a Spine Complete
    /// callback; only Waiting accepts clicks and ShowDialogue.
    /// </summary>
    private enum State
    {
        None,
        Opening,
        Waiting,
        Closing
    }

    public enum Style
    {
        Bottom,
        Object
    }

    /// <summary>
    /// Text wrap width starts at ShortLimit and grows by LimitDelta up to MaxLimit while the text
    /// needs more than two lines.
    /// </summary>
    private const float ShortLimit = 150f;
    private const float MaxLimit = 240f;
    private const float LimitDelta = 15f;

    private const float BottomOffset = -150f;

    /// <summary>
    /// Box padding: width is the text width plus HorizontalMargin (plus HeadMargin in bottom
    /// style); height is VerticalMargin plus VerticalMarginPerLine for each line.
    /// </summary>
    private const int HorizontalMargin = 34;
    private const int VerticalMargin = 17;
    private const int VerticalMarginPerLine = 14;
    private const int HeadMargin = 15;

    /// <summary>
    /// Arrow local offsets, also subtracted from the bubble position so the arrow, not the box
    /// origin, sits at the target point.
    /// </summary>
    private const float ArrowYOffsetTop = -2f;
    private const float ArrowYOffsetBottom = 3f;
    private const float ArrowXOffset = 15f;

    public event DialogueBoxDelegate OnDialogComplete;
    public event DialogueBoxIndexDelegate OnDialogEvent;

    private List<DialogueObject> dialogueObjects = new List<DialogueObject>();

    private TMPro.TextMeshPro dialogueName;
    private TMPro.TextMeshPro dialogueText;
    private CharacterAnimation characterHead;
    private SlicedBox dialogueBox;
    private SlicedBoxAnchor dialogueAnchor;
    private SkeletonAnimation dialogueAnimation;
	private BoneFollower dialogueBoneFollower;
	private tk2dCamera dialogueCamera;
    private tk2dSprite dialogueArrow;
    private SlicedBoxAnchor dialogueArrowAnchor;

    /// <summary>
    /// The item count of this data sets how many lines the chain has; it is set to null when the
    /// chain ends.
    /// </summary>
    private DialogueDataManager.DialogueData chainDialogue;
    private State dialogueState;
    private Style dialogueStyle;
    private float arrowStartY;
    /// <summary>
    /// Indexes both chainDialogue.Items and dialogueObjects.
    /// </summary>
    private int currentIndex;
	/// <summary>
	/// Set only when OpenDialogue hid the RecoverPanel, so the panel is shown again at the end only
	/// in that case.
	/// </summary>
	private bool hiddingRecoveryPanel;

    /// <summary>
    /// Finds child components by fixed hierarchy paths and starts hidden; the name, the text and
    /// the head are looked up later, on the first OpenDialogue.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        dialogueAnimation = GeneralUtils.FindComponentInChild<SkeletonAnimation>(gameObject, "Animation");
        dialogueBoneFollower = GeneralUtils.FindComponentInChild<BoneFollower>(gameObject, "Animation/BoneFollower");
        dialogueBox = GeneralUtils.FindComponentInChild<SlicedBox>(gameObject, "Animation/BoneFollower/Box");
        dialogueAnchor = GeneralUtils.FindComponentInChild<SlicedBoxAnchor>(gameObject, "Animation/BoneFollower/Box/Background");
        dialogueCamera = GeneralUtils.FindComponentInChild<tk2dCamera>(gameObject, "Camera");
        dialogueArrow = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Animation/BoneFollower/Box/Background/Content/ArrowAnchor/Arrow");
        dialogueArrowAnchor = GeneralUtils.FindComponentInChild<SlicedBoxAnchor>(gameObject, "Animation/BoneFollower/Box/Background/Content/ArrowAnchor");

		gameObject.SetActive (false);
	}

    public void OpenDialogue(string dialogueDataName, List<DialogueObject> definedObjects)
    {
        // A call while a chain is opening, waiting or closing is ignored, so two chains never
        // interleave.
        if (dialogueState == State.None)
        {
            gameObject.SetActive(true);

            if (dialogueName == null)
                dialogueName = GeneralUtils.FindComponentInChild<TMPro.TextMeshPro>(gameObject, "Animation/BoneFollower/Box/Background/Content/UpperLeft/Container/Name");
            if (dialogueText == null)
                dialogueText = GeneralUtils.FindComponentInChild<TMPro.TextMeshPro>(gameObject, "Animation/BoneFollower/Box/Background/Content/UpperLeft/Container/Text");
            if (characterHead == null)
                characterHead = GeneralUtils.FindComponentInChild<CharacterAnimation>(gameObject, "Animation/BoneFollower/Box/Background/Content/MiddleLeft/Head");

            chainDialogue = BanditsSingleton<DialogueDataManager>.Instance.FindDialogue(dialogueDataName);
            currentIndex = 0;
            
            if(BanditsSingleton<CameraDrag>.Initialized)
            {
                // The matching decrement runs only when the chain ends in
                // HandleCloseInternalComplete, so every open has to reach that end to balance it.
                BanditsSingleton<CameraDrag>.Instance.EnableInput++;
            }

            if(BanditsSingleton<TownUIManager>.Initialized && BanditsSingleton<TownUIManager>.Instance.DialogueTween)
            {
                BanditsSingleton<TownUIManager>.Instance.HideMainHUD(0.5f);
            }

            if(BanditsSingleton<RecoverPanel>.Initialized && BanditsSingleton<RecoverPanel>.Instance.IsShown)
            {
                BanditsSingleton<RecoverPanel>.Instance.ToggleShow(false);
                hiddingRecoveryPanel=true;
			}

            // Builds exactly one entry per item: with 3 items and a defined object for index 1,
            // the list is [default 0, defined 1, default 2]; defined entries with indexes beyond
            // the item count are dropped, and for duplicate indexes Find keeps the first.
            dialogueObjects.Clear();
            for(int i=0; i<chainDialogue.Items.Count; i++)
            {
                DialogueObject definedObject = definedObjects.Find(x => x.Index == i);
                if (definedObject == null)
                    dialogueObjects.Add(new DialogueObject(i));
                else
                    dialogueObjects.Add(definedObject);
            }

            OpenDialogueInternal();
			S13Audio.AudioManager.Instance.PlayAudio ("ui_dialog_box_apppear");
		}
    }

    /// <summary>
    /// Lays out the box for dialogueObjects[currentIndex] and starts its intro; it runs for the
    /// first line and again from HandleCloseInternalComplete for each later line that needs a fresh
    /// open.
    /// </summary>
    private void OpenDialogueInternal()
    {
        dialogueState = State.Opening;

        // Removed again by HandleOpenInternalComplete or by CloseDialogue.
        dialogueAnimation.state.Complete += HandleOpenInternalComplete;

        DialogueObject dialogueObject = dialogueObjects[currentIndex];
        if (dialogueObject.GameObject == null)
        {
            dialogueStyle = Style.Bottom;
            dialogueAnchor.Anchor = GeneralUtils.Anchor.UpperCenter;
            dialogueAnimation.transform.SetLocalX(0);
            dialogueAnimation.transform.SetLocalY(BottomOffset);
            dialogueAnimation.AnimationName = "bottomTextIn";
        }
        else
        {
            dialogueStyle = Style.Object;

            Vector3 characterOffset = Vector3.zero;
            Actor actor = dialogueObject.GameObject.GetComponentInChildren<Actor>();

            // Character adjustment
            if (actor == null)
            {

            }
            else if (actor.ActorType == Actor.Type.Character)
            {
                // For character actors, Top directions raise the bubble by 70 units.
                if (dialogueObject.Direction == Direction.TopRight || dialogueObject.Direction == Direction.TopLeft)
                {
                    characterOffset.y += 70.0f;
                }
            }

            Vector3 arrowOffset = Vector3.zero;
            switch (dialogueObject.Direction)
            {
                case Direction.TopRight:
                    dialogueAnchor.Anchor = GeneralUtils.Anchor.UpperRight;
                    dialogueArrowAnchor.Anchor = GeneralUtils.Anchor.LowerLeft;
                    arrowOffset.x = ArrowXOffset;
                    arrowOffset.y = ArrowYOffsetBottom;
                    dialogueArrow.SetSprite("dialogueArrow");
                    break;
                case Direction.TopLeft:
                    dialogueAnchor.Anchor = GeneralUtils.Anchor.UpperLeft;
                    dialogueArrowAnchor.Anchor = GeneralUtils.Anchor.LowerRight;
                    arrowOffset.x = -ArrowXOffset;
                    arrowOffset.y = ArrowYOffsetBottom;
                    dialogueArrow.SetSprite("dialogueArrow");
                    break;
                case Direction.BottomRight:
                    dialogueAnchor.Anchor = GeneralUtils.Anchor.LowerRight;
                    dialogueArrowAnchor.Anchor = GeneralUtils.Anchor.UpperLeft;
                    arrowOffset.x = ArrowXOffset;
                    arrowOffset.y = ArrowYOffsetTop;
                    dialogueArrow.SetSprite("dialogueArrowTop");
                    break;
                case Direction.BottomLeft:
                    dialogueAnchor.Anchor = GeneralUtils.Anchor.LowerLeft;
                    dialogueArrowAnchor.Anchor = GeneralUtils.Anchor.UpperRight;
                    arrowOffset.x = -ArrowXOffset;
                    arrowOffset.y = ArrowYOffsetTop;
                    dialogueArrow.SetSprite("dialogueArrowTop");
                    break;
            }
            // Moves the arrow anchor to the chosen corner, and the arrow is then nudged inside it
            // by arrowOffset.
            dialogueArrowAnchor.RefreshAnchorPosition();
            dialogueArrow.transform.SetLocalX(arrowOffset.x);
            dialogueArrow.transform.SetLocalY(arrowOffset.y);

            // Goes through viewport coordinates because the target may be drawn by a different
            // camera, picked for its layer, than the dialogue camera.
            tk2dCamera camera = tk2dCamera.CameraForLayer(dialogueObject.GameObject.layer);
            Vector3 viewportPoint = camera.ScreenCamera.WorldToViewportPoint(dialogueObject.GameObject.transform.position);
            Vector3 screenPoint = dialogueCamera.ScreenCamera.ViewportToWorldPoint(viewportPoint);
            // Example: target at (100, 50), Offset zero, TopRight on a character gives x = 100 -
            // 15 = 85 and y = 50 - 3 + 70 = 117.
            dialogueAnimation.transform.SetX(screenPoint.x + dialogueObject.Offset.x - arrowOffset.x + characterOffset.x);
            dialogueAnimation.transform.SetY(screenPoint.y + dialogueObject.Offset.y - arrowOffset.y + characterOffset.y);
            dialogueAnimation.AnimationName = "bubbleTextIn";
        }

        dialogueAnchor.RefreshAnchorPosition();

        // Evaluates the new animation and the bone follower at once, so the box takes its start
        // pose in this frame and not on the next Unity update.
        dialogueAnimation.skeleton.Update(0.0f);
        dialogueAnimation.Update();
        dialogueAnimation.LateUpdate();

        dialogueBoneFollower.DoUpdate();
	
        UpdateDialogueData();
    }

    /// <summary>
    /// One-shot handler: it unsubscribes itself and moves to Waiting, after which clicks are
    /// accepted.
    /// </summary>
    private void HandleOpenInternalComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        dialogueAnimation.state.Complete -= HandleOpenInternalComplete;
        dialogueState = State.Waiting;
    }

    /**
     *   Perform a full dialogue close.
     */
    public void CloseDialogue()
    {
        if (dialogueAnimation.state != null)
        {
            dialogueAnimation.state.Complete -= HandleOpenInternalComplete;
            // With the list emptied, the close callback finds currentIndex not below Count (0) and
            // ends the chain instead of opening another line.
            dialogueObjects.Clear();
            CloseDialogueInternal();
        }
    }

    /// <summary>
    /// Plays the outro that matches the current style and does nothing when idle;
    /// HandleCloseInternalComplete then decides whether to reopen or to finish.
    /// </summary>
    private void CloseDialogueInternal()
    {
        if(dialogueState != State.None)
        {
            dialogueState = State.Closing;
            dialogueAnimation.state.Complete += HandleCloseInternalComplete;

            if (dialogueStyle == Style.Bottom)
            {
                dialogueAnimation.AnimationName = "bottomTextOut";
            }
            else
            {
                dialogueAnimation.AnimationName = "bubbleTextOut";
            }
        }
    }

    private void HandleCloseInternalComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        dialogueAnimation.state.Complete -= HandleCloseInternalComplete;

        if (currentIndex < dialogueObjects.Count)
        {
            OpenDialogueInternal();
        }
        else
        {
            dialogueState = State.None;

            // Undoes each change OpenDialogue made, under the same conditions.
            if(BanditsSingleton<CameraDrag>.Initialized)
            {
                BanditsSingleton<CameraDrag>.Instance.EnableInput--;
            }

            if(BanditsSingleton<TownUIManager>.Initialized && BanditsSingleton<TownUIManager>.Instance.DialogueTween)
            {
                BanditsSingleton<TownUIManager>.Instance.ShowMainHUD(0.5f);
            }

            if(BanditsSingleton<RecoverPanel>.Initialized && hiddingRecoveryPanel)
            {
                BanditsSingleton<RecoverPanel>.Instance.ToggleShow(true);
                hiddingRecoveryPanel = false;
            }

            gameObject.SetActive(false);
            chainDialogue = null;

            // Raised after the state is back to None, so a handler may start a new chain.
            if(OnDialogComplete != null)
            {
                OnDialogComplete();
            }

            S13Audio.AudioManager.Instance.PlayAudio("ui_dialog_box_clicked");
        }
    }

	/// <summary>
	/// Moves to the next line; past the last one it plays the outro, which ends the chain.
	/// </summary>
	private void AdvanceDialogue()
	{
		currentIndex++;

        if (currentIndex >= chainDialogue.Items.Count)
        {
            CloseDialogueInternal();
        }
        else
        {
            if (dialogueStyle == Style.Bottom)
            {
                // Clearing the name first makes the tap animation replay even when it is already
                // the current animation.
                dialogueAnimation.AnimationName = null;
                dialogueAnimation.AnimationName = "bottomTextTap";
            }
            ShowDialogue();
        }
    }

    /// <summary>
    /// In bottom style, consecutive lines without an object only refresh the text in place; a line
    /// that needs a bubble, or any line while in bubble style, goes through a close and reopen so
    /// the box can move and change style.
    /// </summary>
    private void ShowDialogue()
    {
        if(dialogueState == State.Waiting)
        {
            if (dialogueStyle == Style.Bottom)
            {
                DialogueObject dialogueObject = dialogueObjects[currentIndex];
                if (dialogueObject.GameObject == null)
                {
                    UpdateDialogueData();
                }
                else
                {
                    // Skip to next one.
                    CloseDialogueInternal();
                }
            }
            else if (dialogueStyle == Style.Object)
            {
                CloseDialogueInternal();
            }
        }
    }

    /// <summary>
    /// Fills the name and text for currentIndex, widens the wrap width, builds the box to fit, and
    /// then raises OnDialogEvent.
    /// </summary>
    private void UpdateDialogueData()
    {
        dialogueName.text = chainDialogue.Items[currentIndex].LocalizedName;

        dialogueText.textContainer.width = ShortLimit;
        dialogueText.textContainer.height = 0f;
        dialogueText.text = chainDialogue.Items[currentIndex].LocalizedDialogue;
        dialogueText.ForceMeshUpdate();

        // Limit iterations just in case, we don't want to hang the game.
        while (dialogueText.textInfo.lineCount > 2 && dialogueText.textContainer.width < MaxLimit) 
        {
            // Example: text that needs 3 lines at width 150 is tried at 165, 180 and onward up to
            // 240; the loop stops at the first width that gives two lines, or at 240 even if the
            // text is still longer.
            dialogueText.textContainer.width = Mathf.Clamp(dialogueText.textContainer.width + LimitDelta, 0f, MaxLimit);
            dialogueText.ForceMeshUpdate();
        }

        // Example: text 120 wide on 2 lines gives width 154 (169 with the head margin) and height
        // 17 + 28 = 45.
        int width = (int)dialogueText.bounds.size.x + HorizontalMargin;
        int height = VerticalMargin + VerticalMarginPerLine * dialogueText.textInfo.lineCount;

        if (dialogueStyle == Style.Bottom)
        {
            width = width + HeadMargin;

            // In bottom style the name and text shift right by LimitDelta (15); bubble style puts
            // them back at 0.
            dialogueName.transform.SetLocalX(LimitDelta);
            dialogueText.transform.SetLocalX(LimitDelta);

            characterHead.gameObject.SetActive(true);
            dialogueArrow.gameObject.SetActive(false);

            string characterName = chainDialogue.Items[currentIndex].Character;
            // Without a portrait, the animation name is the character name with its first letter
            // lowercased plus "1", so "Guard" becomes "guard1"; this path needs a non-empty
            // Character.
            if (string.IsNullOrEmpty(chainDialogue.Items[currentIndex].Portrait))
                characterHead.SpawnCharacterAnimation(characterName, char.ToLower(characterName[0]) + characterName.Substring(1) + "1", "head");
            else
                characterHead.SpawnCharacterAnimation(characterName, chainDialogue.Items[currentIndex].Portrait, "head");
        }
        else
        {
            dialogueName.transform.SetLocalX(0f);
            dialogueText.transform.SetLocalX(0f);

            characterHead.gameObject.SetActive(false);
            dialogueArrow.gameObject.SetActive(true);
        }

        dialogueBox.Build(width, height);

        if(OnDialogEvent != null)
        {
            OnDialogEvent(currentIndex);
        }
    }

    /// <summary>
    /// Clicks count only while Waiting, so taps during the opening or closing animation are
    /// ignored.
    /// </summary>
    private void OnBoxClick()
    {
        if(dialogueState == State.Waiting)
        {
            AdvanceDialogue();
        }
    }

    [System.Obsolete]
    public void ToggleBackdrop(bool toggle)
    {
    }
}
