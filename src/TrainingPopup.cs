/*
 * Confirms one training step for a hero. SetData stores the hero and stat, fills the text, prices
 * the step in essence with an equation at the next training level and sets up the spend button. A
 * successful spend raises the matching training counter, saves and closes; a failed spend listens
 * to MoreResourcesPopup, and if that reports a purchase the cost is taken there and the same
 * success path runs. SetData must run before any click, as every handler reads the fields it sets.
 */
using UnityEngine;

using TMPro;

public class TrainingPopup : WoodPopup
{
    public IconBox Icon;
    public TextMeshPro Description;
    public ResourcesSpendButton SpendButton;

    HeroProfile heroProfile;
    Training.Type trainingType;
    /// <summary>
    /// Cost worked out in SetData; HandleGoldSpendForTraining deducts this same amount.
    /// </summary>
    int trainingCost;

    protected override void Awake()
    {
        base.Awake();

        this.transform.localPosition = new Vector3(0, 0, this.transform.localPosition.z);
    }

    protected override void Start()
    {
        base.Start();

        SpendButton.OnClickSuccess += HandleClickSuccess;
        SpendButton.OnClickFail += HandleClickFail;
    }

    void OnDestroy()
    {
        SpendButton.OnClickSuccess -= HandleClickSuccess;
        SpendButton.OnClickFail -= HandleClickFail;
    }

    public void SetData(HeroProfile heroProfile, Training.Type trainingType, string statName, string statIncrease)
    {
        this.heroProfile = heroProfile;
        this.trainingType = trainingType;
        CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);
        Icon.SetData(heroData);

        Description.text = I2.Loc.ScriptLocalization.Get("Town/TrainingDescription");
        Description.text = Description.text.ParseStringParam("stat", statName);
        Description.text = Description.text.ParseStringParam("hero", heroData.ClassData.Character.LocalizedName);
        Description.text = Description.text.ParseStringParam("increase", statIncrease);

        // Current count for the chosen stat; it stays 0 for any type the switch does not list.
        int trainingValue = 0;
        switch (trainingType)
        {
            case Training.Type.Health:
                trainingValue = heroProfile.HeroTrainingHealth;
                break;
            case Training.Type.Attack:
                trainingValue = heroProfile.HeroTrainingAttack;
                break;
            case Training.Type.Defense:
                trainingValue = heroProfile.HeroTrainingDefense;
                break;
            case Training.Type.MaxLevel:
                trainingValue = heroProfile.HeroTrainingLevel;
                break;
            case Training.Type.Aim:
                trainingValue = heroProfile.HeroTrainingAim;
                break;
            case Training.Type.Speed:
                trainingValue = heroProfile.HeroTrainingSpeed;
                break;
        }

        EquationParser parser = null;

        // MaxLevel is priced by its own equation; both are evaluated at the next step, so an
        // Attack trained 3 times prices step 4, and the result is cut to an int by the cast.
        if (trainingType != Training.Type.MaxLevel)

        {
            parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceToTrainingStat");
            
        }
        else
        {
            parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceToTrainingLevel");
        }
        parser.SetParam("level", trainingValue + 1);
        trainingCost = (int)parser.Evaluate();

        SpendButton.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.EssenceID), trainingCost);
    }

    void HandleClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        // The record is labelled before the counter rises and sent only after the profile is
        // saved.
        transactionRecord.SetData("Purchase Training", "Training Popup", PlayerManager.TransactionRecord.AcquireType.Earned);
        switch (trainingType)
        {
            case Training.Type.Health:
                heroProfile.HeroTrainingHealth++;
                break;
            case Training.Type.Attack:
                heroProfile.HeroTrainingAttack++;
                break;
            case Training.Type.Defense:
                heroProfile.HeroTrainingDefense++;
                break;
            case Training.Type.MaxLevel:
                heroProfile.HeroTrainingLevel++;
                break;
            case Training.Type.Aim:
                heroProfile.HeroTrainingAim++;
                break;
            case Training.Type.Speed:
                heroProfile.HeroTrainingSpeed++;
                break;
        }
        BanditsSingleton<SocialDataManager>.Instance.CheckUpgradeHero(heroProfile);
        BanditsSingleton<PlayerManager>.Instance.Save();

        transactionRecord.Send(true);

        // Closing clears heroProfile, so the Heroes refresh comes after the profile work is
        // finished.
        ClosePopup();
        BanditsSingleton<Heroes>.Instance.Refresh();
    }

    public override void ClosePopup()
    {
        base.ClosePopup();
        // Drops the stored hero; SetData has to run again before the next purchase.
        heroProfile = null;
    }

    void HandleClickFail()
    {
        // Removing before adding keeps a single OnSpendSuccess subscription across repeated
        // failures. The popup's own backdrop is hidden until one of the two fail popups closes.
        BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess -= HandleGoldSpendForTraining;
        BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess += HandleGoldSpendForTraining;
        BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose += HandleFailPopupClose;
        BanditsSingleton<NotEnoughStoragePopup>.Instance.WoodPopup.OnClose += HandleFailPopupClose;
        this.backdrop.gameObject.SetActive(false);
    }

    void HandleGoldSpendForTraining()
    {
        BanditsSingleton<MoreResourcesPopup>.Instance.OnSpendSuccess -= HandleGoldSpendForTraining;
        var transactionRecord = new PlayerManager.TransactionRecord(false);
        // A negative amount takes the essence; overflow handling is set to Inbox. The same success
        // path then runs with this record.
        BanditsSingleton<PlayerManager>.Instance.AddResource(
            BanditsSingleton<ResourceDataManager>.Instance.EssenceID, -trainingCost, transactionRecord, "Purchase Training", OverflowType.Inbox);
        HandleClickSuccess(transactionRecord);
    }

    void HandleFailPopupClose()
    {
        // Leaves both close events whichever popup closed, then shows the backdrop again.
        BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose -= HandleFailPopupClose;
        BanditsSingleton<NotEnoughStoragePopup>.Instance.WoodPopup.OnClose -= HandleFailPopupClose;
        this.backdrop.gameObject.SetActive(true);
    }
}
