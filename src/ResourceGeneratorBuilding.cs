/*
 * Turns a building into a timed producer of one resource kind that stores units up to its own
 * capacity until the player collects them. SetParameters reads capacity and hourly generation from
 * the upgrade data, and Update adds one unit each time enough scaled time has passed.
 * UpdateProfile saves the stored amount and a timestamp, and RefreshFromProfile uses them to award
 * production made while the game was closed or paused. CollectResource moves only what fits under
 * the player's resource cap and leaves the rest stored. For copper, an active CopperGeneration
 * bonus speeds live production and adds extra offline units.
 */
using UnityEngine;
using System.Globalization;

public abstract class ResourceGeneratorBuilding : Building
{
    #region Properties

    /// <summary>
    /// Returns null if the base Profile is not a ResourceGeneratorProfile; the members below
    /// dereference it without a check.
    /// </summary>
    public ResourceGeneratorProfile ResourceGeneratorProfile
    {
        get
        {
            return Profile as ResourceGeneratorProfile;
        }
    }

    /// <summary>
    /// Units stored in the building and not yet collected; kept between 0 and CurrentCapacity by
    /// Update, ManualFill and the cap branch of RefreshFromProfile.
    /// </summary>
    public int CurrentResource {get; protected set;}
    public int CurrentCapacity {get; protected set;}
    /// <summary>
    /// Seconds per unit, set by SetParameters as 3600 divided by the hourly generation.
    /// </summary>
    public float ResourceTime {get; protected set;}
    public float ResourceTimeModifier {get; protected set;}

    public bool AtCapacity
    {
        get
        {
            return CurrentResource >= CurrentCapacity;
        }
    }

    /// <summary>
    /// Seconds of unscaled production left until full. For example, capacity 100, 40 stored and
    /// ResourceTime 30 give 60 * 30 = 1800 seconds, ignoring the bonus, the modifier and any partly
    /// elapsed unit.
    /// </summary>
    public float TimeToFill
    {
        get
        {
            return (CurrentCapacity - CurrentResource) * ResourceTime;
        }
    }

    public abstract int ResourceID {get;}

    #endregion

    #region Constants

    /// <summary>
    /// Fraction of CurrentCapacity that must be stored before the building can be collected or
    /// shows its resource callout.
    /// </summary>
    public const float CalloutThreshold = 0.10f;
    private const float EffectBuffer = 500.0f;


    #endregion

    #region Fields

    /// <summary>
    /// Accumulated scaled seconds toward the next unit; the remainder carries over after each unit.
    /// </summary>
    private float currentTime;
    /// <summary>
    /// Set once SetParameters has read the upgrade data, so ResourceTime is valid before offline
    /// production is recomputed.
    /// </summary>
    private bool parametersSet;
    /// <summary>
    /// Copper bonus as a fraction: an Effect of 50 becomes 0.5, so time runs 1.5 times as fast.
    /// </summary>
    private float bonusEffect;

    #endregion

    #region Events

    public delegate void ResourceTickDelegate ();
    public event ResourceTickDelegate OnResourceTick;

    #endregion

    #region Unity Methods

