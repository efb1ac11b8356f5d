/*
 * Fills the theater popup each time it opens. It first brings the player's theater reset state up
 * to date, then writes the description and bonus counters, lays out one item per theater reward,
 * and draws the progress bar toward the bar reward. Player counts come from PlayerManager, the
 * reward list from TheaterDataManager and the bar's goal from a GeneralDataManager setting. Init
 * freezes the mayor animation once it loads, and ToggleSelection swaps between the selection view
 * and the error view.
 */
using DisableLogging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UnityEngine;

public class TheaterPopup : PopupSingleton<TheaterPopup>
{
    [SerializeField]
    private GameObject selectionRoot;
    [SerializeField]
    private GameObject errorRoot;

    [SerializeField]
    private TMPro.TextMeshPro theaterDescription;
    [SerializeField]
    private TMPro.TextMeshPro timeRemaining;
    [SerializeField]
    private TMPro.TextMeshPro bonusesRemaining;

    [SerializeField]
    private List<TheaterItem> theaterItems;
    [SerializeField]
    private TMPro.TextMeshPro barLabel;
    [SerializeField]
    private IconBox barIconBox;
    [SerializeField]
    private tk2dClippedSprite barFill;

    [SerializeField]
    private CharacterAnimation characterAnimation;

    protected override void Init()
    {
        base.Init();
        // Setting timeScale to zero once the character loads holds the front animation on its
        // frame instead of playing it.
        characterAnimation.loadedDelegate += delegate ()
        {
            characterAnimation.FrontAnimation.timeScale = 0.0f;
        };
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void OpenPopup()
    {
        base.OpenPopup();

        // This runs first so the bonus count and reset time read below reflect any reset that is
        // due.
        BanditsSingleton<PlayerManager>.Instance.CheckTheaterReset();

        // Plural text is the default and is swapped for the singular string only when exactly one
        // bonus remains; zero keeps the plural text but colors the number red.
        string bonusesRemainingText = I2.Loc.ScriptLocalization.Get("Town/TheaterBonusesRemainingPlural", false);
        if (BanditsSingleton<PlayerManager>.Instance.TheaterBonusesRemaining == 0)
        {
            theaterDescription.text = I2.Loc.ScriptLocalization.Get("Town/TheaterDescriptionWithoutBonus", false);
            bonusesRemainingText = bonusesRemainingText.Replace("@param(value)", "<color=red>@param(value)</color>");
        }
        else
        {
            theaterDescription.text = I2.Loc.ScriptLocalization.Get("Town/TheaterDescriptionWithBonus", false);
            if (BanditsSingleton<PlayerManager>.Instance.TheaterBonusesRemaining == 1)
            {
                bonusesRemainingText = I2.Loc.ScriptLocalization.Get("Town/TheaterBonusesRemainingSingular", false);
            }
            // The color tag wraps the placeholder before substitution, so only the number is
            // colored, e.g. 2 becomes <color=green>2</color>.
            bonusesRemainingText = bonusesRemainingText.Replace("@param(value)", "<color=green>@param(value)</color>");
        }

        // Remaining time is the reset time minus the current game time, formatted by
        // ConvertToBanditsTime.
        timeRemaining.text = BanditsUtils.ParseStringParam(
            I2.Loc.ScriptLocalization.Get("Town/TheaterMoreBonuses", false),
            "value",
            BanditsUtils.ConvertToBanditsTime(BanditsSingleton<PlayerManager>.Instance.TheaterResetTime - BanditsSingleton<GameManager>.Instance.CurrentTime, true, false)
        );
        bonusesRemaining.text = BanditsUtils.ParseStringParam(bonusesRemainingText, "value", BanditsSingleton<PlayerManager>.Instance.TheaterBonusesRemaining.ToString());

        // i is declared outside the loop because its final value, the reward count, drives both
        // the hiding of unused items and the layout switch.
        int i = 0;
        for (; i < BanditsSingleton<TheaterDataManager>.Instance.ParsedTheater.Count; i++)
        {
            if (i < theaterItems.Count)
            {
                theaterItems[i].SetData(BanditsSingleton<TheaterDataManager>.Instance.ParsedTheater[i]);
            }
            else
            {
                // Rewards beyond the number of items are skipped with a warning and are not shown.
                DisableLogging.Logger.LogWarning("TheaterPopup::OpenPopup(void): More Theater rewards than what is supported in the popup.");
            }
        }

        // Items after the last reward are hidden, e.g. with two rewards and three items only item
        // 2 is hidden.
        for (int j = i; j < theaterItems.Count; j++)
        {
            theaterItems[j].gameObject.SetActive(false);
        }

        // Items are centered with 108-unit spacing: one at 0, two at -54 and 54, three at -108, 0
        // and 108. Any other count, including zero or more rewards than items, leaves the
        // positions unchanged.
        switch (i)
        {
            case 1:
                theaterItems[0].transform.SetLocalX(0.0f);
                break;
            case 2:
                theaterItems[0].transform.SetLocalX(-54.0f);
                theaterItems[1].transform.SetLocalX(54.0f);
                break;
            case 3:
                theaterItems[0].transform.SetLocalX(-108.0f);
                theaterItems[1].transform.SetLocalX(0.0f);
                theaterItems[2].transform.SetLocalX(108.0f);
                break;
        }

        RewardDataManager.RewardData rewardData = BanditsSingleton<TheaterDataManager>.Instance.BarReward;
        if (rewardData == null)
        {
            DisableLogging.Logger.LogWarning("TheaterPopup::OpenPopup(void): Invalid bar reward.");
        } else {
            int barMax = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TheaterRequirement"));
            // barMax is the TheaterRequirement goal, and the label shows how many bonuses are
            // still needed, e.g. a goal of 10 with 7 collected gives 3.
            int barRemainingValue = barMax - BanditsSingleton<PlayerManager>.Instance.TheaterBonusesToGoal;

            string barLabelString = null;
            if (barRemainingValue == 1)
            {
                barLabelString = I2.Loc.ScriptLocalization.Get("Town/TheaterBarSingular", false);
            }
            else
            {
                barLabelString = I2.Loc.ScriptLocalization.Get("Town/TheaterBarPlural", false);
            }

            barLabelString = BanditsUtils.ParseStringParam(barLabelString, "value", barRemainingValue.ToString());
            barLabelString = BanditsUtils.ParseStringParam(barLabelString, "reward", rewardData.LocalizedName);

            barLabel.text = barLabelString;
            barIconBox.SetData(rewardData, false, 0, BanditsUtils.IconType.Medium);
            // Fill width is collected over goal, so 7 of 10 clips the sprite to 0.7 of its width.
            barFill.clipTopRight = new Vector2((1.0f * BanditsSingleton<PlayerManager>.Instance.TheaterBonusesToGoal) / barMax, 1.0f);
        }

        characterAnimation.SpawnCharacterAnimation("Mayor", "mayor1", "idleThinking");

        // Opening always starts on the selection view with the error view hidden.
        ToggleSelection(true);
    }

    /// <summary>
    /// Shows selectionRoot when toggle is true and errorRoot when it is false, so the two views are
    /// never both active.
    /// </summary>
    public void ToggleSelection(bool toggle)
    {
        selectionRoot.gameObject.SetActive(toggle);
        errorRoot.gameObject.SetActive(!toggle);
    }
}
