/*
 * Displays the win streak as filled or empty trophy icons, and labels how many badges the next win
 * pays using the PvPWinStreak config keys.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class WinningStreak : BanditsBehaviour 
{
    // Public Variables
    public List<tk2dSprite> StreakIcons;
    public IconAlignment NextDuelCost;
    public TextMeshPro NextDuelLabel;

	public void SetData(int currentStreak)
    {
        // Clamped to the icon count. A streak of 2 with 3 icons fills two icons and labels the
        // value of PvPWinStreak3; a full streak leaves the label text unchanged.
        currentStreak = Mathf.Clamp(currentStreak, 0, StreakIcons.Count);

        for (int i = 0; i < StreakIcons.Count; ++i)
        {
            if (i < currentStreak)
                StreakIcons[i].SetSprite("trophyStreakFill");
            else
                StreakIcons[i].SetSprite("trophyStreakEmpty");
        }

        if (currentStreak != StreakIcons.Count)
        {
            NextDuelLabel.SetText("{0}" + I2.Loc.ScriptLocalization.Other.WinNextDuel, int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("PvPWinStreak" + (currentStreak + 1))));
        }
        NextDuelCost.Refresh();
    }
}