    /// <summary>
    /// HandleBonusChange runs even without the subscription, so bonusEffect starts from the current
    /// bonus state.
    /// </summary>
    protected override void Start ()
    {
        base.Start ();

        // Update bonuses
        if (BanditsSingleton<PlayerManager>.Initialized == true)
        {
            BanditsSingleton<PlayerManager>.Instance.OnBonusChange += HandleBonusChange;
        }
        HandleBonusChange ();
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();

        if (BanditsSingleton<PlayerManager>.Initialized == true)
        {
            BanditsSingleton<PlayerManager>.Instance.OnBonusChange -= HandleBonusChange;
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// While the bonus is active, this schedules itself to run again when the bonus ends. That
    /// later run finds the bonus inactive and resets bonusEffect to 0. For example, a Duration of
    /// 3600 that started 600 seconds ago schedules the next run in 3000 seconds. Buildings for
    /// resources other than copper keep bonusEffect at 0.
    /// </summary>
    private void HandleBonusChange ()
    {
        if (ResourceID == BanditsSingleton<ResourceDataManager>.Instance.CopperID)
        {
            // Copper bonus
            BonusDataManager.BonusData copperBonus = BanditsSingleton<BonusDataManager>.Instance.FindBonus ("CopperGeneration");
            if (copperBonus == null)
            {
                DisableLogging.Logger.LogWarning ("ResourceGeneratorBuilding::HandleBonusChange(void): Could not find CopperGeneration bonus.");
            }
            else
            {
                // Check if the copper bonus is active
                if (BanditsSingleton<PlayerManager>.Instance.IsBonusActive (copperBonus.ID) == true)
                {
                    bonusEffect = copperBonus.Effect / 100.0f;

                    Invoke ("HandleBonusChange", copperBonus.Duration - (BanditsSingleton<GameManager>.Instance.CurrentTime - BanditsSingleton<PlayerManager>.Instance.FindBonusTime (copperBonus.ID)));
                }
                else
                {
                    // Bonus is not active
                    bonusEffect = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// Adds at most one unit per frame, so a long frame does not produce several units at once.
    /// Production pauses while the base class reports IsWorking.
    /// </summary>
    private void Update ()
    {
        if (AtCapacity == false && IsWorking == false)
        {
            // Every ResourceTime seconds we get more resource
            currentTime += Time.deltaTime * ResourceTimeModifier * (1.0f + bonusEffect);
            // The leftover is kept: with ResourceTime 30 and currentTime 31.2, the next unit
            // starts at 1.2.
            if (currentTime >= ResourceTime)
            {
                // Wrap extra time
                currentTime -= ResourceTime;

                // Gain some resource
                CurrentResource ++;

                // Invoke event
                if (OnResourceTick != null)
                {
                    OnResourceTick.Invoke ();
                }

                // Check if we have hit our cap
                if (AtCapacity == true)
                {
                    // Stop time
                    currentTime = 0.0f;
                }

                // Update information
                RefreshCallout ();
            }
        }
    }

    /// <summary>
    /// On resume, offline production is recomputed from the saved timestamp. The parametersSet
    /// check keeps a zero ResourceTime out of the division.
    /// </summary>
    private void OnApplicationPause (bool pauseStatus)
    {
        if (parametersSet == true && pauseStatus == false)
        {
            RefreshFromProfile ();
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Awards only what fits under the player's cap for this resource. For example, a cap of 1000
    /// with 980 held gives remainingSpace 20, so 50 stored yields 20 and the building keeps 30.
    /// </summary>
    public void CollectResource ()
    {
        // Compute the amount to collect
        ResourceDataManager.ResourceData resourceData = BanditsSingleton<ResourceDataManager>.Instance.FindResource (ResourceID);
        int remainingSpace = resourceData.Capacity - BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity (ResourceID);
        int amount = 0;
        // Read before anything is added, so the storage-full notice reflects the player's state at
        // the moment of the click.
        bool isFull = IsFull ();

        // Add resources (ONLY AWARD WHAT CAN FIT)
        PlayerManager.TransactionRecord transaction = new PlayerManager.TransactionRecord ("Collect Resource", BuildingData.Type, PlayerManager.TransactionRecord.AcquireType.Earned, true);
        // The player's AddResource is told to overflow to the inbox. However, this branch already
        // limits the amount to the remaining space.
        if (CurrentResource > remainingSpace)
        {
            amount = remainingSpace;

            // Only add if we have a amount to add
            if (amount > 0)
            {
                BanditsSingleton<PlayerManager>.Instance.AddResource (ResourceID, remainingSpace, transaction, "Collect Resource", OverflowType.Inbox);
            }

            // Remove from the current count
            CurrentResource -= remainingSpace;
        }
        else
        {
            amount = CurrentResource;

            // Only add if we have a amount to add
            if (amount > 0)
            {
                BanditsSingleton<PlayerManager>.Instance.AddResource (ResourceID, CurrentResource, transaction, "Collect Resource", OverflowType.Inbox);
            }

            CurrentResource = 0;
        }

        // Do we have some resource to collect?
        if (amount > 0)
        {
            // Copper?
            if (ResourceID == BanditsSingleton<ResourceDataManager>.Instance.CopperID)
            {
                S13Audio.AudioManager.Instance.PlayAudio ("ui_resource_copper_collect");
            }

            // Do we have a notice?
            NoticeText.text = "+" + amount + " " + BanditsSingleton<ResourceDataManager>.Instance.FindResource (ResourceID).LocalizedName;
            Notice.StartEffect ();
        }
        // Is our capacity full?
        else if (isFull == true)
        {
            // Show the storage full notice
            NoticeText.text = I2.Loc.ScriptLocalization.Town.StorageFull;
            Notice.StartEffect ();
        }

        // Update profile data
        UpdateProfile ();

        // Update the callout
        RefreshCallout ();
    }

    /// <summary>
    /// Warns when the building is opened with enough stored to collect but nowhere to put it.
    /// </summary>
    protected override void HandleBuildingOpened ()
    {
        base.HandleBuildingOpened ();

        // Check if we have passed our threshold and our storage is full
        if (PassedThreshold () == true && IsFull () == true)
        {
            // Show the storage full notice
            NoticeText.text = I2.Loc.ScriptLocalization.Town.StorageFull;
            Notice.StartEffect ();
        }
    }

    public bool IsFull ()
    {
        ResourceDataManager.ResourceData resourceData = BanditsSingleton<ResourceDataManager>.Instance.FindResource (ResourceID);
        return (BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity (ResourceID) >= resourceData.Capacity);
    }

    /// <summary>
    /// Uses the same test as Collect, so a building that can be clicked always collects when
    /// Collect is called.
    /// </summary>
    public override bool CanClick ()
    {
        return PassedThreshold () == true && IsFull () == false;
    }

    public override bool Collect ()
    {
        if (PassedThreshold () == true && IsFull () == false)
        {
            CollectResource ();
            return true;
        }

        return false;
    }

    /// <summary>
    /// The resource icon is shown only when the base class does not already need its callout arrow.
    /// The base result is returned unchanged.
    /// </summary>
    public override bool RefreshCallout ()
    {
        bool needsCalloutArrow = base.RefreshCallout ();
        if (needsCalloutArrow == false)
        {
            if (PassedThreshold () == true)
            {
                // Show the callout
                ResourceDataManager.ResourceData resourceData = BanditsSingleton<ResourceDataManager>.Instance.FindResource (ResourceID);
                resourceData.SetIcon (BuildingInterface.CalloutIcon, BanditsUtils.IconType.Medium);
                BuildingInterface.ShowCallout (null);
            }
        }
        return needsCalloutArrow;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// SetParameters must run first: RefreshFromProfile divides by ResourceTime and compares
    /// against CurrentCapacity.
    /// </summary>
    protected override void LoadFromProfile ()
    {
        base.LoadFromProfile ();

        // Set parans
        SetParameters ();

        RefreshFromProfile ();
    }

    protected override void HandleUpgradeStart ()
    {
        base.HandleUpgradeStart ();

        // Update profile data
        UpdateProfile ();
    }

    protected override void HandleUpgradeComplete ()
    {
        base.HandleUpgradeComplete ();

        // Update params
        SetParameters ();

        // Update profile data
        UpdateProfile ();
    }

    /// <summary>
    /// A Time of 0 or a rank of 0 means nothing has been built or saved yet, so only saving and the
    /// callout run. A saved Time in the future, set from WorkRemaining, leaves extraTime at 0.
    /// </summary>
    private void RefreshFromProfile ()
    {
        // Check if we have been built
        if (ResourceGeneratorProfile.BuildingRank > 0 && ResourceGeneratorProfile.Time > 0.0f)
        {
            // Compute additons
            int additions;
            int extraTime = 0;
            if (ResourceGeneratorProfile.Time < BanditsSingleton<GameManager>.Instance.CurrentTime)
            {
                // Add the saved amount
                extraTime = BanditsSingleton<GameManager>.Instance.CurrentTime - ResourceGeneratorProfile.Time;
            }

            // Partial units are dropped: 95 seconds at 30 seconds each gives 3.
            additions = (int)(extraTime / ResourceTime);
            // If the offline units would overflow the space left, the amount is set straight to
            // capacity and the copper bonus is skipped.
            if (additions > (CurrentCapacity - ResourceGeneratorProfile.Amount))
            {
                // Set the current to the max
                CurrentResource = CurrentCapacity;
            }
            else
            {
                int copperBonus = 0;
                if (ResourceID == BanditsSingleton<ResourceDataManager>.Instance.CopperID)
                {
                    // Copper bonus
                    BonusDataManager.BonusData copperBonusData = BanditsSingleton<BonusDataManager>.Instance.FindBonus ("CopperGeneration");
                    if (copperBonusData == null)
                    {
                        DisableLogging.Logger.LogWarning ("ResourceGeneratorBuilding::RefreshFromProfile(void): Could not find CopperGeneration bonus.");
                    }
                    else if (BanditsSingleton<PlayerManager>.Instance.IsBonusActive (copperBonusData.ID) == true || ResourceGeneratorProfile.Time < BanditsSingleton<PlayerManager>.Instance.FindBonusTime (copperBonusData.ID))
                    {
                        // Bonus was active at this time 
                        int bonusStart = Mathf.Max (ResourceGeneratorProfile.Time, BanditsSingleton<PlayerManager>.Instance.FindBonusTime (copperBonusData.ID));
                        int copperEffectTime = Mathf.Clamp (BanditsSingleton<GameManager>.Instance.CurrentTime - bonusStart, 0, copperBonusData.Duration);
                        copperBonus = (int)(copperEffectTime / ResourceTime * (copperBonusData.Effect / 100.0f));
                    }
                }

                // Set the new amount
                CurrentResource = ResourceGeneratorProfile.Amount + additions + copperBonus;
            }
        }

        // Refresh
        UpdateProfile ();
        RefreshCallout ();
    }

    /// <summary>
    /// Without upgrade data, capacity and timing keep their previous values and parametersSet is
    /// not changed. Params must hold "capacity" and "generation"; a missing key or bad text throws.
    /// </summary>
    protected virtual void SetParameters ()
    {
        if (UpgradeData == null)
        {
            // No upgrade data
            return;
        }

        CurrentCapacity = int.Parse (UpgradeData.Params["capacity"]);
        // Parsed with the invariant culture, so "1.5" reads the same in every locale. A generation
        // of 120 per hour gives ResourceTime 30.
        float generation = float.Parse (UpgradeData.Params["generation"], CultureInfo.InvariantCulture);
        ResourceTime = 3600.0f / generation;
        ResourceTimeModifier = 1.0f;

        parametersSet = true;
    }

    /// <summary>
    /// Each call writes player data to storage, so every collection, upgrade step and refresh
    /// causes a save.
    /// </summary>
    private void UpdateProfile ()
    {
        // Save current amount
        ResourceGeneratorProfile.Amount = CurrentResource;

        // Save the future time
        ResourceGeneratorProfile.Time = BanditsSingleton<GameManager>.Instance.CurrentTime + WorkRemaining;

        // Save player data
        BanditsSingleton<PlayerManager>.Instance.Save ();
    }

    /// <summary>
    /// With capacity 50, 5 stored gives 0.10 and passes, while 4 gives 0.08 and fails. Zero stored
    /// with zero capacity gives NaN, which fails.
    /// </summary>
    private bool PassedThreshold ()
    {
        return (float)CurrentResource / (float)CurrentCapacity >= CalloutThreshold;
    }

    #endregion
    #region Public Methods

    /// <summary>
    /// Clamped to the range from 0 to CurrentCapacity, so 150 with capacity 100 stores 100. This
    /// neither raises OnResourceTick nor saves the profile.
    /// </summary>
    public void ManualFill (int newResource)
    {
        // Set the current resource
        CurrentResource = Mathf.Clamp (newResource, 0, CurrentCapacity);

        // Check if we have hit our cap
        if (AtCapacity == true)
        {
            // Stop time
            currentTime = 0.0f;
        }

        // Update information
        RefreshCallout ();
    }

    #endregion
}
