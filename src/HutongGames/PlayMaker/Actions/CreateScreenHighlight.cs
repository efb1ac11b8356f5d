using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    #region Action Classes
    
    #region CreateScreenHighlight
    
    [ActionCategory("Little Bandits: General")]
    public class CreateScreenHighlight : FsmStateAction
    {
        /// <summary>
        /// The GameObject to highlight.
        /// </summary>
        [Tooltip("The GameObject to highlight.")]
        public FsmGameObject GameObject;
        
        /// <summary>
        /// The position to highlight (if no GameObject is given).
        /// </summary>
        [Tooltip("The position to highlight (if no GameObject is given).")]
        public FsmVector2 Position;
        
        /// <summary>
        /// Whether or not to block input.
        /// </summary>
        [Tooltip("Whether or not to block input.")]
        public FsmBool BlockInput;
        
        /// <summary>
        /// The arrow offset.
        /// </summary>
        [Tooltip("The arrow offset.")]
        public FsmVector2 ArrowOffset;
        
        /// <summary>
        /// Whether or not to flip the arrow on the X axis.
        /// </summary>
        [Tooltip("Whether or not to flip the arrow on the X axis.")]
        public FsmBool ArrowFlipX;
        
        /// <summary>
        /// Whether or not to flip the arrrow on the Y axis.
        /// </summary>
        [Tooltip("Whether or not to flip the arrow on the Y axis.")]
        public FsmBool ArrowFlipY;
        
        /// <summary>
        /// The scale of the arrow.
        /// </summary>
        [Tooltip("The scale of the arrow.")]
        public FsmVector2 ArrowScale;
        
        /// <summary>
        /// The spotlight offset.
        /// </summary>
        [Tooltip("The spotlight offset.")]
        public FsmVector2 SpotlightOffset;
        
        /// <summary>
        /// The spotlight size (if no size is given and the GameObject passed has a BoxCollider, that size will be used).
        /// </summary>
        [Tooltip("The spotlight size (if no size is given and the GameObject passed has a BoxCollider, that size will be used).")]
        public FsmVector2 SpotlightSize;
        
        /// <summary>
        /// Whether or not to match the layer of the screen highlight with the object it is highlighting.
        /// </summary>
        [Tooltip("Whether or not to match the layer of the screen highlight with the object it is highlighting.")]
        public FsmBool MatchLayer;
        
        /// <summary>
        /// Whether or not to listen for a click if the GameObject passed in has a UIItem.
        /// </summary>
        [Tooltip("Whether or not to listen for a click if the GameObject passed in has a UIItem.")]
        public FsmBool ListenForClick;
        
        private tk2dUIItem internalItem;
        
        #region Constructors

        public CreateScreenHighlight()
        {
            
        }

        #endregion
        
        public override void Reset()
        {
            GameObject = null;
            Position = Vector2.zero;
            BlockInput = true;
            ArrowOffset = Vector2.zero;
            ArrowFlipX = false;
            ArrowFlipY = false;
            SpotlightOffset = Vector2.zero;
            SpotlightSize = Vector2.zero;
            MatchLayer = false;
            ListenForClick = true;
            ArrowScale = Vector2.one;
        }

        public override void OnEnter()
        {   
            if (GameObject.Value == null)
            {
                ScreenHighlight.Instance.Highlight ( Position.Value, BlockInput.Value, ArrowOffset.Value, ArrowFlipX.Value, ArrowFlipY.Value, ArrowScale.Value, SpotlightOffset.Value, SpotlightSize.Value );
                Finish();
            }
            else
            {
                ScreenHighlight.Instance.Highlight ( GameObject.Value, BlockInput.Value, ArrowOffset.Value, ArrowFlipX.Value, ArrowFlipY.Value, ArrowScale.Value, SpotlightOffset.Value, SpotlightSize.Value, MatchLayer.Value );
                
                internalItem = GameObject.Value.GetComponent<tk2dUIItem>();
                if ( internalItem == null || !ListenForClick.Value) Finish();
                else internalItem.OnClick += HandleOnClick;
            }
        }
        
        private void HandleOnClick ( )
        {
            internalItem.OnClick -= HandleOnClick;
            ScreenHighlight.Instance.RemoveHighlight();
            Finish();
        }
    }

    #endregion

    #region EnableBackButton

    [ActionCategory("Little Bandits: General")]
    public class EnableBackButton : FsmStateAction
    {
        public FsmBool Enable;
        
        public EnableBackButton()
        {
            
        }
        
        public override void OnEnter()
        {
            if ( !GameManager.Initialized ) return;
            
            GameManager.Instance.EnableBackButton = Enable.Value;
            Finish();
        }
    }

    #endregion

    #region FaceActor

    [ActionCategory("Little Bandits: General")]
    public class FaceActor : FsmStateAction
    {
        /// <summary>
        /// The GameObject that contains the Actor script.
        /// </summary>
        [Tooltip("The GameObject that contains the Actor script.")]
        public FsmGameObject Actor;

        /// <summary>
        /// The direction to face the character.
        /// </summary>
        [Tooltip("The direction to face the character.")]
        public global::Actor.Direction Direction;

        #region Constructors

        public FaceActor()
        {
            
        }

        #endregion
        
        public override void Reset()
        {
            Actor = null;
        }

        public override void OnEnter()
        {
            global::Actor unityObject = Actor.Value.GetComponentInChildren<global::Actor>();
            
            if (unityObject == null)
            {
            }
            else
            {
                unityObject.FaceDirection ( Direction );
            }

            Finish ();
        }
    }

    #endregion

    #region FaceDirection

    [ActionCategory("Little Bandits: General")]
    public class FaceDirection : FsmStateAction
    {
        /// <summary>
        /// The GameObject that contains the Actor script.
        /// </summary>
        [Tooltip("The GameObject that contains the Actor script.")]
        public FsmGameObject character;

        /// <summary>
        /// The direction to face the character.
        /// </summary>
        [Tooltip("The direction to face the character.")]
        public Actor.Direction direction;

        #region Constructors

        public FaceDirection()
        {
            
        }

        #endregion
        
        public override void Reset()
        {
            direction = Actor.Direction.Down;
            character = null;
        }

        public override void OnEnter()
        {
			DisableLogging.Logger.LogWarning( "HutongGames.PlayMaker.Actions.FaceDirection::OnEnter(void): FaceDirection has been deprecated. Use FaceActor instead." );
            
            Actor unityObject = character.Value.GetComponentInChildren<Actor>();
            
            if (unityObject == null)
            {
            }
            else
            {
                unityObject.FaceDirection ( direction );
            }

            Finish ();
        }
    }

    #endregion

    #region FadeOut

    [ActionCategory("Little Bandits: General")]
    public class FadeOut : FsmStateAction
    {
        #region Constructors

        public FadeOut()
        {
            
        }

        #endregion
        
        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            DisableLogging.Logger.LogWarning( "HutongGames.PlayMaker.Actions.FadeOut::OnEnter(void): FadeOut action has been deprecated. Use ToggleCameraFade." );
            
            CameraFade.Instance.OnFadeComplete += HandleFadeComplete;
            CameraFade.Instance.StartFade ( new Color ( 0, 0, 0, 1) , 1.0f, true );
        }

        private void HandleFadeComplete ()
        {
            CameraFade.Instance.OnFadeComplete -= HandleFadeComplete;
            Finish ();
        }
    }

    #endregion

    #region ForceSave

    [ActionCategory("Little Bandits: General")]
    public class ForceSave : FsmStateAction
    {
        #region Constructors

        public ForceSave()
        {
            
        }

        #endregion
        
        public override void Reset()
        {
            // Nothing to do
        }

        public override void OnEnter()
        {
            PlayerManager.Instance.ForceSave();
            Finish();
        }
    }

    #endregion
    
    #region IsNotPlatform

    [ActionCategory("Little Bandits: General")]
    public class IsNotPlatform : FsmStateAction
    {
        [RequiredField]
        public GeneralUtils.Platform Platform;
        
        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmBool BoolVariable;

        #region Constructors

        public IsNotPlatform()
        {
            
        }

        #endregion
        
        public override void OnEnter()
        {
            BoolVariable.Value = ( Platform != GeneralUtils.CurrentPlatform );
            Finish();
        }
    }

    #endregion

    #region IsPlatform

    [ActionCategory("Little Bandits: General")]
    public class IsPlatform : FsmStateAction
    {
        [RequiredField]
        public GeneralUtils.Platform Platform;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmBool BoolVariable;

        #region Constructors

        public IsPlatform()
        {
            
        }

        #endregion
        
        public override void OnEnter()
        {
            BoolVariable.Value = ( Platform == GeneralUtils.CurrentPlatform );
            Finish();
        }
    }

    #endregion

    #region ListenForPopupClose

    [ActionCategory("Little Bandits: General")]
    public class ListenForPopupClose : FsmStateAction
    {
        /// <summary>
        /// The Popup to listen to.
        /// </summary>
        [Tooltip("The Popup to listen to.")]
		[CheckForComponent(typeof(WoodPopup))]
        public FsmGameObject Popup;

        private WoodPopup internalPopup;

        #region Constructors

        public ListenForPopupClose()
        {
            
        }

        #endregion

        public override void Reset()
        {
            Popup = null;
        }

        public override void OnEnter()
        {
            internalPopup = Popup.Value.GetComponent<WoodPopup>();
            internalPopup.OnClose += HandlePopupClose;
        }

        private void HandlePopupClose ()
        {
            internalPopup.OnClose -= HandlePopupClose;
            Finish();
        }
    }

    #endregion

    #region LockCamera
    
    [ActionCategory("Little Bandits: General")]
    public class LockCamera : FsmStateAction
    {
        #region Constructors

        public LockCamera()
        {
            
        }

        #endregion

        public override void OnEnter()
        {
            CameraDrag.Instance.EnableInput++;
            Finish();
        }
    }

    #endregion

    #region MatchPosition
    
    [ActionCategory("Little Bandits: General")]
    public class MatchPosition : FsmStateAction
    {
        /// <summary>
        /// The GameObject to translate.
        /// </summary>
        [Tooltip("The GameObject to translate.")]
        public FsmGameObject TranslateObject;

        /// <summary>
        /// The GameObject to translate to.
        /// </summary>
        [Tooltip("The GameObject to translate to.")]
        public FsmGameObject TranslateToObject;

        #region Constructors

        public MatchPosition()
        {
            
        }

        #endregion
        
        public override void Reset()
        {
            TranslateObject = null;
            TranslateToObject = null;
        }

        public override void OnEnter()
        {
            TranslateObject.Value.transform.position = TranslateToObject.Value.transform.position;
            Finish ();
        }
    }

    #endregion

    #region MoveActor

    [ActionCategory("Little Bandits: General")]
    public class MoveActor : FsmStateAction
    {
        /// <summary>
        /// Hacky speed scale to match old 2.0 speeds.
        /// </summary>
        public const float HackSpeedScale = 1.25f;
        
        /// <summary>
        /// The GameObject that contains the Actor script.
        /// </summary>
        [Tooltip("The GameObject that contains the Actor script.")]
		[CheckForComponent(typeof(global::Actor))]
        public FsmGameObject Actor;

        /// <summary>
        /// The X position to move the actor to.
        /// </summary>
        [Tooltip("The X position to move the actor to.")]
        public FsmInt PositionX;

        /// <summary>
        /// The Y position to move the actor to.
        /// </summary>
        [Tooltip("The Y position to move the actor to.")]
        public FsmInt PositionY;

        /// <summary>
        /// The value to modify the speed by.
        /// </summary>
        [Tooltip("The value to modify the speed by.")]
        public FsmFloat SpeedModifier;

        /// <summary>
        /// The animation to use when moving.
        /// </summary>
        [Tooltip("The animation to use when moving.")]
        public FsmString WalkAnimation;

        /// <summary>
        /// If false, receive a finish event immediately.
        /// </summary>
        [Tooltip("If false, receive a finish event immediately.")]
        public FsmBool WaitForFinish;
        
        /// <summary>
        /// If false, don't reset animation when the move completes.
        /// </summary>
        [Tooltip("If false, don't reset animation when the move completes.")]
        public FsmBool ResetAnimation;

        private global::Actor internalActor;

        #region Constructors

        public MoveActor()
        {
            
        }

        #endregion
        
        public override void Reset()
        {
            Actor = null;
            PositionX = 0;
            PositionY = 0;
            SpeedModifier = 1.0f;
            WalkAnimation = "walk";
            WaitForFinish = true;
            ResetAnimation = true;
        }

        public override void OnEnter()
        {
            bool finish = false;

            internalActor = Actor.Value.GetComponentInChildren<global::Actor>();

            if (internalActor == null)
            {
            }
            else
            {
                if(WaitForFinish.Value)
                    internalActor.OnMoveComplete += HandleMoveComplete;

                float speedMod = SpeedModifier.Value;
				if (SpeedModifier.Value == 1.0f)
				{
					speedMod *= HackSpeedScale;
				}
                internalActor.MoveActor(PositionX.Value, PositionY.Value, speedMod, ResetAnimation.Value, WalkAnimation.Value);
                
                if ( !WaitForFinish.Value ) Finish ();

                finish = true;
            }
            if ( !finish )
                Finish();
        }

        void HandleMoveComplete ()
        {
            internalActor.OnMoveComplete -= HandleMoveComplete;
            Finish();
        }
    }

    #endregion

    #region MoveActorPath

    [ActionCategory("Little Bandits: Zone")]
    public class MoveActorPath : FsmStateAction
    {
        /// <summary>
        /// The GameObject that contains the Character script.
        /// </summary>
        [Tooltip("The GameObject that contains the Character script.")]
        public FsmGameObject Actor;

        /// <summary>
        /// The X position to move the character to.
        /// </summary>
        [Tooltip("The X position to move the character to.")]
        public Path[] PathNodes;
        
        /// <summary>
        /// The value to modify the speed by.
        /// </summary>
        [Tooltip("The value to modify the speed by.")]
        public FsmFloat SpeedModifier;

        /// <summary>
        /// The animation to use when moving.
        /// </summary>
        [Tooltip("The animation to use when moving.")]
        public FsmString WalkAnimation;

        /// <summary>
        /// If false, receive a finish event immediately.
        /// </summary>
        [Tooltip("If false, receive a finish event immediately.")]
        public FsmBool WaitForFinish;
        
        /// <summary>
        /// If false, don't reset animation when the move completes.
        /// </summary>
        [Tooltip("If false, don't reset animation when the move completes.")]
        public FsmBool ResetAnimation;

        private global::Actor internalActor;
        private MapObject internalMapObject;
        private int currentIndex;

        #region Constructors

        public MoveActorPath()
        {
            
        }

        #endregion
        
        public override void Reset()
        {
            Actor = null;
            PathNodes = null;
            SpeedModifier = 1.0f;
            WalkAnimation = "walk";
            WaitForFinish = true;
            ResetAnimation = true;
        }

        public override void OnEnter()
        {
            internalActor = Actor.Value.GetComponentInChildren<global::Actor>();
            internalMapObject = Actor.Value.GetComponentInChildren<MapObject>();
            
            currentIndex = 0;
            
            MoveToNextNode();

            if ( !WaitForFinish.Value ) Finish ();
        }

        private void MoveToNextNode ()
        {
            if ( PathNodes.Length <= currentIndex )
            {
                if ( WaitForFinish.Value ) Finish ();
                return;
            }

            internalActor.OnMoveComplete += HandleMoveComplete;

            float speedMod = SpeedModifier.Value;
            if (SpeedModifier.Value == 1.0f)
            {
                speedMod *= MoveActor.HackSpeedScale;
            }

            if ( currentIndex + 1 == PathNodes.Length)
            {
                internalActor.MoveActor(PathNodes[currentIndex].X, PathNodes[currentIndex].Y, speedMod, ResetAnimation.Value, WalkAnimation.Value);
            }
            else
            {
                internalActor.MoveActor(PathNodes[currentIndex].X, PathNodes[currentIndex].Y, speedMod, false, WalkAnimation.Value);
            }

            currentIndex++;
        }

        private void HandleMoveComplete ()
        {
            internalActor.OnMoveComplete -= HandleMoveComplete;
            MoveToNextNode ();
        }

        [System.Serializable]
        public class Path
        {
            public int X;
            public int Y;

            #region Constructors

            public Path()
            {
                
            }

            #endregion
        }
    }

    #endregion

    #region OpenDialogue
    
    [ActionCategory("Little Bandits: General")]
    public class OpenDialogue : FsmStateAction
    {
        /// <summary>
        /// The dialogue name to open with.
        /// </summary>
        [Tooltip("The dialogue name to open with.")]
        [RequiredField]
        public string dialogueName;

        /// <summary>
        /// A list of objects to use during the dialogue. No object will result in dialogue at the bottom of the screen.
        /// </summary>
        [Tooltip("A list of objects to use during the dialogue. No object will result in dialogue at the bottom of the screen.")]
        public DialogueObject[] DialogueObjects;

        /// <summary>
        /// A list of animation actions to process during this dialog.
        /// </summary>
        [Tooltip("A list of animation actions to process during this dialog.")]
        public AnimationAction[] AnimationActions;

        /// <summary>
        /// A list of animation idle changes to process during this dialog.
        /// </summary>
        [Tooltip("A list of animation idle changes to process during this dialog.")]
        public AnimationIdleChange[] AnimationIdleChanges;

        #region Constructors

        public OpenDialogue()
        {
            
        }

        #endregion
        
        public override void Reset()
        {
            dialogueName = null;
        }

        public override void OnEnter()
        {
            DialogueBox.Instance.OnDialogEvent += HandleDialogEvent;
            DialogueBox.Instance.OnDialogComplete += HandleDialogComplete;
            
            List<DialogueBox.DialogueObject> dialogueObjects = new List<DialogueBox.DialogueObject>();
            for ( int i = 0; i < DialogueObjects.Length; i++ )
            {
                dialogueObjects.Add ( new DialogueBox.DialogueObject ( Mathf.Clamp( DialogueObjects[i].Index.Value - 1, 0, int.MaxValue ), DialogueObjects[i].Object.Value, DialogueObjects[i].Offset.Value, DialogueObjects[i].Direction ) );
            }
            
            DialogueBox.Instance.OpenDialogue ( dialogueName, dialogueObjects );
        }
        
        private void HandleDialogEvent ( int dialogIndex )
        {
            // Handle animation actions
            for ( int i = 0; i < AnimationActions.Length; i++ )
            {
                AnimationAction animationAction = AnimationActions[i];
                
                if ( animationAction.Index.Value == ( dialogIndex + 1 ) )
                {
                    Actor actor = animationAction.Actor.Value.GetComponentInChildren<Actor>();
                    actor.ChangeAnimation ( animationAction.AnimationName.Value, animationAction.Loop.Value, animationAction.ResetAnimation.Value, animationAction.ResetAnimation.Value );
                }
            }
            
            // Handle animation idle changes
            for ( int i = 0; i < AnimationIdleChanges.Length; i++ )
            {
                AnimationIdleChange idleChange = AnimationIdleChanges[i];
                if ( idleChange.Index.Value == ( dialogIndex + 1 ) )
                {
                    Actor actor = idleChange.Actor.Value.GetComponentInChildren<Actor>();
                    actor.IdleAnimationName = idleChange.IdleAnimationName.Value;
                }
            }
        }

        private void HandleDialogComplete()
        {
            DialogueBox.Instance.OnDialogEvent -= HandleDialogEvent;
            DialogueBox.Instance.OnDialogComplete -= HandleDialogComplete;
            Finish();
        }

        [System.Serializable]
        public class DialogueObject
        {
            /// <summary>
            /// The index to show this object dialogue on.
            /// </summary>
            [Tooltip("The index to show this object dialogue on.")]
            public FsmInt Index;
            
            /// <summary>
            /// The GameObject that the dialogue should open at.
            /// </summary>
            [Tooltip("The GameObject that the dialogue should open at.")]
            public FsmGameObject Object;

            /// <summary>
            /// The offset to use for this dialogue.
            /// </summary>
            [Tooltip("The offset to use for this dialogue.")]
            public FsmVector3 Offset;
            
            /// <summary>
            /// The direction the dialogue box should show.
            /// </summary>
            [Tooltip("The direction the dialogue box should show.")]
            public DialogueBox.Direction Direction;

            #region Constructors
            public DialogueObject()
            {
                // FsmInt
                Index = 1;
                // FsmGameObject
                Object = null;
                // FsmVector3
                Offset = null;
                // Enum
                Direction = DialogueBox.Direction.TopRight;
            }
            #endregion
        }
        
        [System.Serializable]
        public class AnimationAction
        {
            /// <summary>
            /// The index to play this animation on.
            /// </summary>
            [Tooltip("The index to play this animation on.")]
            public FsmInt Index;
            
            /// <summary>
            /// The GameObject that contains the Actor script.
            /// </summary>
            [Tooltip("The GameObject that contains the Actor script.")]
			[CheckForComponent(typeof(global::Actor))]
            public FsmGameObject Actor;
            
            /// <summary>
            /// The animation name to set to.
            /// </summary>
            [Tooltip("The animation name to set to.")]
            public FsmString AnimationName;

            /// <summary>
            /// Whether or not the animation will loop.
            /// </summary>
            [Tooltip("Whether or not the animation will loop.")]
            public FsmBool Loop;
            
            /// <summary>
            /// If false, don't reset animation to idle when the animation completes.
            /// </summary>
            [Tooltip("If false, don't reset animation to idle when the animation completes.")]
            public FsmBool ResetAnimation;

            #region Constructors
            public AnimationAction()
            {
                Index = 1;
                Actor = null;
                AnimationName = null;
                Loop = false;
                ResetAnimation = true;
            }
            #endregion
        }
        
        [System.Serializable]
        public class AnimationIdleChange
        {
            /// <summary>
            /// The index to play this animation on.
            /// </summary>
            [Tooltip("The index to play this animation on.")]
            public FsmInt Index;
            
            /// <summary>
            /// The GameObject that contains the Actor script.
            /// </summary>
            [Tooltip("The GameObject that contains the Actor script.")]
			[CheckForComponent(typeof(global::Actor))]
            public FsmGameObject Actor;
            
            /// <summary>
            /// The animation name to set the Actor idle to.
            /// </summary>
            [Tooltip("The animation name to set the Actor idle to.")]
            public FsmString IdleAnimationName;

            #region Constructors
            public AnimationIdleChange()
            {
                Index = 1;
                Actor = null;
                IdleAnimationName = null;
            }
            #endregion
        }
    }

    #endregion

    #region OpenPopup

    [ActionCategory("Little Bandits: General")]
    public class OpenPopup : FsmStateAction
    {
        /// <summary>
        /// The Popup to open.
        /// </summary>
        [Tooltip("The Popup to open.")]
		[CheckForComponent(typeof(WoodPopup))]
        public FsmGameObject Popup;

        #region Constructors

        public OpenPopup()
        {
            
        }

        #endregion

        public override void Reset()
        {
            Popup = null;
        }

        public override void OnEnter()
        {
            WoodPopup popup = Popup.Value.GetComponent<WoodPopup>();
            
            popup.OpenPopup ( );
            
            Finish();
        }
    }

    #endregion
    
    #endregion
}
