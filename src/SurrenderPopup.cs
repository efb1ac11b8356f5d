/// <summary>
/// Shows the treasures collected so far when opened, using a component that Init finds once by
/// child path and that OpenPopup relies on. The surrender handler closes the popup, has
/// DuelUIManager run its game-over handling, and then calls ShowDuelOverLayer(false).
/// </summary>
public class SurrenderPopup : PopupSingleton<SurrenderPopup>
{
    private CollectedTreasures collectedTreasures;

    protected override void Init()
    {
        base.Init();
        AssignComponents();
    }

    private void AssignComponents()
    {
        if (collectedTreasures == null)
        {
            collectedTreasures = GeneralUtils.FindComponentInChild<CollectedTreasures>(gameObject, "Background/Content/Anchor/CollectedTreasures");
        }
    }

    public override void OpenPopup()
    {
        base.OpenPopup();
        collectedTreasures.SetData();
    }

    private void HandleSurrenderClick()
    {
        ClosePopup();

        BanditsSingleton<DuelUIManager>.Instance.HandleGameOver();

        BanditsSingleton<DuelUIManager>.Instance.ShowDuelOverLayer(false);
    }
}
