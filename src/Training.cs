/*
 * Displays one hero stat row in the training screen: a row of slot sprites, the stat's value and a
 * train button. SetData stores the selected hero and calls RefreshData. RefreshData reads the
 * stat's caps from the data managers, fills the slots, sets or animates the shown value and
 * enables the button. HandleTrainingClick uses the trainingValue and activeSlots cached by the
 * last refresh to raise either the success or the fail event. SetData must run before RefreshData
 * or a click, because both depend on heroProfile.
 */
using Holoville.HOTween;

using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;

public class Training : BanditsBehaviour
{
    public enum Type
    {
        Health,
        Attack,
        Defense,
        MaxLevel,
        Speed,
        Aim
    }

    const int MaximumTrainingSlots = 10;

    public event TrainingDelegate OnTrainingClickSuccess;
    public event TrainingDelegate OnTrainingClickFail;

    public Type StatType;
    public List<tk2dSprite> Slots;
    public TextMeshPro StatName;
    public TextMeshPro StatValue;
    public BaseButton Button;
    /// <summary>
    /// Set by RefreshData from the faction's training modifier, then clamped to the rarity cap.
    /// </summary>
    public int activeSlots { get; private set; } // maximum number of slots available
    public int CurrentValue { get; set; }

    private HeroProfile heroProfile; // the hero currently selected
    /// <summary>
    /// How many times this stat has been trained, cached by RefreshData for HandleTrainingClick.
    /// </summary>
    private int trainingValue;
    /// <summary>
    /// Text handed to listeners: a percentage for most stats, the raw config string for MaxLevel.
    /// </summary>
    private string statIncrease;

    /// <summary>
    /// Listeners receive the row itself, its unlocked slot count, the stat label text and the
    /// increase text.
    /// </summary>
    public delegate void TrainingDelegate(Training training, int activeSlots, string statName, string statIncrease);

    public void SetData(HeroProfile heroProfile)
    {
        this.heroProfile = heroProfile;

        RefreshData(false);
    }

    public void RefreshData(bool withTween)
    {
        CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);

        // The cap depends on rarity, read from the "TrainingCap" key plus the rarity; Int32.Parse
        // throws if that value is not an integer.
        int maximumSlot = Int32.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingCap" + heroData.ClassData.Rarity));
        BuildingDataManager.BuildingData buildingData = heroData.ClassData.Faction.FactionToBuilding();
        // The building's top upgrade level is also clamped to the rarity cap, so building level 8
        // with cap 5 gives 5.
        int maximumSlotFromBuilding = Int32.Parse(BanditsSingleton<BuildingDataManager>.Instance.FindMaxUpgrade(buildingData.Type).Params["level"]);

        if (maximumSlotFromBuilding > maximumSlot)
        {
            maximumSlotFromBuilding = maximumSlot;
        }

        // The cast truncates the modifier, so 3.7 gives 3 slots.
        activeSlots = (int)BanditsSingleton<GameModifierDataManager>.Instance.ModifierValue(heroData.ClassData.Faction.ToString() + "Training");

        if (activeSlots > maximumSlot)
        {
            activeSlots = maximumSlot;
        }

