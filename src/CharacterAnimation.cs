using UnityEngine;

/// <summary>
/// A character's skeleton animations, one seen from the front and one from the back; CurrentAnimation is
/// the one showing. Spawning loads the character's skeletons through the CharacterAssetManager.
/// </summary>
public class CharacterAnimation : BanditsBehaviour
{
    #region Public Delegates
    public delegate void LoadedDelegate();
    #endregion

    #region Public Members
    public LoadedDelegate loadedDelegate;
    public SkeletonAnimation FrontAnimation;
    public SkeletonAnimation BackAnimation;
    #endregion

    #region Private Members
    private bool showBack;
    private bool startDisabled;
    private string skin;
    private string animationName;
    private bool looping = true;
    #endregion

    #region Public Properties
    public SkeletonAnimation CurrentAnimation
    {
        get { return showBack ? BackAnimation : FrontAnimation; }
    }

    public string Character { get; private set; }
    #endregion

    #region Public Methods
    /// <summary>
    /// Spawns the animation of a hero by its class and tier (the tier's skin).
    /// </summary>
    public void SpawnHeroAnimation(string heroClass, CharacterDataManager.Tier heroTier, string animation)
    {
        CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroClass, heroTier);
        CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(heroClass);
        string character = (classData != null) ? classData.Character.Character : heroClass;

        SpawnCharacterAnimation(character, (heroData != null) ? heroData.Skin : "default", animation);
    }

    public void SpawnCharacterAnimation(string character, string characterSkin, string animation)
    {
        DeleteAnimations();

        Character = character;
        skin = characterSkin;
        animationName = animation;

        BanditsSingleton<CharacterAssetManager>.Instance.FindFrontAnimationData(character, delegate(SkeletonDataAsset front)
        {
            FrontAnimation = CreateAnimation("Front", front);
            BanditsSingleton<CharacterAssetManager>.Instance.FindBackAnimationData(character, delegate(SkeletonDataAsset back)
            {
                BackAnimation = CreateAnimation("Back", back);
                Face(showBack);

                if (loadedDelegate != null)
                {
                    loadedDelegate();
                }
            });
        });
    }

    public void ChangeAnimation(string animation, bool loop)
    {
        animationName = animation;
        looping = loop;

        foreach (SkeletonAnimation skeleton in new[] { FrontAnimation, BackAnimation })
        {
            if (skeleton != null)
            {
                skeleton.loop = loop;
                skeleton.AnimationName = animation;
            }
        }
    }

    public void ChangeSkin(string characterSkin)
    {
        skin = characterSkin;

        foreach (SkeletonAnimation skeleton in new[] { FrontAnimation, BackAnimation })
        {
            if (skeleton != null && skeleton.skeleton != null)
            {
                skeleton.skeleton.SetSkin(characterSkin);
                skeleton.skeleton.SetSlotsToSetupPose();
            }
        }
    }

    /// <summary>
    /// Shows the back animation (facing up) or the front one.
    /// </summary>
    public void Face(bool back)
    {
        showBack = back && BackAnimation != null;

        if (FrontAnimation != null)
        {
            FrontAnimation.gameObject.SetActive(!showBack && !startDisabled);
        }
        if (BackAnimation != null)
        {
            BackAnimation.gameObject.SetActive(showBack && !startDisabled);
        }
    }

    public void DeleteAnimations()
    {
        if (FrontAnimation != null)
        {
            Destroy(FrontAnimation.gameObject);
        }
        if (BackAnimation != null)
        {
            Destroy(BackAnimation.gameObject);
        }

        FrontAnimation = null;
        BackAnimation = null;
    }

    /// <summary>
    /// The animation spawns hidden; StartEnabled shows it.
    /// </summary>
    public void StartDisabled()
    {
        startDisabled = true;
        Face(showBack);
    }

    public void StartVisible()
    {
        StartEnabled();
    }

    public void ToggleShadow(bool toggle)
    {
        Transform shadow = transform.Find("Shadow");
        if (shadow != null)
        {
            shadow.gameObject.SetActive(toggle);
        }
    }

    public void StartEnabled()
    {
        startDisabled = false;
        Face(showBack);
    }
    #endregion

    #region Private Methods
    private SkeletonAnimation CreateAnimation(string objectName, SkeletonDataAsset data)
    {
        return CreateAnimation(this, objectName, data, skin, looping, animationName);
    }

    /// <summary>
    /// Adds a child that plays the skeleton data with the given skin and animation.
    /// </summary>
    internal static SkeletonAnimation CreateAnimation(Component owner, string objectName, SkeletonDataAsset data, string skin, bool looping, string animationName)
    {
        GameObject animationObject = new GameObject(objectName);
        animationObject.transform.SetParent(owner.transform, false);
        animationObject.layer = owner.gameObject.layer;

        SkeletonAnimation skeleton = animationObject.AddComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = data;
        skeleton.initialSkinName = skin;
        skeleton.loop = looping;
        skeleton.Reset();
        skeleton.AnimationName = animationName;

        return skeleton;
    }
    #endregion
}
