using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Something that stands and moves in the world: a character, a mount, or a character riding a mount. It
/// plays its animations on both, faces a direction and walks to a grid position.
/// </summary>
public class Actor : BanditsBehaviour
{
    #region Public Delegates
    public delegate void ActorDelegate();
    #endregion

    #region Public Events
    public event ActorDelegate OnMoveComplete;
    #endregion

    #region Public Enums
    public enum Type
    {
        Character,
        Mount,
        Both,
    }

    public enum Direction
    {
        Left,
        Right,
        Down,
        Up,
    }
    #endregion

    #region Public Members
    public CharacterAnimation CharacterAnimation;
    public MountAnimation MountAnimation;
    public GameObject Shadow;
    #endregion

    #region Private Members
    private readonly List<Spine.AnimationState.CompleteDelegate> completeDelegates = new List<Spine.AnimationState.CompleteDelegate>();
    private readonly List<Spine.AnimationState.EventDelegate> eventDelegates = new List<Spine.AnimationState.EventDelegate>();
    private MapObject moving;
    private bool resetAfterMove;
    private float timeScale = 1f;
    private SkeletonAnimation characterReturnSkeleton;
    private Spine.AnimationState.CompleteDelegate characterReturn;
    #endregion

    #region Public Properties
    public Type ActorType { get; set; }

    public Direction CurrentDirection { get; set; }

    public string IdleAnimationName { get; set; }
    #endregion

    #region Lifecycle
    protected virtual void Start()
    {
        FaceDirection(CurrentDirection);
    }
    #endregion

    #region Animations
    /// <summary>
    /// Plays an animation on the character and the mount. A one-off animation can send either back to idle
    /// when it completes.
    /// </summary>
    public virtual void ChangeAnimation(string animationName, bool looping = true, bool returnCharacterToIdle = false, bool returnMountToIdle = false)
    {
        if (ActorType != Type.Mount)
        {
            ChangeCharacterAnimation(animationName, looping, returnCharacterToIdle);
        }

        if (ActorType != Type.Character)
        {
            ChangeMountAnimation(animationName, looping, returnMountToIdle);
        }
    }

    public void ChangeCharacterAnimation(string animationName, bool looping, bool returnToIdle)
    {
        if (CharacterAnimation == null)
        {
            return;
        }

        if (characterReturn != null)
        {
            characterReturnSkeleton.state.Complete -= characterReturn;
            characterReturn = null;
        }

        RebindDelegates(false);
        CharacterAnimation.ChangeAnimation(animationName, looping);
        RebindDelegates(true);

        if (!looping && returnToIdle && CharacterAnimation.CurrentAnimation != null)
        {
            SkeletonAnimation current = CharacterAnimation.CurrentAnimation;
            Spine.AnimationState.CompleteDelegate back = null;
            back = delegate(Spine.AnimationState state, int trackIndex, int loopCount)
            {
                current.state.Complete -= back;
                characterReturn = null;
                CharacterAnimation.ChangeAnimation(IdleName, true);
            };
            current.state.Complete += back;
            characterReturnSkeleton = current;
            characterReturn = back;
        }
    }

    public void ChangeMountAnimation(string animationName, bool looping, bool returnToIdle)
    {
        if (MountAnimation == null)
        {
            return;
        }

        MountAnimation.ChangeAnimation(animationName, looping);

        if (!looping && returnToIdle && MountAnimation.CurrentBodyAnimation != null)
        {
            SkeletonAnimation current = MountAnimation.CurrentBodyAnimation;
            Spine.AnimationState.CompleteDelegate back = null;
            back = delegate(Spine.AnimationState state, int trackIndex, int loopCount)
            {
                current.state.Complete -= back;
                MountAnimation.ChangeAnimation(IdleName, true);
            };
            current.state.Complete += back;
        }
    }

    /// <summary>
    /// Puts an attachment (a held item) in a slot of the character's skeleton.
    /// </summary>
    public void ChangeCharacterAttachment(string slotName, string attachmentName)
    {
        if (CharacterAnimation == null)
        {
            return;
        }

        foreach (SkeletonAnimation skeleton in new[] { CharacterAnimation.FrontAnimation, CharacterAnimation.BackAnimation })
        {
            if (skeleton != null && skeleton.skeleton != null)
            {
                skeleton.skeleton.SetAttachment(slotName, attachmentName);
            }
        }
    }

    public void ChangeCharacterSkin(string skin)
    {
        if (CharacterAnimation != null)
        {
            CharacterAnimation.ChangeSkin(skin);
        }
    }

    /// <summary>
    /// Listens for the completion of the animations the actor plays.
    /// </summary>
    public void AddAnimationComplete(Spine.AnimationState.CompleteDelegate callback)
    {
        completeDelegates.Add(callback);
        SkeletonAnimation main = MainAnimation;
        if (main != null)
        {
            main.state.Complete += callback;
        }
    }

    public void RemoveAnimationComplete(Spine.AnimationState.CompleteDelegate callback)
    {
        completeDelegates.Remove(callback);
        SkeletonAnimation main = MainAnimation;
        if (main != null)
        {
            main.state.Complete -= callback;
        }
    }

