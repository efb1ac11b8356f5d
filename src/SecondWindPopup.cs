/// <summary>
/// Offers a duel second chance at a price of one item, whose ID comes from
/// ItemDataManager.SecondWindID, while listing the treasures collected so far. Init finds the
/// treasures and spend-button children by path and subscribes to the wood popup's close event and
/// the button's success event. OnDestroy undoes both subscriptions. Opening the popup fills the
/// treasures and sets the button's item. When the resource popup closes, the button is set again. A
/// successful spend records the transaction, closes the popup and calls
/// DuelManager.ActivateSecondChance.
/// </summary>
public class SecondWindPopup : PopupSingleton<SecondWindPopup>
{
    private CollectedTreasures collectedTreasures;
    private ResourcesSpendButton spendButton;

    protected override void Init()
    {
        base.Init();
        AssignComponents();

        BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose += HandleMoreResourcesClose;

        spendButton.OnClickSuccess += HandleClickSuccess;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (BanditsSingleton<MoreResourcesPopup>.Initialized == true)
        {
            BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose -= HandleMoreResourcesClose;
        }

        spendButton.OnClickSuccess -= HandleClickSuccess;
    }

    private void AssignComponents()
    {
        if (collectedTreasures == null)
        {
            collectedTreasures = GeneralUtils.FindComponentInChild<CollectedTreasures>(gameObject, "Background/Content/Anchor/CollectedTreasures");
        }

        if (spendButton == null)
        {
            spendButton = GeneralUtils.FindComponentInChild<ResourcesSpendButton>(gameObject, "Background/Content/Anchor/YesButton");
        }
    }

    public override void OpenPopup()
    {
        base.OpenPopup();
        collectedTreasures.SetData();
        RefreshData();
    }

    private void RefreshData()
    {
        spendButton.SetData(BanditsSingleton<ItemDataManager>.Instance.FindItem(BanditsSingleton<ItemDataManager>.Instance.SecondWindID), 1);
    }

    private void HandleNoClick()
    {
        ClosePopup();
        BanditsSingleton<DuelUIManager>.Instance.ShowDuelOverLayer(false);
    }

    private void HandleClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        transactionRecord.SetData("Use Item", "Second Wind Popup", PlayerManager.TransactionRecord.AcquireType.Earned);
        transactionRecord.Send(true);

        ActivateSecondChance();
    }

    private void HandleMoreResourcesClose()
    {
        RefreshData();
    }

    private void ActivateSecondChance()
    {
        ClosePopup();
        BanditsSingleton<DuelManager>.Instance.ActivateSecondChance();
    }
}
