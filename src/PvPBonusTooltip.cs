/// <summary>
/// Sets name and description from given strings, counts one request, then refits the box height.
/// </summary>
public class PvPBonusTooltip : BaseTooltip<PvPBonusTooltip>
{
    public TMPro.TextMeshPro Name;

    public void SetData(string name, string desc)
    {
        Name.text = name;
        Description.text = desc;

        itemCounts++;
        Description.ForceMeshUpdate();
        RefreshHeight();
    }
}
