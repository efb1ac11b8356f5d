using UnityEngine;

/// <summary>
/// The editor's shortcut into a campaign region: started in the editor with a zone and region, it opens that
/// region directly (at a story checkpoint, if one is given) instead of the town.
/// </summary>
public class CampaignEditorManager : BanditsSingleton<CampaignEditorManager>
{
    public string Zone;
    public int Region = 1;
    public ZoneDataManager.Mastery Mastery = ZoneDataManager.Mastery.Bronze;
    public string Checkpoint;

    /// <summary>
    /// Sets the game up in the region being edited, once the game data is loaded.
    /// </summary>
    public void LoadCampaign()
    {
        GameManager gameManager = BanditsSingleton<GameManager>.Instance;
        gameManager.Zone = BanditsSingleton<ZoneDataManager>.Instance.FindZone(Zone);
        gameManager.Region = gameManager.Zone.FindRegion(Region);
        gameManager.CurrentMastery = Mastery;
        gameManager.CampaignData = Resources.Load<CampaignScriptableObject>("Campaign/Zones/" + Zone + "/" + CampaignScriptableObject.SectionName(Region));
    }
}
