using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

using Random = UnityEngine.Random;

using TMPro;
using System.Globalization;

public class RewardHero : BanditsBehaviour
{
    private const float XPFillSpeed = 0.5f;

    // Reference to visual components.
    public TextMeshPro gainText;
    public HeroInterface heroInterface;
    public SkeletonAnimation sparkAnim;

    // Reference to visual health components.
    public GameObject HealthBar;
    public tk2dClippedSprite Health;
    public TextMeshPro HealthText;
    public ParticleAttracter Attractor;

    /// <summary>
    /// Gets or sets the health of our hero currently on display.
    /// This is a hybrid health that increases with experience and energy gains.
    /// </summary>
    public int CurrentHealth { get; set; }

    public delegate void RewardHeroDelegate();
    public event RewardHeroDelegate OnEnergyComplete;
    public event RewardHeroDelegate OnExpComplete;

    // Monitor if this hero has level up.
    private bool hasLevelUp = false;

    // Reference to stored hero data.
    private HeroProfile heroProfile;

    // Keep track of health information.
    private int startHealth;
    private int energyHealth;
    private int endHealth;
    private int maxHealth;
    private int experienceGain;

    #region Mono
    private void Start()
    {
        heroInterface.experienceBar.OnExperienceBarComplete += OnMyExpComplete;
        heroInterface.experienceBar.OnExperienceBarFill += OnMyExpFill;

        Attractor.OnParticleArrived += OnEnergyArrive;
    }

    private void OnDestroy()
    {
        heroInterface.experienceBar.OnExperienceBarComplete -= OnMyExpComplete;
        heroInterface.experienceBar.OnExperienceBarFill -= OnMyExpFill;

        Attractor.OnParticleArrived -= OnEnergyArrive;
    }
    #endregion

    public void SetData(Hero hero, int currentHealth, int experienceGain, float energyGain)
    {
        // Store reference.
        heroProfile = hero.DuelProfile.HeroProfile;

        // Calculate modified exp gain.
        if (currentHealth > 0)
        {
            // The bonus result is truncated by the int cast. For example, 7 * 1.1 = 7.7 gives 7.
            this.experienceGain = (int)((float)experienceGain * hero.ExpBonus());
        }

        // Dead hero gain modifier.
        else
        {
            // The value is parsed with the invariant culture so a value like "0.5" reads the same
            // on any device locale. A value that is not a number throws FormatException.
            float deadMultiplier = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DeadHeroXPModifier"), CultureInfo.InvariantCulture);
            this.experienceGain = (int)((float)experienceGain * deadMultiplier);
        }

        // Hide other visuals.
        heroInterface.SetData(heroProfile);
        gainText.text = "+" + this.experienceGain.ToString();
        GeneralUtils.ToggleGameObject(gainText.gameObject, false);
        GeneralUtils.ToggleGameObject(sparkAnim.gameObject, false);

        // Check to see if this hero is leveling up.
        int startLevel = heroProfile.HeroLevel;
        // ChangeXP changes the stored profile, so the level has to be read before and after this
        // call to detect a level-up.
        heroProfile.ChangeXP(this.experienceGain);
        int endLevel = heroProfile.HeroLevel;
        hasLevelUp = endLevel > startLevel;

        // Check to see if we are fixing health.
        var showHealth = BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.Campaign;
        if (showHealth)
        {
            HealthBar.gameObject.SetActive(true);

            // Grab hero data to set new values.
            var metaHero = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);
            var healthState = BanditsSingleton<PlayerManager>.Instance.FindHealthState(heroProfile);

            startHealth = currentHealth;
            maxHealth = metaHero.Health(heroProfile);
            CurrentHealth = startHealth;
            energyHealth = startHealth;

            // Adjust our energy health.
            if (startHealth > 0)
            {
                float energyMod = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EnergyToHealth"), CultureInfo.InvariantCulture);
                // For example, energyGain 2, EnergyToHealth 0.1 and maxHealth 500 add 100 health,
                // and the result is then capped at maxHealth.
                int extHealth = (int)(energyGain * energyMod * maxHealth);
                energyHealth = startHealth + extHealth;
                if (energyHealth > maxHealth)
                {
                    energyHealth = maxHealth;
                }
            }

            // Update our health bar.
            Health.clipTopRight = new Vector2((float)startHealth / (float)maxHealth, 1f);
            HealthText.text = startHealth.ToString() + "/" + maxHealth.ToString();

            // Adjust our health.
            if (hasLevelUp && startHealth > 0)
            {
                // A living hero who levels up is healed to the new level's full health. The saved
                // state is set here, before any animation plays.
                healthState.RegionHealth = metaHero.Health(heroProfile);
                endHealth = healthState.RegionHealth;
            }
            else
            {
                healthState.RegionHealth = energyHealth;
                endHealth = healthState.RegionHealth;
            }
        }

