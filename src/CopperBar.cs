/// <summary>
/// Resource bar that binds itself to the copper resource ID at Start.
/// </summary>
public class CopperBar : ResourceBar
{
	private void Start()
	{
		Setup(BanditsSingleton<ResourceDataManager>.Instance.CopperID);
	}
}
