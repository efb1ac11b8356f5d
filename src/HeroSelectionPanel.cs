/*
 * Shows the player's hero roster as a sliding panel of draggable hero items, laid out in pages of
 * a 4-column by 3-row grid with page buttons and a capacity readout. OpenMenu activates the panel,
 * refreshes it and slides the root in, then raises OnOpenPanel. CloseMenu slides it out, raises
 * OnClosePanel and deactivates it. RefreshHeroes syncs cached metadata with the roster, grows a
 * pool of item/empty-slot pairs, lays out the current page and updates the page and capacity
 * labels. Drag events from pooled items pass through handlers that lock the other items during a
 * drag before being forwarded to this panel's own events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using I2.Loc;
using TMPro;
using UnityEngine;

public class HeroSelectionPanel : BanditsBehaviour
{
	public delegate void HeroSelectPanelDelegate();

	private const float HeroStartX = -110f;

	private const float HeroStartY = 99f;

	private const float HidePosition = 275f;

	private const float ShowPosition = -115f;

	/// <summary>
	/// One page holds 4 × 3 = 12 items; RefreshHeroes uses the literals 4 and 3 rather than these
	/// constants.
	/// </summary>
	public const int ColumnSize = 4;

	public const int RowSize = 3;

	/// <summary>
	/// Grid spacing measured from the template's position, so column 2, row 1 sits at template x +
	/// 104 and template y - 60.
	/// </summary>
	public float horizontalDelta = 52f;

	public float verticalDelta = -60f;

	public HeroDragItem itemTemplate;

	public DragRegion emptyTemplate;

	/// <summary>
	/// Persistent cache with one entry per roster profile, kept across refreshes so per-hero state
	/// such as VisibleToggle survives; CleanUpMetas edits it in place.
	/// </summary>
	private List<HeroDragItem.HeroMetaData> heroMetas = new List<HeroDragItem.HeroMetaData>();

	/// <summary>
	/// Pooled items that only grow; entry i is paired with heroSelectionEmptys[i], which is also
	/// its Sibling.
	/// </summary>
	public List<HeroDragItem> heroSelectionItems = new List<HeroDragItem>();

	private List<DragRegion> heroSelectionEmptys = new List<DragRegion>();

	public HeroDataPanel heroDataPanel;

	public BaseButton pageLeft;

	public BaseButton pageRight;

	public GameObject PanelRoot;

	private GameObject capacityWarningRoot;

	private SkeletonAnimation capacityWarningAnimation;

	private TextMeshPro capacityWarningLabel;

	private TextMeshPro heroCapacityCount;

	[SerializeField]
	private TextMeshPro pageLeftLabel;

	[SerializeField]
	private TextMeshPro pageRightLabel;

	/// <summary>
	/// Zero-based page shown; the page buttons change it and RefreshHeroes clamps it to the valid
	/// page range.
	/// </summary>
	private int PageIndex;

	public event DragItem.DragItemDelegate OnHeroDragStart;

	public event DragItem.DragItemDelegate OnHeroDragStop;

	public event HeroSelectPanelDelegate OnOpenPanel;

	public event HeroSelectPanelDelegate OnClosePanel;

	public Filter OverrideFilter { get; set; }

	public bool IsDragEnable { get; set; }

	public List<HeroProfile> RosterProfiles
	{
		get
		{
			// Keeps profiles that have a class and a non-zero tier; while the data panel is in
			// Saloon state it also drops heroes already in the saloon. A new list is built on each
			// read.
			return BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster.ToList().FindAll((HeroProfile x) => x != null && !string.IsNullOrEmpty(x.HeroClass) && x.HeroTier != 0 && (heroDataPanel.currentState != HeroDataPanel.State.Saloon || !BanditsSingleton<PlayerManager>.Instance.IsInSaloon(x)));
		}
	}

	private void Awake()
	{
		IsDragEnable = true;
		// Templates stay hidden so that only their clones appear in the grid.
		itemTemplate.gameObject.SetActive(false);
		emptyTemplate.gameObject.SetActive(false);
		AssignComponents();
	}

	private void Start()
	{
		PanelRoot.transform.SetLocalX(275f);
	}

	private void OnDestroy()
	{
		foreach (HeroDragItem heroSelectionItem in heroSelectionItems)
		{
			heroSelectionItem.OnDragStart -= OnHeroDragStart;
			heroSelectionItem.OnDragStop -= OnHeroDragStop;
		}
	}

	private void AssignComponents()
	{
		// Each child lookup runs only while its field is still null, so calling this again costs
		// nothing once all four are found.
		if (capacityWarningRoot == null)
		{
			capacityWarningRoot = base.transform.FindChild("CapacityWarning").gameObject;
		}
		if (capacityWarningAnimation == null)
		{
			capacityWarningAnimation = GeneralUtils.FindComponentInChild<SkeletonAnimation>(base.gameObject, "CapacityWarning/Background/Content/Animation");
		}
		if (capacityWarningLabel == null)
		{
			capacityWarningLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "CapacityWarning/Background/Content/Label");
		}
		if (heroCapacityCount == null)
		{
			heroCapacityCount = GeneralUtils.FindComponentInChild<TextMeshPro>(base.gameObject, "RosterBar/Label");
		}
	}

	public void OpenMenu()
	{
		// Activating first runs RefreshHeroes, which fills heroSelectionItems before the loop
		// below resets them.
		ShowMenu(true);
		foreach (HeroDragItem heroSelectionItem in heroSelectionItems)
		{
			heroSelectionItem.ToggleCenter(true, string.Empty);
			heroSelectionItem.ToggleSelection(false);
		}
		// Snaps to the hidden x and stops any running slide so the 0.35 s move toward -115 always
		// starts from the same place, keeping the current y and z.
		PanelRoot.transform.SetLocalX(275f);
		HOTween.Kill(PanelRoot.transform);
		HOTween.To(PanelRoot.transform, 0.35f, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(-115f, PanelRoot.transform.localPosition.y, PanelRoot.transform.localPosition.z)).OnComplete((TweenDelegate.TweenCallback)OpenPanelComplete));
		int rosterCount = BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster.Count;
		if (heroDataPanel.currentState == HeroDataPanel.State.None && rosterCount > 0)
		{
			// With the data panel idle and a non-empty roster, the first pooled item is passed
			// through the drag-stop path as if it had just been dropped.
			HandleOnHeroDragStop(heroSelectionItems[0]);
		}
	}

	private void OpenPanelComplete()
	{
		if (this.OnOpenPanel != null)
		{
			this.OnOpenPanel();
		}
	}

	public void CloseMenu()
	{
		// Clears the filter so the next opening shows heroes unfiltered.
		OverrideFilter = null;
		HOTween.Kill(PanelRoot.transform);
		HOTween.To(PanelRoot.transform, 0.35f, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(275f, PanelRoot.transform.localPosition.y, PanelRoot.transform.localPosition.z)).OnComplete((TweenDelegate.TweenCallback)ClosePanelComplete));
	}

	private void ClosePanelComplete()
	{
		// Listeners run while the panel is still active; ShowMenu(false) then unhooks the page
		// buttons and hides it.
		if (this.OnClosePanel != null)
		{
			this.OnClosePanel();
		}
		ShowMenu(false);
	}

	public void ShowMenu(bool show)
	{
		base.gameObject.SetActive(show);
		tk2dUIItem pageLeftItem = pageLeft.GetComponent<tk2dUIItem>();
		tk2dUIItem pageRightItem = pageRight.GetComponent<tk2dUIItem>();
		// Each show adds one click handler per button and each hide removes one, so show and hide
		// calls must alternate to keep exactly one handler per click.
		if (show)
		{
			pageLeftItem.OnClick += PageLeftClick;
			pageRightItem.OnClick += PageRightClick;
			RefreshHeroes();
		}
		else
		{
			pageLeftItem.OnClick -= PageLeftClick;
			pageRightItem.OnClick -= PageRightClick;
		}
	}

	public void RefreshHeroes(HeroProfile profile = null)
	{
		List<HeroDragItem.HeroMetaData> metas = CleanUpMetas(RosterProfiles, heroMetas);
		metas = metas.OrderBy((HeroDragItem.HeroMetaData x) => x.Profile.HeroClass.ToString()).ToList();
		BuildingDataManager.UpgradeData upgradeData = BanditsSingleton<BuildingDataManager>.Instance.FindMaxUpgrade("Inn");
		// Capacity is the base value plus the Inn's maximum upgrade bonus. Page count is the
		// larger of the capacity's and the visible heroes' page counts: base 8 + 10 gives 18, so 2
		// pages; 25 visible heroes give 3 pages, so 3 pages are used.
		int baseCapacity = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("BaseHeroCapacity"));
		int maxCapacity = baseCapacity + int.Parse(upgradeData.Params["capacity"]);
		int pageCount = Mathf.Max((int)Math.Ceiling(maxCapacity / 4.0 / 3.0), (int)Math.Ceiling(metas.Count / 4.0 / 3.0));
		int profileIndex = metas.FindIndex((HeroDragItem.HeroMetaData x) => x.Profile == profile);
		// When a profile is given and visible, the view jumps to the page holding it: index 13
		// gives 13 / 12 ≈ 1.08, so page 1.
		if (profileIndex >= 0)
		{
			PageIndex = (int)(profileIndex / 4f / 3f);
		}
		PageIndex = Mathf.Clamp(PageIndex, 0, pageCount - 1);
		int metaIndex = PageIndex * 4 * 3;
		int pageEnd = (PageIndex + 1) * 4 * 3;
		int slot = 0;
		// Number of items on this page: on page 2 with 25 heroes, min(36, 25) - 24 = 1.
		int shownCount = Math.Min(pageEnd, metas.Count) - metaIndex;
		// Walks all 12 slots of the page and instantiates an item plus empty-slot pair whenever
		// the pool is too short. Slots past the last hero keep their old data, but the layout loop
		// below hides them.
		while (metaIndex < pageEnd)
		{
			HeroDragItem heroDragItem = null;
			if (slot < heroSelectionItems.Count)
			{
				heroDragItem = heroSelectionItems[slot];
				heroDragItem.gameObject.SetActive(true);
			}
			else
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(itemTemplate.gameObject);
				gameObject.transform.parent = itemTemplate.transform.parent;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.SetActive(true);
				heroDragItem = gameObject.GetSafeComponent<HeroDragItem>();
				heroDragItem.OnDragStart += HandleOnHeroDragStart;
				heroDragItem.OnDragStop += HandleOnHeroDragStop;
				heroSelectionItems.Add(heroDragItem);
				GameObject emptyObject = UnityEngine.Object.Instantiate(emptyTemplate.gameObject);
				emptyObject.transform.parent = emptyTemplate.transform.parent;
				emptyObject.transform.localPosition = Vector3.zero;
				emptyObject.SetActive(true);
				DragRegion safeComponent = emptyObject.GetSafeComponent<DragRegion>();
				heroSelectionEmptys.Add(safeComponent);
				heroDragItem.Sibling = safeComponent;
			}
			if (metaIndex < metas.Count)
			{
				heroDragItem.SetData(metas[metaIndex]);
			}
			slot++;
			metaIndex++;
		}
		int column = 0;
		int row = 0;
		int shown = 0;
		float y = itemTemplate.transform.localPosition.y;
		// Only the first shownCount pooled items are placed, in row shown / 4 and column shown %
		// 4, so slot 5 lands in row 1, column 1. Items sit one unit nearer than the template in z,
		// and their empty slots sit at the template's z, behind them.
		for (int i = 0; i < heroSelectionItems.Count; i++)
		{
			if (i < shownCount)
			{
				row = shown / 4;
				column = shown % 4;
				Vector3 position = new Vector3(itemTemplate.transform.localPosition.x + column * horizontalDelta, y + row * verticalDelta, itemTemplate.transform.localPosition.z - 1f);
				heroSelectionItems[i].transform.localPosition = position;
				heroSelectionEmptys[i].transform.localPosition = new Vector3(position.x, position.y, position.z + 1f);
				heroSelectionItems[i].gameObject.SetActive(true);
				heroSelectionItems[i].GetComponent<tk2dUIDragItem>().enabled = IsDragEnable;
				heroSelectionEmptys[i].gameObject.SetActive(true);
				heroSelectionItems[i].ToggleSelection(heroDataPanel.currentSelection != null && heroSelectionItems[i].Profile == heroDataPanel.currentSelection.Profile);
				SetItemEnable(heroSelectionItems[i]);
				shown++;
			}
			else
			{
				heroSelectionItems[i].gameObject.SetActive(false);
				heroSelectionEmptys[i].gameObject.SetActive(false);
			}
		}
		if (PageIndex == 0)
		{
			pageLeft.Enabled = false;
			pageLeftLabel.gameObject.SetActive(false);
		}
		else
		{
			pageLeft.Enabled = true;
			pageLeftLabel.gameObject.SetActive(true);
			// The left label shows PageIndex, which is the one-based number of the previous page,
			// and the right label shows PageIndex + 2 for the next page. On page index 1, they
			// read 1 and 3.
			pageLeftLabel.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Town/HeroesPageNumber"), "page", PageIndex.ToString());
		}
		if (PageIndex + 1 == pageCount)
		{
			pageRight.Enabled = false;
			pageRightLabel.gameObject.SetActive(false);
		}
		else
		{
			pageRight.Enabled = true;
			pageRightLabel.gameObject.SetActive(true);
			pageRightLabel.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Town/HeroesPageNumber"), "page", (PageIndex + 2).ToString());
		}
		int count = BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster.Count;
		// Uses the unfiltered roster count, unlike the visible list used for paging.
		int rosterPages = (int)Mathf.Ceil(count / 12f);
		int heroCapacity = BanditsUtils.HeroCapacity;
		int pageEndSlot = (PageIndex + 1) * 4 * 3;
		// Shown when the roster fits within capacity but capacity ends before this page's last
		// slot. For example, with capacity 18, page 1 ends at slot 24, so the warning appears.
		if (count <= heroCapacity && heroCapacity < pageEndSlot)
		{
			capacityWarningRoot.gameObject.SetActive(true);
			if (PageIndex + 1 == rosterPages)
			{
				capacityWarningRoot.transform.SetLocalY(-63f);
			}
			else
			{
				capacityWarningRoot.transform.SetLocalY(0f);
			}
			int rank = BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Inn.BuildingRank;
			if (rank > 0)
			{
				capacityWarningLabel.text = ScriptLocalization.Get("Town/HeroesCapacityUpgrade");
			}
			else
			{
				capacityWarningLabel.text = ScriptLocalization.Get("Town/HeroesCapacityRepair");
			}
			// The skin is one rank above the Inn's current rank: rank 2 selects "rank3".
			capacityWarningAnimation.initialSkinName = "rank" + (rank + 1);
			capacityWarningAnimation.Reset();
			capacityWarningAnimation.AnimationName = "icon";
			BanditsUtils.FitIntoBoundingBox(ref capacityWarningAnimation, new Vector2(40f, 40f));
			capacityWarningAnimation.transform.SetLocalX(-60f);
		}
		else
		{
			capacityWarningRoot.gameObject.SetActive(false);
		}
		heroCapacityCount.gameObject.SetActive(true);
		heroCapacityCount.SetText("{0}/{1}", count, heroCapacity);
		// Red marks a roster larger than capacity; otherwise the count is white.
		if (count > heroCapacity)
		{
			heroCapacityCount.color = new Color(1f, 0f, 0f, 1f);
		}
		else
		{
			heroCapacityCount.color = new Color(1f, 1f, 1f, 1f);
		}
	}

	private void SetItemEnable(HeroDragItem item)
	{
		// In Boost or Fusion state the hero currently selected in the data panel cannot be picked
		// again. Every other item is enabled only if it passes the display filter and its data is
		// enabled.
		if ((heroDataPanel.currentState == HeroDataPanel.State.Boost || heroDataPanel.currentState == HeroDataPanel.State.Fusion) && heroDataPanel.currentSelection != null && heroDataPanel.currentSelection.Profile == item.Profile)
		{
			item.SetEnabled(false);
		}
		else
		{
			item.SetEnabled(MatchDisplayFilter(item.Profile) && item.HeroData.IsEnable);
		}
	}

	private List<HeroDragItem.HeroMetaData> CleanUpMetas(List<HeroProfile> profiles, List<HeroDragItem.HeroMetaData> metas)
	{
		metas.RemoveAll((HeroDragItem.HeroMetaData x) => x.Profile == null);
		// Stepping i back after RemoveAt keeps the next entry from being skipped when the list
		// shifts down.
		for (int i = 0; i < metas.Count; i++)
		{
			if (!profiles.Contains(metas[i].Profile))
			{
				metas.RemoveAt(i);
				i--;
			}
		}
		foreach (HeroProfile profile in profiles)
		{
			HeroDragItem.HeroMetaData heroMetaData = metas.Find((HeroDragItem.HeroMetaData x) => x.Profile == profile);
			if (heroMetaData == null)
			{
				heroMetaData = new HeroDragItem.HeroMetaData(profile);
				metas.Add(heroMetaData);
			}
		}
		// The cache keeps every roster hero; only the returned list is filtered by the override
		// filter and VisibleToggle.
		return metas.FindAll((HeroDragItem.HeroMetaData x) => MatchDisplayFilter(x.Profile) && x.VisibleToggle == true);
	}

	private bool MatchDisplayFilter(HeroProfile profile, bool filterDisplay = true, bool filterEnable = true)
	{
		if (profile == null)
		{
			return false;
		}
		// With no override filter every non-null profile passes; passing filterDisplay as false
		// also forces a match.
		if (OverrideFilter == null || (OverrideFilter != null && OverrideFilter.MatchDisplayFilter(profile)) || !filterDisplay)
		{
			return true;
		}
		return false;
	}

	private void HandleOnHeroDragStop(DragItem dragItem)
	{
		HeroDragItem heroDragItem = dragItem as HeroDragItem;
		// Unlocks the other items that the drag start disabled, before listeners see the drop.
		EnableCurrentPage(heroDragItem, true);
		if (this.OnHeroDragStop != null)
		{
			this.OnHeroDragStop(heroDragItem);
		}
		// Rebuilds the grid only when the data panel is idle and the item has finished dragging.
		if (heroDataPanel.currentState == HeroDataPanel.State.None && !heroDragItem.HeroData.IsDragging)
		{
			RefreshHeroes();
		}
	}

	private void HandleOnHeroDragStart(DragItem dragItem)
	{
		HeroDragItem heroDragItem = dragItem as HeroDragItem;
		// Disables every other pooled item so only the dragged one stays interactive.
		EnableCurrentPage(heroDragItem, false);
		if (this.OnHeroDragStart != null)
		{
			this.OnHeroDragStart(heroDragItem);
		}
	}

	public void EnableCurrentPage(DragItem exceptItem, bool enable)
	{
		// Covers every pooled item, hidden ones included. Re-enabling restores only Data.IsEnable,
		// without the filter or selection checks done by SetItemEnable.
		foreach (HeroDragItem heroSelectionItem in heroSelectionItems)
		{
			if (!(heroSelectionItem == exceptItem))
			{
				if (enable)
				{
					heroSelectionItem.SetEnabled(heroSelectionItem.Data.IsEnable);
				}
				else
				{
					heroSelectionItem.SetEnabled(false);
				}
			}
		}
	}

	public void EnableDrag(bool enable)
	{
		// Stored so later refreshes apply it to each item's tk2dUIDragItem; existing items are
		// also switched at once.
		IsDragEnable = enable;
		foreach (HeroDragItem heroSelectionItem in heroSelectionItems)
		{
			heroSelectionItem.ToggleAllowDrag(enable);
		}
	}

	public void PageLeftClick()
	{
		// No bounds check here; RefreshHeroes clamps the index, and the buttons are disabled on
		// the first and last pages.
		PageIndex--;
		RefreshHeroes();
	}

	public void PageRightClick()
	{
		PageIndex++;
		RefreshHeroes();
	}
}
