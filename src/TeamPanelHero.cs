/// <summary>
/// Shows one hero on a team panel: a health bar and label, an experience bar and an animated
/// portrait. Awake finds the child components by path. SetData then computes maximum health and,
/// while a region is in progress, replaces the current value with the region's saved health. It
/// also colours the bar by the fraction of health remaining.
/// </summary>
public class TeamPanelHero : BanditsBehaviour
{
    protected CharacterAnimation characterAnimation;
    protected tk2dClippedSprite healthBar;
    protected TMPro.TextMeshPro healthLabel;
    protected ExperienceBar experienceBar;

    protected int currentHealth;
    protected int maxHealth;
    protected RegionProgress.HealthState healthState;

    private void Awake()
    {
        AssignComponents();
    }

    /// <summary>
    /// A field already set is kept; being virtual, subclasses can extend the lookup.
    /// </summary>
    protected virtual void AssignComponents()
    {
        if (characterAnimation == null)
        {
            characterAnimation = GeneralUtils.FindComponentInChild<CharacterAnimation>(gameObject, "Animation");
        }

        if (healthBar == null)
        {
            healthBar = GeneralUtils.FindComponentInChild<tk2dClippedSprite>(gameObject, "Health/Fill");
        }

        if (healthLabel == null)
        {
            healthLabel = GeneralUtils.FindComponentInChild<TMPro.TextMeshPro>(gameObject, "Health/Label");
        }

        if (experienceBar == null)
        {
            experienceBar = GeneralUtils.FindComponentInChild<ExperienceBar>(gameObject, "HeroExperienceBar");
        }
    }

    public virtual void SetData(HeroProfile heroProfile)
    {
        var heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);
        maxHealth = heroData.Health(heroProfile);
        // Outside a region the hero shows at full health; healthState is assigned only while a
        // region is in progress.
        currentHealth = maxHealth;

        if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
        {
            healthState = BanditsSingleton<PlayerManager>.Instance.FindHealthState(heroProfile);
            currentHealth = healthState.RegionHealth;
        }

        // Clipping the fill's right edge to the fraction sets its length; e.g. 30 of 120 clips to
        // 0.25.
        healthBar.clipTopRight = new UnityEngine.Vector2((float)currentHealth / (float)maxHealth, 1f);
        healthLabel.text = currentHealth.ToString() + "/" + maxHealth.ToString();
        UpdateHealthSprite(currentHealth);

        experienceBar.SetData(heroProfile);
        GeneralUtils.ToggleRenderer(experienceBar.experience.gameObject, heroProfile.HeroLevel == heroProfile.MaxLevel);

        characterAnimation.SpawnHeroAnimation(heroProfile.HeroClass, heroProfile.HeroTier, BanditsUtils.PortraitForRank(heroData.Tier));
    }

    protected void UpdateHealthSprite(int currentHealth)
    {
        // Reads the maxHealth field, so SetData must set it first; e.g. 0.25 is not above 0.25 and
        // gets red, 0.26 yellow, 0.51 green.
        var normalizedHealth = (float)currentHealth / (float)maxHealth;
        if (normalizedHealth > 0.5f)
        {
            healthBar.SetSprite("healthbarFillGreenLarge");
        }
        else if (normalizedHealth > 0.25f)
        {
            healthBar.SetSprite("healthbarFillYellowLarge");
        }
        else
        {
            healthBar.SetSprite("healthbarFillRedLarge");
        }
    }
}
