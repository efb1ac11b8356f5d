/// <summary>
/// Sets name and description from mount data, counts one request and refits the box; null data
/// changes nothing.
/// </summary>
public class MountTooltip : BaseTooltip<MountTooltip>
{
    public TMPro.TextMeshPro Name;

    public void SetData(MountDataManager.MountData mountData)
    {
        if (mountData == null)
        {
            return;
        }

        Name.text = mountData.LocalizedName;
        Description.text = mountData.LocalizedDescription;

        itemCounts++;
        Description.ForceMeshUpdate();
        RefreshHeight();
    }
}
