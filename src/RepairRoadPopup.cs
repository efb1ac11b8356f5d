/*
 * Offers to clear a road obstacle for a copper cost once the town reaches the obstacle's required
 * level. SetData stores the obstacle, shows the level requirement and sets up the spend button. A
 * successful spend unlocks and saves the obstacle. A failed spend closes the town popups. Opening
 * and closing the popup shows and hides the copper panel.
 */
using UnityEngine;
using I2.Loc;

public class RepairRoadPopup : WoodPopupSingleton<RepairRoadPopup>
{
    public TMPro.TextMeshPro RequireLevel;
    public ResourcesSpendButton Button;

    private Obstacle Obstacle;

    protected override void Init()
    {
        base.Init();

        // These subscriptions are undone one for one in OnDestroy.
        Button.OnClickSuccess += HandleClickSuccess;
        Button.OnClickFail += HandleClickFail;
        this.WoodPopup.OnOpen += HandleOpen;
        this.WoodPopup.OnClose += HandleClose;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Button.OnClickSuccess -= HandleClickSuccess;
        Button.OnClickFail -= HandleClickFail;
        this.WoodPopup.OnOpen -= HandleOpen;
        this.WoodPopup.OnClose -= HandleClose;
    }

    public void SetData(Obstacle obstacle)
    {
        // The obstacle is kept so the success handler knows which one to unlock.
        this.Obstacle = obstacle;

        RequireLevel.text = BanditsUtils.ParseStringParam(ScriptLocalization.Town.RequiresTownLevel, "level", obstacle.ObstacleData.RequireLevel.ToString());
        // The requirement is met when town level is at least the required level. For example, town
        // level 3 against a requirement of 5 shows red text and disables the button.
        bool valid = BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownLevel >= obstacle.ObstacleData.RequireLevel;
        if (valid)
        {
            RequireLevel.color = new Color32(255, 255, 255, 255);
        }
        else
        {
            RequireLevel.color = new Color32(255, 0, 0, 255);
        }
        // The cost comes from the general data value "ObstacleCost". int.Parse throws if that
        // value is not an integer.
        int Cost = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("ObstacleCost"));
        Button.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.CopperID), Cost);
        Button.Enabled = valid;
    }

    private void HandleClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        // Set transaction data
        transactionRecord.SetData("Remove Obstacle", "Repair Road Popup", PlayerManager.TransactionRecord.AcquireType.Earned);
        // Send transaction record
        transactionRecord.Send(true);
        // Remove this obstacle
        BanditsSingleton<PlayerManager>.Instance.SetObstacleUnlock(this.Obstacle.ObstacleData, true);
        // The unlock is saved before the effect plays and the popup closes.
        BanditsSingleton<PlayerManager>.Instance.Save();
        this.Obstacle.PlayUnlockEffect();
        // Close the popup
        CloseWoodPopup();
    }

    void HandleClickFail()
    {
        // Popups are closed only when the town UI manager exists, so this does nothing outside the
        // town.
        if (BanditsSingleton<TownUIManager>.Initialized)
        {
            BanditsSingleton<TownUIManager>.Instance.CloseAllPopups();
        }
    }

    private void HandleOpen()
    {
        // Show copper and gold in currency panel
        BanditsSingleton<CurrencyPanel>.Instance.ShowPanel(BanditsSingleton<ResourceDataManager>.Instance.CopperID, 0);
    }

    private void HandleClose()
    {
        BanditsSingleton<CurrencyPanel>.Instance.HidePanel();
    }
}
