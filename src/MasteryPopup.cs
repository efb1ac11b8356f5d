/// <summary>
/// Lets the player pick a mastery for one zone, using four MasteryBox children for Bronze, Silver,
/// Gold and Champion plus the grand-prize box. Init finds the children and subscribes one shared
/// handler to every box's click, and OnDestroy removes those subscriptions. SetData stores the zone
/// and fills each box with its fixed mastery. A click then caches that mastery for the stored zone,
/// saves and closes the popup, so SetData must run before any click.
/// </summary>
public class MasteryPopup : PopupSingleton<MasteryPopup>
{
	private MasteryBox normalBox;

	private MasteryBox veteranBox;

	private MasteryBox eliteBox;

	private MasteryBox championBox;

	private MasteryGrandPrize grandPrizeBox;

	private ZoneDataManager.ZoneData zoneData;

	/// <summary>
	/// The subscriptions below depend on AssignComponents having found all four boxes first.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		this.AssignComponents();
		this.normalBox.OnMasteryClick += new MasteryBox.MasteryBoxDelegate(this.HandleMasteryClick);
		this.veteranBox.OnMasteryClick += new MasteryBox.MasteryBoxDelegate(this.HandleMasteryClick);
		this.eliteBox.OnMasteryClick += new MasteryBox.MasteryBoxDelegate(this.HandleMasteryClick);
		this.championBox.OnMasteryClick += new MasteryBox.MasteryBoxDelegate(this.HandleMasteryClick);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Each removal builds a new delegate for the same method and target, which C# matches by
		// equality, so these undo the subscriptions made in Init.
		this.normalBox.OnMasteryClick -= new MasteryBox.MasteryBoxDelegate(this.HandleMasteryClick);
		this.veteranBox.OnMasteryClick -= new MasteryBox.MasteryBoxDelegate(this.HandleMasteryClick);
		this.eliteBox.OnMasteryClick -= new MasteryBox.MasteryBoxDelegate(this.HandleMasteryClick);
		this.championBox.OnMasteryClick -= new MasteryBox.MasteryBoxDelegate(this.HandleMasteryClick);
	}

	private void AssignComponents()
	{
		if (this.normalBox == null)
		{
			this.normalBox = GeneralUtils.FindComponentInChild<MasteryBox>(base.gameObject, "Background/Content/Anchor/MasteryBoxNormal");
		}
		if (this.veteranBox == null)
		{
			this.veteranBox = GeneralUtils.FindComponentInChild<MasteryBox>(base.gameObject, "Background/Content/Anchor/MasteryBoxVeteran");
		}
		if (this.eliteBox == null)
		{
			this.eliteBox = GeneralUtils.FindComponentInChild<MasteryBox>(base.gameObject, "Background/Content/Anchor/MasteryBoxElite");
		}
		if (this.championBox == null)
		{
			this.championBox = GeneralUtils.FindComponentInChild<MasteryBox>(base.gameObject, "Background/Content/Anchor/MasteryBoxChampion");
		}
		if (this.grandPrizeBox == null)
		{
			this.grandPrizeBox = GeneralUtils.FindComponentInChild<MasteryGrandPrize>(base.gameObject, "Background/Content/GrandPrizeBox");
		}
	}

	public void SetData(ZoneDataManager.ZoneData zoneData)
	{
		// AssignComponents is called again here so SetData also works if it runs before Init.
		// Lookups skip fields that are already set.
		this.AssignComponents();
		this.zoneData = zoneData;
		// Box names and masteries are paired by position: Normal with Bronze, Veteran with Silver,
		// Elite with Gold, Champion with Champion.
		this.normalBox.SetData(zoneData, ZoneDataManager.Mastery.Bronze);
		this.veteranBox.SetData(zoneData, ZoneDataManager.Mastery.Silver);
		this.eliteBox.SetData(zoneData, ZoneDataManager.Mastery.Gold);
		this.championBox.SetData(zoneData, ZoneDataManager.Mastery.Champion);
		this.grandPrizeBox.SetData(zoneData);
	}

	private void HandleMasteryClick(ZoneDataManager.Mastery masteryType)
	{
		// The choice is saved at once, so it persists before the popup closes.
		BanditsSingleton<PlayerManager>.Instance.SetZoneCachedMastery(this.zoneData.ID, masteryType);
		BanditsSingleton<PlayerManager>.Instance.Save();
		this.ClosePopup();
	}
}
