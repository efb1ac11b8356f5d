/// <summary>
/// After the base Start, sets the item text up for the tonic item.
/// </summary>
[UnityEngine.RequireComponent(typeof(TMPro.TextMeshPro))]
public class TonicText : ItemText
{
    protected override void Start()
    {
        base.Start();
        Setup(BanditsSingleton<ItemDataManager>.Instance.TonicID);
    }
}
