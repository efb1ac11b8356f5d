using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The experience bar of a hero or of the town. SetData takes the level and experience to start from;
/// PlayExperience then fills the bar up to the profile's current level and experience, telling each time
/// the bar fills (a level gained) and when it is done.
/// </summary>
public class ExperienceBar : BanditsBehaviour
{
    #region Public Delegates
    public delegate void ExperienceBarDelegate();
    #endregion

    #region Public Events
    public event ExperienceBarDelegate OnExperienceBarComplete;
    public event ExperienceBarDelegate OnExperienceBarFill;
    #endregion

    #region Public Members
    public tk2dClippedSprite experience;
    public TMPro.TextMeshPro Level;
    #endregion

    #region Private Members
    private HeroProfile heroProfile;
    private TownProfile townProfile;
    private int level;
    private int levelsToFill;
    #endregion

    #region Public Properties
    public float Fill { get; set; }
    #endregion

    #region Public Methods
    public void SetData(HeroProfile profile)
    {
        heroProfile = profile;
        townProfile = null;
        level = profile.HeroLevel;
        Show(CurrentFraction());
    }

    public void SetData(TownProfile profile)
    {
        townProfile = profile;
        heroProfile = null;
        level = profile.TownLevel;
        Show(CurrentFraction());
    }

    /// <summary>
    /// Fills the bar to the profile's current experience at the given speed (bars a second).
    /// </summary>
    public void PlayExperience(float speed)
    {
        levelsToFill = CurrentLevel() - level;
        FillNext(Mathf.Max(0.01f, speed));
    }
    #endregion

    #region Private Methods
    private void FillNext(float speed)
    {
        float target = (levelsToFill > 0) ? 1f : CurrentFraction();
        float duration = Mathf.Abs(target - Fill) / speed;

        HOTween.Kill(this);
        HOTween.To(this, duration, new TweenParms().Prop("Fill", target).Ease(EaseType.Linear).OnUpdate(Refresh).OnComplete(delegate()
        {
            if (levelsToFill > 0)
            {
                levelsToFill--;
                level++;
                Fill = 0f;
                Refresh();

                if (OnExperienceBarFill != null)
                {
                    OnExperienceBarFill();
                }

                FillNext(speed);
            }
            else if (OnExperienceBarComplete != null)
            {
                OnExperienceBarComplete();
            }
        }));
    }

    private int CurrentLevel()
    {
        return (heroProfile != null) ? heroProfile.HeroLevel : (townProfile != null) ? townProfile.TownLevel : level;
    }

    private float CurrentFraction()
    {
        if (heroProfile != null)
        {
            int needed = heroProfile.ExperienceToNextLevel;
            return needed > 0 ? Mathf.Clamp01((float)heroProfile.HeroXP / needed) : 1f;
        }

        if (townProfile != null)
        {
            int needed = BanditsUtils.TownXPForLevel(townProfile.TownLevel);
            return needed > 0 ? Mathf.Clamp01((float)townProfile.TownXP / needed) : 1f;
        }

        return 0f;
    }

    private void Show(float fill)
    {
        HOTween.Kill(this);
        Fill = fill;
        Refresh();
    }

    private void Refresh()
    {
        if (experience != null)
        {
            experience.clipTopRight = new Vector2(Fill, 1f);
        }

        if (Level != null)
        {
            Level.text = level.ToString();
        }
    }
    #endregion
}