        trainingValue = 0;
        int maximumValue = 0;
        switch (StatType)
        {
            case Type.Health:
                trainingValue = heroProfile.HeroTrainingHealth;
                maximumValue = heroData.Health(heroProfile);
                // Invariant culture parses a "." decimal point whatever the device locale;
                // "{0:0%}" multiplies by 100 and rounds, so 0.05 becomes "5%".
                statIncrease = String.Format("{0:0%}", float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingHealthBoost"), CultureInfo.InvariantCulture));
                break;
            case Type.Attack:
                trainingValue = heroProfile.HeroTrainingAttack;
                maximumValue = heroData.Attack(heroProfile);
                statIncrease = String.Format("{0:0%}", float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingAttackBoost"), CultureInfo.InvariantCulture));
                break;
            case Type.Defense:
                trainingValue = heroProfile.HeroTrainingDefense;
                maximumValue = heroData.Defense(heroProfile);
                statIncrease = String.Format("{0:0%}", float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingDefenseBoost"), CultureInfo.InvariantCulture));
                break;
            case Type.MaxLevel:
                trainingValue = heroProfile.HeroTrainingLevel;
                maximumValue = heroProfile.MaxLevel;
                statIncrease = BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingLevelBoost");
                break;
            case Type.Speed:
                trainingValue = heroProfile.HeroTrainingSpeed;
                maximumValue = heroData.DisplaySpeed(heroProfile);
                statIncrease = String.Format("{0:0%}", float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingSpeedBoost"), CultureInfo.InvariantCulture));
                break;
            case Type.Aim:
                trainingValue = heroProfile.HeroTrainingAim;
                maximumValue = heroData.DisplayAim(heroProfile);
                statIncrease = String.Format("{0:0%}", float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TrainingAimBoost"), CultureInfo.InvariantCulture));
                break;
        }

        // The first trainingValue slots are filled, then empty ones in full color up to
        // activeSlots, then grayscale ones up to the building cap, and any others are hidden. With
        // trainingValue 2, activeSlots 4, building cap 6 and 10 slots, this gives 0–1 filled, 2–3
        // empty, 4–5 gray and 6–9 hidden.
        for (int i = 0; i < Slots.Count; i++)
        {
            tk2dSprite tickMark = Slots[i];
            if (i < trainingValue)
            {
                tickMark.gameObject.SetActive(true);
                tickMark.SetSprite(tickMark.GetSpriteIdByName("trainingFill"));
                tickMark.gameObject.SetMaterialFloat("_Sat", 1);
            }
            else if (i < activeSlots)
            {
                tickMark.gameObject.SetActive(true);
                tickMark.SetSprite(tickMark.GetSpriteIdByName("trainingEmpty"));
                tickMark.gameObject.SetMaterialFloat("_Sat", 1);
            }
            // platform upgraded and can sport more training
            else if (i < maximumSlotFromBuilding)
            {
                tickMark.gameObject.SetActive(true);
                tickMark.SetSprite(tickMark.GetSpriteIdByName("trainingEmpty"));
                tickMark.gameObject.SetMaterialFloat("_Sat", 0); // make platform that's not damaged, grayscale
            }
            else
            {
                tickMark.gameObject.SetActive(false);
            }
        }

        // Kill any running tween on this row first, so that repeated refreshes don't stack two
        // tweens on CurrentValue.
        HOTween.Kill(this);
        if (CurrentValue != maximumValue)
        {
            if (withTween)
            {
                // HOTween finds CurrentValue by its property name string, so renaming the property
                // breaks the tween. HandleStatUpdate writes each step to the text over 0.5
                // seconds.
                HOTween.To(this, 0.5f, new TweenParms()
                    .AutoKill(true)
                    .Prop("CurrentValue", maximumValue)
                    .OnUpdate(HandleStatUpdate));
            }
            else
            {
                CurrentValue = maximumValue;
                StatValue.SetText("{0}", CurrentValue);
            }
        }

        // The button stays enabled until the building cap is reached. A click between activeSlots
        // and that cap raises the fail event instead.
        if (trainingValue >= maximumSlotFromBuilding)
        {
            Button.Enabled = false;
        }
        else
        {
            Button.Enabled = true;
        }
    }

    void HandleStatUpdate(TweenEvent p_callbackData)
    {
        StatValue.SetText("{0}", CurrentValue);
    }

    void HandleTrainingClick()
    {
        // Once training reaches the unlocked slot count, listeners get the fail event; they still
        // get the stat name and increase, so they can explain why.
        if (trainingValue >= activeSlots)
        {
            if (OnTrainingClickFail != null)
            {
                OnTrainingClickFail(this, activeSlots, StatName.text, statIncrease);
            }
        }
        else
        {
            if (OnTrainingClickSuccess != null)
            {
                OnTrainingClickSuccess(this, activeSlots, StatName.text, statIncrease);
            }
        }
    }
}