    /// <summary>
    /// Listens for the timeline events (start, hit, shoot ...) of the animations the actor plays.
    /// </summary>
    public void AddAnimationEvent(Spine.AnimationState.EventDelegate callback)
    {
        eventDelegates.Add(callback);
        SkeletonAnimation main = MainAnimation;
        if (main != null)
        {
            main.state.Event += callback;
        }
    }

    public void RemoveAnimationEvent(Spine.AnimationState.EventDelegate callback)
    {
        eventDelegates.Remove(callback);
        SkeletonAnimation main = MainAnimation;
        if (main != null)
        {
            main.state.Event -= callback;
        }
    }

    /// <summary>
    /// Plays every animation of the actor faster or slower.
    /// </summary>
    public void ScaleTime(float scale)
    {
        timeScale = scale;
        foreach (SkeletonAnimation skeleton in GetComponentsInChildren<SkeletonAnimation>(true))
        {
            skeleton.timeScale = scale;
        }
    }

    public void ScaleAnimation(Vector3 scale)
    {
        GetAnimationContainer().localScale = scale;
    }

    /// <summary>
    /// Darkens or brightens the actor's skeletons.
    /// </summary>
    public void SetRBG(float value)
    {
        foreach (SkeletonAnimation skeleton in GetComponentsInChildren<SkeletonAnimation>(true))
        {
            if (skeleton.skeleton != null)
            {
                skeleton.skeleton.R = value;
                skeleton.skeleton.G = value;
                skeleton.skeleton.B = value;
            }
        }
    }

    public void ToggleShadow(bool toggle)
    {
        if (Shadow != null)
        {
            Shadow.SetActive(toggle);
        }
    }

    /// <summary>
    /// The transform that holds the actor's animations.
    /// </summary>
    public Transform GetAnimationContainer()
    {
        if (CharacterAnimation != null && ActorType != Type.Mount)
        {
            return CharacterAnimation.transform;
        }

        return (MountAnimation != null) ? MountAnimation.transform : transform;
    }
    #endregion

    #region Movement
    public void FaceDirection(Direction direction)
    {
        CurrentDirection = direction;

        Transform container = transform;
        Vector3 scale = container.localScale;
        float x = Mathf.Abs(scale.x);
        container.localScale = new Vector3(direction == Direction.Left ? -x : x, scale.y, scale.z);

        bool back = direction == Direction.Up;
        RebindDelegates(false);
        if (CharacterAnimation != null)
        {
            CharacterAnimation.Face(back);
        }
        if (MountAnimation != null)
        {
            MountAnimation.Face(back);
        }
        RebindDelegates(true);
    }

    /// <summary>
    /// Walks the actor to a grid position, playing the walk animation, and tells OnMoveComplete on arrival.
    /// </summary>
    public void MoveActor(int gridX, int gridY, float speedModifier, bool resetAnimation, string walkAnimation)
    {
        MapObject mapObject = GetComponentInParent<MapObject>();
        if (mapObject == null)
        {
            MoveComplete();
            return;
        }

        if (gridX != mapObject.GridX)
        {
            FaceDirection(gridX > mapObject.GridX ? Direction.Right : Direction.Left);
        }
        else if (gridY != mapObject.GridY)
        {
            FaceDirection(gridY > mapObject.GridY ? Direction.Up : Direction.Down);
        }

        if (!string.IsNullOrEmpty(walkAnimation))
        {
            ChangeAnimation(walkAnimation, true);
        }

        if (moving != null)
        {
            moving.OnMoveComplete -= HandleMapObjectMoveComplete;
        }

        moving = mapObject;
        resetAfterMove = resetAnimation;
        moving.OnMoveComplete += HandleMapObjectMoveComplete;
        moving.MoveTo(gridX, gridY, speedModifier);
    }
    #endregion

    #region Private Methods
    private string IdleName
    {
        get { return string.IsNullOrEmpty(IdleAnimationName) ? "idle" : IdleAnimationName; }
    }

    private SkeletonAnimation MainAnimation
    {
        get
        {
            if (CharacterAnimation != null && ActorType != Type.Mount && CharacterAnimation.CurrentAnimation != null)
            {
                return CharacterAnimation.CurrentAnimation;
            }

            return (MountAnimation != null) ? MountAnimation.CurrentBodyAnimation : null;
        }
    }

    private void RebindDelegates(bool bind)
    {
        SkeletonAnimation main = MainAnimation;
        if (main == null || main.state == null)
        {
            return;
        }

        foreach (Spine.AnimationState.CompleteDelegate callback in completeDelegates)
        {
            main.state.Complete -= callback;
            if (bind)
            {
                main.state.Complete += callback;
            }
        }

        foreach (Spine.AnimationState.EventDelegate callback in eventDelegates)
        {
            main.state.Event -= callback;
            if (bind)
            {
                main.state.Event += callback;
            }
        }
    }

    private void HandleMapObjectMoveComplete()
    {
        moving.OnMoveComplete -= HandleMapObjectMoveComplete;
        moving = null;

        if (resetAfterMove)
        {
            ChangeAnimation(IdleName, true);
        }

        MoveComplete();
    }

    private void MoveComplete()
    {
        if (OnMoveComplete != null)
        {
            OnMoveComplete();
        }
    }
    #endregion
}