        // Hide health.
        else
        {
            HealthBar.gameObject.SetActive(false);
        }
    }

    public bool PlayEnergy()
    {
        // Return if we are not lookinng at a character.
        if (heroProfile == null)
        {
            // Returning false means no particles are sent, so OnEnergyArrive and OnEnergyComplete
            // will not fire for this hero.
            return false;
        }

        // Play energy particles.
        var godSpark = BanditsSingleton<DuelObjectSpawner>.Instance.CloneForName("DuelEnergyRight");
        godSpark.transform.position = BanditsSingleton<DuelOverLayer>.Instance.Energy.transform.position;

        // Grab particles components.
        var godSystem = godSpark.GetComponent<ParticleSystem>();
        godSystem.GetComponent<Renderer>().enabled = true;
        godSystem.Play();

        Attractor.AddSystem(godSystem);
        return true;
    }

    private void OnEnergyArrive(ParticleSystem particleSystem)
    {
        // Move health bar.
        HOTween.To(this, RewardHero.XPFillSpeed, new TweenParms()
            .AutoKill(true)
            .Prop("CurrentHealth", energyHealth)
            .OnUpdate(OnHealthBarUpdate)
            .OnComplete(OnHealthBarComplete)
            );
    }

    private void OnHealthBarUpdate()
    {
        // Update the health bar up to the energy amount.
        Health.clipTopRight = new Vector2((float)CurrentHealth / (float)maxHealth, 1f);
        HealthText.text = CurrentHealth.ToString() + "/" + maxHealth.ToString();
    }

    private void OnHealthBarComplete()
    {
        // Call energy completion if there is one.
        OnEnergyComplete?.Invoke();
    }

    public void PlayData()
    {
        // Play sequence and exp break.
        if (gameObject.activeSelf && experienceGain > 0)
        {
            // Set spark animation.
            sparkAnim.AnimationName = string.Empty;
            sparkAnim.AnimationName = hasLevelUp ? "characterLevel" : "character";
            GeneralUtils.ToggleGameObject(sparkAnim.gameObject, true);

            // Show number gained.
            GeneralUtils.ToggleGameObject(gainText.gameObject, true);

            HOTween.To(gainText.transform, 1.75f, new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", new Vector3(gainText.transform.localPosition.x, gainText.transform.localPosition.y + 10f, gainText.transform.localPosition.z))
                );
            // The fade starts after 1 s and lasts 0.75 s, so it ends together with the 1.75 s
            // rise.
            HOTween.To(gainText, 0.75f, new TweenParms()
                .AutoKill(true)
                .Prop("color", new Color(gainText.color.r, gainText.color.g, gainText.color.b, 0f))
                .Delay(1f)
                );

            // Show pop up and fade.
            Sequence sequence = new Sequence(new SequenceParms()
                .AutoKill(true)
                );
            sequence.Append(HOTween.To(gainText.transform, 0.15f, new TweenParms()
                .AutoKill(true)
                .Prop("localScale", new Vector3(1.25f, 1.25f, 1f))
                ));
            sequence.Append(HOTween.To(gainText.transform, 0.15f, new TweenParms()
                .AutoKill(true)
                .Prop("localScale", new Vector3(1f, 1f, 1f))
                ));
            sequence.Play();

            // Play bar.
            heroInterface.experienceBar.PlayExperience(RewardHero.XPFillSpeed);
            BanditsSingleton<AudioHelper>.Instance.PlayAudioWithTracking("ui_xp_filling_up");
        }
            // Skip duel.
        else
        {
            // An inactive hero or zero experience skips the reward animation entirely.
            BanditsSingleton<DuelOverLayer>.Instance.OnPlaySkip();
        }
    }

    private void OnMyExpFill()
    {
        // On higher exp fills, move the hero health bar if we leveled up and are campaign.
        if (hasLevelUp && BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.Campaign && CurrentHealth > 0)
        {
            var metaHero = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);
            maxHealth = metaHero.Health(heroProfile);

            // Move health bar.
            HOTween.To(this, RewardHero.XPFillSpeed, new TweenParms()
                .AutoKill(true)
                .Prop("CurrentHealth", maxHealth)
                .OnUpdate(OnHealthBarUpdate)
                );

            // Reset level up variable.
            hasLevelUp = false;
        }
    }

    private void OnMyExpComplete()
    {
        // Call experience completion if it is set.
        OnExpComplete?.Invoke();

        // Stop audio.
        BanditsSingleton<AudioHelper>.Instance.StopAudioWithTracking("ui_xp_filling_up");
    }

    public void JumpToFinish()
    {
        // Kill tweens.
        HOTween.Kill(gainText.transform);
        HOTween.Kill(gainText);
        // Tweens are killed by their target, which stops the health tweens started on this object
        // before the final values are written.
        HOTween.Kill(this);

        // Jump to end result.
        GeneralUtils.ToggleGameObject(sparkAnim.gameObject, false);
        GeneralUtils.ToggleGameObject(gainText.gameObject, false);

        // Remove any left over particles.
        Attractor.RemoveAll();

        // Values set if we don't skip, so need to check.
        if (heroProfile != null)
        {
            // Adjust experience bar.
            heroInterface.experienceBar.SetData(heroProfile);

            // Adjust health bar.
            var metaHero = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);
            maxHealth = metaHero.Health(heroProfile);
            // endHealth is only computed on the campaign path of SetData.
            Health.clipTopRight = new Vector2((float)endHealth / (float)maxHealth, 1f);
            HealthText.text = endHealth.ToString() + "/" + maxHealth.ToString();
        }
    }
}
