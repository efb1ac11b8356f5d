/*
 * Pre-duel screen that shows the player's attacking team beside the chosen opponent's team, lets
 * the player pick at most one of three PvP bonuses, and then starts the duel. SetData must run
 * before the toggles, because it clears the three bonus flags on the shared GameManager and
 * restores full saturation on every bonus button. The toggles write those flags, or open the
 * resource purchase popup when the player holds no tokens. Entering the duel spends one token only
 * if a flag is set. While the popup is open, the player team is redrawn each time the Heroes
 * screen closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BonusesPopup : WoodPopup
{
    public OpponentTeam PlayerTeam;

    public OpponentTeam OpponentTeam;

    public BaseButton HealthBonus;
    public BaseButton AimBonus;
    public BaseButton EnergyBonus;
    public BaseButton DuelButton;

    /// <summary>
    /// Refreshed when the popup is set up and again after the resource purchase popup closes.
    /// </summary>
    [SerializeField]
    private List<BonusButton> bonusButtons;

    protected override void Awake()
    {
        base.Awake();
    }

    public void SetData(string opponentName, List<HeroProfile> opponentHeroes)
    {
        // Runs first so the Duel button's enabled state matches the current roster before anything
        // else is shown.
        RefreshPlayerTeam();
        OpponentTeam.SetData(opponentName, opponentHeroes);

        // Each tooltip description fills the named placeholder in the localized text with the
        // value stored under the matching general-data key.
        string bonusHealthDesc = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Town.PvPBonusHealthDesc, "health", BanditsSingleton<GeneralDataManager>.Instance.FindValue("PvPBonusHealth"));
        HealthBonus.GetComponent<TooltipHandler>().SetData(I2.Loc.ScriptLocalization.Town.PvPBonusHealthName, bonusHealthDesc);

        string bonusAimDesc = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Town.PvPBonusAimDesc, "aim", BanditsSingleton<GeneralDataManager>.Instance.FindValue("PvPBonusAim"));
        AimBonus.GetComponent<TooltipHandler>().SetData(I2.Loc.ScriptLocalization.Town.PvPBonusAimName, bonusAimDesc);

        string bonusEnergyDesc = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Town.PvPBonusEnergyDesc, "energy", BanditsSingleton<GeneralDataManager>.Instance.FindValue("PvPBonusEnergy"));
        EnergyBonus.GetComponent<TooltipHandler>().SetData(I2.Loc.ScriptLocalization.Town.PvPBonusEnergyName, bonusEnergyDesc);

        // A previous visit may have left some buttons dimmed to 0.1, so every button starts at
        // full saturation here.
        GeneralUtils.SetMaterialFloat(HealthBonus.gameObject, "_Sat", 1f, true);
        GeneralUtils.SetMaterialFloat(AimBonus.gameObject, "_Sat", 1f, true);
        GeneralUtils.SetMaterialFloat(EnergyBonus.gameObject, "_Sat", 1f, true);

        // The flags live on GameManager and outlast the popup, so each fresh setup starts with no
        // bonus chosen.
        BanditsSingleton<GameManager>.Instance.PvPBonusHealth = false;
        BanditsSingleton<GameManager>.Instance.PvPBonusAim = false;
        BanditsSingleton<GameManager>.Instance.PvPBonusEnergy = false;

        // Removing before adding keeps exactly one subscription even if SetData runs again without
        // ClosePopup in between; in C#, removing a handler that is not attached does nothing.
        BanditsSingleton<Heroes>.Instance.OnClose -= RefreshPlayerTeam;
        BanditsSingleton<Heroes>.Instance.OnClose += RefreshPlayerTeam;
        RefreshBonusButtons();
    }

    private void RefreshPlayerTeam()
    {
        // The Duel button is enabled only when OpponentTeam.SetData reports that every profile
        // placed into a slot was valid.
        DuelButton.Enabled = PlayerTeam.SetData("Your Team", BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers.ToList());
    }

    /// <summary>
    /// With zero tokens no flag changes; the method instead listens for the purchase popup to close
    /// and opens it with a quantity of 1. Otherwise it flips the health flag and clears the other
    /// two, so at most one bonus is ever true.
    /// </summary>
    public void ToggleHealthBonus()
    {
        if (BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.TokenID) == 0)
        {
            BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose += HandleMoreResourcesClose;
            BanditsSingleton<MoreResourcesPopup>.Instance.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.TokenID), 1);
            BanditsSingleton<MoreResourcesPopup>.Instance.OpenWoodPopup();
            return;
        }
        BanditsSingleton<GameManager>.Instance.PvPBonusHealth = !BanditsSingleton<GameManager>.Instance.PvPBonusHealth;
        BanditsSingleton<GameManager>.Instance.PvPBonusAim = false;
        BanditsSingleton<GameManager>.Instance.PvPBonusEnergy = false;

        // The chosen button stays at 1 and the others dim only while the bonus is on: turning
        // health on sets aim and energy to 0.1, and pressing again sets all three back to 1.
        GeneralUtils.SetMaterialFloat(HealthBonus.gameObject, "_Sat", 1f, true);
        GeneralUtils.SetMaterialFloat(AimBonus.gameObject, "_Sat", !BanditsSingleton<GameManager>.Instance.PvPBonusHealth ? 1f : 0.1f, true);
        GeneralUtils.SetMaterialFloat(EnergyBonus.gameObject, "_Sat", !BanditsSingleton<GameManager>.Instance.PvPBonusHealth ? 1f : 0.1f, true);
    }

    /// <summary>
    /// Same flow as ToggleHealthBonus, with aim as the flipped flag and the other two buttons
    /// dimmed while it is on.
    /// </summary>
    public void ToggleAimBonus()
    {
        if (BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.TokenID) == 0)
        {
            BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose += HandleMoreResourcesClose;
            BanditsSingleton<MoreResourcesPopup>.Instance.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.TokenID), 1);
            BanditsSingleton<MoreResourcesPopup>.Instance.OpenWoodPopup();
            return;
        }
        BanditsSingleton<GameManager>.Instance.PvPBonusHealth = false;
        BanditsSingleton<GameManager>.Instance.PvPBonusAim = !BanditsSingleton<GameManager>.Instance.PvPBonusAim;
        BanditsSingleton<GameManager>.Instance.PvPBonusEnergy = false;

        GeneralUtils.SetMaterialFloat(HealthBonus.gameObject, "_Sat", !BanditsSingleton<GameManager>.Instance.PvPBonusAim ? 1f : 0.1f, true);
        GeneralUtils.SetMaterialFloat(AimBonus.gameObject, "_Sat", 1f, true);
        GeneralUtils.SetMaterialFloat(EnergyBonus.gameObject, "_Sat", !BanditsSingleton<GameManager>.Instance.PvPBonusAim ? 1f : 0.1f, true);
    }

    /// <summary>
    /// Same flow as ToggleHealthBonus, with energy as the flipped flag.
    /// </summary>
    public void ToggleEnergyBonus()
    {
        if (BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.TokenID) == 0)
        {
            BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose += HandleMoreResourcesClose;
            BanditsSingleton<MoreResourcesPopup>.Instance.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.TokenID), 1);
            BanditsSingleton<MoreResourcesPopup>.Instance.OpenWoodPopup();
            return;
        }
        BanditsSingleton<GameManager>.Instance.PvPBonusHealth = false;
        BanditsSingleton<GameManager>.Instance.PvPBonusAim = false;
        BanditsSingleton<GameManager>.Instance.PvPBonusEnergy = !BanditsSingleton<GameManager>.Instance.PvPBonusEnergy;

        GeneralUtils.SetMaterialFloat(HealthBonus.gameObject, "_Sat", !BanditsSingleton<GameManager>.Instance.PvPBonusEnergy ? 1f : 0.1f, true);
        GeneralUtils.SetMaterialFloat(AimBonus.gameObject, "_Sat", !BanditsSingleton<GameManager>.Instance.PvPBonusEnergy ? 1f : 0.1f, true);
        GeneralUtils.SetMaterialFloat(EnergyBonus.gameObject, "_Sat", 1f, true);
    }

    /// <summary>
    /// Closes both this popup and the current town menu before starting the duel.
    /// </summary>
    private void OnEnterDuelClick()
    {
        ClosePopup();
        BanditsSingleton<TownUIManager>.Instance.CloseCurrentMenu();

        // One token is deducted only when a bonus was chosen; duels without a bonus cost nothing.
        if (BanditsSingleton<GameManager>.Instance.PvPBonusHealth ||
            BanditsSingleton<GameManager>.Instance.PvPBonusAim ||
            BanditsSingleton<GameManager>.Instance.PvPBonusEnergy)
        {
            PlayerManager.TransactionRecord transactionData = new PlayerManager.TransactionRecord("Use Token", "Bonuses Popup", PlayerManager.TransactionRecord.AcquireType.Earned, true);
            BanditsSingleton<PlayerManager>.Instance.AddResource(BanditsSingleton<ResourceDataManager>.Instance.TokenID, -1, transactionData, "PvP Bonus", OverflowType.Inbox);
        }

        // The streak is copied into PreviousStreak before it is zeroed; reversing these lines
        // would store 0.
        BanditsSingleton<GameManager>.Instance.PreviousStreak = BanditsSingleton<PlayerManager>.Instance.CurrentStreak;
        BanditsSingleton<PlayerManager>.Instance.CurrentStreak = 0;
        BanditsSingleton<GameManager>.Instance.StartPvPDuel();
    }

    /// <summary>
    /// Detaches itself so that each subscription added by a toggle fires only once.
    /// </summary>
    private void HandleMoreResourcesClose()
    {
        BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose -= HandleMoreResourcesClose;
        RefreshBonusButtons();
    }

    private void RefreshBonusButtons()
    {
        for (int i = 0; i < bonusButtons.Count; i++)
        {
            bonusButtons[i].RefreshData();
        }
    }

    /// <summary>
    /// Drops the Heroes subscription so roster changes made after closing no longer redraw this
    /// team.
    /// </summary>
    public override void ClosePopup()
    {
        base.ClosePopup();
        BanditsSingleton<Heroes>.Instance.OnClose -= RefreshPlayerTeam;
    }
}
