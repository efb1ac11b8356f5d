using UnityEngine;

/// <summary>
/// A mount's skeleton animations: a body and a head, each seen from the front and from the back. Spawning
/// loads them through the MountAssetManager.
/// </summary>
public class MountAnimation : BanditsBehaviour
{
    #region Public Delegates
    public delegate void LoadedDelegate();
    #endregion

    #region Public Members
    public LoadedDelegate loadedDelegate;
    public SkeletonAnimation BodyFrontAnimation;
    public SkeletonAnimation HeadFrontAnimation;
    public SkeletonAnimation BodyBackAnimation;
    public SkeletonAnimation HeadBackAnimation;
    #endregion

    #region Private Members
    private bool showBack;
    private string skin;
    private string animationName = "idle";
    private bool looping = true;
    #endregion

    #region Public Properties
    public SkeletonAnimation CurrentBodyAnimation
    {
        get { return showBack ? BodyBackAnimation : BodyFrontAnimation; }
    }

    public SkeletonAnimation CurrentHeadAnimation
    {
        get { return showBack ? HeadBackAnimation : HeadFrontAnimation; }
    }

    public string Mount { get; private set; }
    #endregion

    #region Public Methods
    public void SpawnAnimation(string mount, string mountSkin, bool spawnBody = true, bool spawnBack = true)
    {
        DeleteAnimations();

        Mount = mount;
        skin = mountSkin;

        MountAssetManager assets = BanditsSingleton<MountAssetManager>.Instance;
        assets.FindHeadFrontAnimationData(mount, delegate(SkeletonDataAsset headFront)
        {
            HeadFrontAnimation = CreateAnimation("HeadFront", headFront);
            if (!spawnBody && !spawnBack)
            {
                Loaded();
                return;
            }

            assets.FindBodyFrontAnimationData(mount, delegate(SkeletonDataAsset bodyFront)
            {
                BodyFrontAnimation = CreateAnimation("BodyFront", bodyFront);
                assets.FindHeadBackAnimationData(mount, delegate(SkeletonDataAsset headBack)
                {
                    HeadBackAnimation = CreateAnimation("HeadBack", headBack);
                    assets.FindBodyBackAnimationData(mount, delegate(SkeletonDataAsset bodyBack)
                    {
                        BodyBackAnimation = CreateAnimation("BodyBack", bodyBack);
                        Loaded();
                    });
                });
            });
        });
    }

    public void ChangeAnimation(string animation, bool loop)
    {
        animationName = animation;
        looping = loop;

        foreach (SkeletonAnimation skeleton in new[] { BodyFrontAnimation, HeadFrontAnimation, BodyBackAnimation, HeadBackAnimation })
        {
            if (skeleton != null)
            {
                skeleton.loop = loop;
                skeleton.AnimationName = animation;
            }
        }
    }

    public void Face(bool back)
    {
        showBack = back && BodyBackAnimation != null;

        foreach (SkeletonAnimation skeleton in new[] { BodyFrontAnimation, HeadFrontAnimation })
        {
            if (skeleton != null)
            {
                skeleton.gameObject.SetActive(!showBack);
            }
        }
        foreach (SkeletonAnimation skeleton in new[] { BodyBackAnimation, HeadBackAnimation })
        {
            if (skeleton != null)
            {
                skeleton.gameObject.SetActive(showBack);
            }
        }
    }

    public void DeleteAnimations()
    {
        foreach (SkeletonAnimation skeleton in new[] { BodyFrontAnimation, HeadFrontAnimation, BodyBackAnimation, HeadBackAnimation })
        {
            if (skeleton != null)
            {
                Destroy(skeleton.gameObject);
            }
        }

        BodyFrontAnimation = null;
        HeadFrontAnimation = null;
        BodyBackAnimation = null;
        HeadBackAnimation = null;
    }

    /// <summary>
    /// Puts every part of the mount back to its setup pose.
    /// </summary>
    public void Reset()
    {
        foreach (SkeletonAnimation skeleton in new[] { BodyFrontAnimation, HeadFrontAnimation, BodyBackAnimation, HeadBackAnimation })
        {
            if (skeleton != null && skeleton.skeleton != null)
            {
                skeleton.skeleton.SetToSetupPose();
            }
        }
    }
    #endregion

    #region Private Methods
    private void Loaded()
    {
        Face(showBack);

        if (loadedDelegate != null)
        {
            loadedDelegate();
        }
    }

    private SkeletonAnimation CreateAnimation(string objectName, SkeletonDataAsset data)
    {
        return CharacterAnimation.CreateAnimation(this, objectName, data, skin, looping, animationName);
    }
    #endregion
}
