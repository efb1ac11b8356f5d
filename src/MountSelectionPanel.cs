/*
 * Shows a paged 3×3 grid of the player's owned mounts, minus the equipped one, plus a separate
 * team-mount slot, and lets the player equip or unequip a mount by dragging. RefreshMounts
 * rebuilds the page from a cached metadata list, reuses or creates pooled item/empty-region pairs,
 * then lays them out and refreshes the team slot. Drag handlers disable the other items while a
 * drag is active. A drop on the team slot equips the mount, and dragging the team mount off its
 * own region unequips it. If a region is in progress, both actions first wait for the
 * reset-progress popup, holding the dragged item in currentMountDragItem until it answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using I2.Loc;
using TMPro;
using UnityEngine;

public class MountSelectionPanel : BanditsBehaviour
{
	public delegate void HeroSelectPanelDelegate();

	private const float MountStartX = -110f;

	private const float MountStartY = 99f;

	/// <summary>
	/// Local x of PanelRoot when slid out of view; CloseMenu tweens to it.
	/// </summary>
	private const float HidePosition = 275f;

	/// <summary>
	/// Local x of PanelRoot when visible; ShowMenu snaps back to it so a panel closed by the tween
	/// reopens in place.
	/// </summary>
	private const float ShowPosition = -115f;

	public const int ColumnSize = 3;

	public const int RowSize = 3;

	public MountDragItem itemTemplate;

	public DragRegion emptyTemplate;

	public HeroDataPanel heroDataPanel;

	public MountDragItem teamMount;

	public TextMeshPro pageIndexText;

	public BaseButton pageLeft;

	public BaseButton pageRight;

	public GameObject PanelRoot;

	[SerializeField]
	private TextMeshPro pageLeftLabel;

	[SerializeField]
	private TextMeshPro pageRightLabel;

	private int PageIndex;

	private MountDragItem currentMountDragItem;

	public float horizontalDelta = 52f;

	public float verticalDelta = -60f;

	/// <summary>
	/// Metadata cache kept across refreshes so per-mount state such as VisibleToggle survives
	/// paging and re-equipping; CleanUpMetas syncs it.
	/// </summary>
	private List<MountDragItem.MountMetaData> mountMetas = new List<MountDragItem.MountMetaData>();

	/// <summary>
	/// Pooled grid items; index i pairs with mountSelectionEmptys[i] and both lists only grow.
	/// </summary>
	public List<MountDragItem> mountSelectionItems = new List<MountDragItem>();

	private List<DragRegion> mountSelectionEmptys = new List<DragRegion>();

	public event HeroSelectPanelDelegate OnClosePanel;

	public event DragItem.DragItemDelegate OnMountDragStart;

	public event DragItem.DragItemDelegate OnMountDragStop;

	public bool IsDragEnable { get; set; }

	public List<MountDataManager.MountData> AvailableMounts
	{
		get
		{
			// Owned mounts except the equipped one, each looked up in the game mount table by ID.
			List<MountDataManager.MountData> list = new List<MountDataManager.MountData>();
			foreach (MountProfile mount in BanditsSingleton<PlayerManager>.Instance.ProfileData.Mounts)
			{
				if (mount.MountID != BanditsSingleton<PlayerManager>.Instance.EquipMount)
				{
					MountDataManager.MountData item = BanditsSingleton<MountDataManager>.Instance.GameMounts.Find((MountDataManager.MountData x) => x.ID == mount.MountID);
					list.Add(item);
				}
			}
			return list;
		}
	}

	private void Awake()
	{
		IsDragEnable = true;
		itemTemplate.gameObject.SetActive(false);
		emptyTemplate.gameObject.SetActive(false);
	}

	private void Start()
	{
		teamMount.OnDragStart += OnTeamDragStart;
		teamMount.OnDragStop += OnTeamDragStop;
	}

	private void OnDestroy()
	{
		foreach (MountDragItem mountSelectionItem in mountSelectionItems)
		{
			mountSelectionItem.OnDragStart -= this.OnMountDragStart;
			mountSelectionItem.OnDragStop -= this.OnMountDragStop;
		}
		teamMount.OnDragStart -= OnTeamDragStart;
		teamMount.OnDragStop -= OnTeamDragStop;
	}

	public void CloseMenu()
	{
		HOTween.Kill(PanelRoot.transform);
		HOTween.To((object)PanelRoot.transform, 0.35f, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(HidePosition, PanelRoot.transform.localPosition.y, PanelRoot.transform.localPosition.z)).OnComplete(ClosePanelComplete));
	}

	private void ClosePanelComplete()
	{
		if (this.OnClosePanel != null)
		{
			this.OnClosePanel();
		}
		ShowMenu(false);
	}

	public void ShowMenu(bool show)
	{
		// Reset the x before activation because CloseMenu leaves PanelRoot at HidePosition.
		PanelRoot.transform.localPosition = new Vector3(ShowPosition, PanelRoot.transform.localPosition.y, PanelRoot.transform.localPosition.z);
		base.gameObject.SetActive(show);
		tk2dUIItem pageLeftItem = pageLeft.GetComponent<tk2dUIItem>();
		tk2dUIItem pageRightItem = pageRight.GetComponent<tk2dUIItem>();
		if (show)
		{
			pageLeftItem.OnClick += PageLeftClick;
			pageRightItem.OnClick += PageRightClick;
			RefreshMounts();
			// When the hero has no mount shown, auto-pick the first grid item, or else the team
			// mount. The call passes through HandleOnMountDragStop, which, when no drag is in
			// progress, only raises OnMountDragStop.
			if (heroDataPanel.currentMount == null)
			{
				if (AvailableMounts.Count > 0 && mountSelectionItems[0].gameObject.activeSelf)
				{
					HandleOnMountDragStop(mountSelectionItems[0]);
				}
				else if (teamMount.gameObject.activeSelf)
				{
					HandleOnMountDragStop(teamMount);
				}
			}
		}
		else
		{
			pageLeftItem.OnClick -= PageLeftClick;
			pageRightItem.OnClick -= PageRightClick;
		}
	}

	public void RefreshMounts()
	{
		List<MountDragItem.MountMetaData> metas = CleanUpMetas(AvailableMounts, mountMetas);
		metas = metas.OrderBy((MountDragItem.MountMetaData x) => x.MountData.ID).ToList();
		// Nine slots per page, e.g. 10 metas give ceil(10/9) = 2 pages; zero metas still count as
		// one page so the clamp range stays valid.
		int pageCount = (int)Math.Ceiling(metas.Count / 3.0 / 3.0);
		if (pageCount == 0)
		{
			pageCount = 1;
		}
		// Clamping here is what bounds PageLeftClick/PageRightClick, which change PageIndex
		// unchecked.
		PageIndex = Mathf.Clamp(PageIndex, 0, pageCount - 1);
		int metaIndex = PageIndex * 3 * 3;
		int pageEnd = (PageIndex + 1) * 3 * 3;
		int slot = 0;
		// Number of visible items on this page, e.g. 10 metas on page index 1: min(18,10) - 9 = 1.
		int shownCount = Math.Min(pageEnd, metas.Count) - metaIndex;
		// Always walks nine slots so the pool holds at least nine pairs; only slots with a meta
		// get new data, and the rest keep stale data but are hidden below.
		while (metaIndex < pageEnd)
		{
			MountDragItem mountDragItem = null;
			if (slot < mountSelectionItems.Count)
			{
				mountDragItem = mountSelectionItems[slot];
			}
			else
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(itemTemplate.gameObject);
				gameObject.transform.parent = itemTemplate.transform.parent;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.SetActive(true);
				mountDragItem = gameObject.GetSafeComponent<MountDragItem>();
				mountDragItem.OnDragStart += HandleOnMountDragStart;
				mountDragItem.OnDragStop += HandleOnMountDragStop;
				mountSelectionItems.Add(mountDragItem);
				GameObject emptyObject = UnityEngine.Object.Instantiate(emptyTemplate.gameObject);
				emptyObject.transform.parent = emptyTemplate.transform.parent;
				emptyObject.transform.localPosition = Vector3.zero;
				emptyObject.SetActive(true);
				DragRegion safeComponent = emptyObject.GetSafeComponent<DragRegion>();
				mountSelectionEmptys.Add(safeComponent);
				// Links the item to its empty region so drop checks can tell a drop back onto its
				// own spot.
				mountDragItem.Sibling = safeComponent;
			}
			if (metaIndex < metas.Count)
			{
				mountDragItem.SetData(metas[metaIndex]);
			}
			slot++;
			metaIndex++;
		}
		int column = 0;
		int row = 0;
		int shown = 0;
		float y = itemTemplate.transform.localPosition.y;
		for (int i = 0; i < mountSelectionItems.Count; i++)
		{
			if (i < shownCount)
			{
				// Row-major layout, e.g. shown = 4 gives row 1, column 1, i.e. one horizontalDelta
				// right and one verticalDelta down from the template.
				row = shown / 3;
				column = shown % 3;
				Vector3 position = new Vector3(itemTemplate.transform.localPosition.x + column * horizontalDelta, y + row * verticalDelta, itemTemplate.transform.localPosition.z - 1f);
				mountSelectionItems[i].transform.localPosition = position;
				// The empty region shares the item's x/y but sits one unit further in z, behind
				// the item.
				mountSelectionEmptys[i].transform.localPosition = new Vector3(position.x, position.y, position.z + 1f);
				mountSelectionItems[i].gameObject.SetActive(true);
				// Applies the stored IsDragEnable so items laid out after EnableDrag follow it.
				mountSelectionItems[i].GetComponent<tk2dUIDragItem>().enabled = IsDragEnable;
				mountSelectionEmptys[i].gameObject.SetActive(true);
				// Highlights the item whose mount data is the hero panel's current mount.
				mountSelectionItems[i].ToggleSelection(heroDataPanel.currentMount != null && mountSelectionItems[i].MountData.MountData == heroDataPanel.currentMount.MountData);
				shown++;
			}
			else
			{
				mountSelectionItems[i].gameObject.SetActive(false);
				mountSelectionEmptys[i].gameObject.SetActive(false);
			}
		}
		// The page-number label is hidden on the first page for the left button and on the last
		// page for the right one.
		if (PageIndex == 0)
		{
			pageLeft.Enabled = true;
			pageLeftLabel.gameObject.SetActive(false);
		}
		else
		{
			pageLeft.Enabled = true;
			pageLeftLabel.gameObject.SetActive(true);
			pageLeftLabel.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("HeroesPageNumber", false), "page", PageIndex.ToString());
		}
		if (PageIndex + 1 == pageCount)
		{
			pageRight.Enabled = true;
			pageRightLabel.gameObject.SetActive(false);
		}
		else
		{
			pageRight.Enabled = true;
			pageRightLabel.gameObject.SetActive(true);
			pageRightLabel.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("HeroesPageNumber", false), "page", (PageIndex + 1).ToString());
		}
		// The team slot is refreshed on every page change so it stays in sync with EquipMount.
		RefreshTeamMount(true);
	}

	public void RefreshTeamMount(bool enableDrag)
	{
		MountDataManager.MountData data = BanditsSingleton<MountDataManager>.Instance.GameMounts.Find((MountDataManager.MountData x) => x.ID == BanditsSingleton<PlayerManager>.Instance.EquipMount);
		if (data != null)
		{
			teamMount.gameObject.SetActive(true);
			// The metadata is rebuilt only when the equipped ID changed, so the existing meta's
			// state is kept otherwise.
			if (teamMount.MountData.MountData == null || teamMount.MountData.MountData.ID != BanditsSingleton<PlayerManager>.Instance.EquipMount)
			{
				teamMount.SetData(new MountDragItem.MountMetaData(data));
			}
			// Selection on the team slot also requires the hero panel to be in Mount state.
			teamMount.ToggleSelection(heroDataPanel.currentMount != null && teamMount.MountData.MountData == heroDataPanel.currentMount.MountData && heroDataPanel.currentState == HeroDataPanel.State.Mount);
			teamMount.ToggleAllowDrag(enableDrag);
			teamMount.Collidable = enableDrag;
		}
		else
		{
			// Hidden when no game mount matches EquipMount, e.g. after RemoveTeamMount sets it to
			// 0 and no mount uses that ID.
			teamMount.gameObject.SetActive(false);
		}
	}

	private List<MountDragItem.MountMetaData> CleanUpMetas(List<MountDataManager.MountData> mountDatas, List<MountDragItem.MountMetaData> metas)
	{
		// Removes stale metas in place, then adds one for each new mount, so existing meta objects
		// are reused rather than recreated.
		metas.RemoveAll((MountDragItem.MountMetaData x) => x.MountData == null);
		for (int i = 0; i < metas.Count; i++)
		{
			if (!mountDatas.Contains(metas[i].MountData))
			{
				metas.RemoveAt(i);
				// Step back after RemoveAt so the element shifted into slot i is not skipped.
				i--;
			}
		}
		foreach (MountDataManager.MountData data in mountDatas)
		{
			MountDragItem.MountMetaData mountMetaData = metas.Find((MountDragItem.MountMetaData x) => x.MountData == data);
			if (mountMetaData == null)
			{
				mountMetaData = new MountDragItem.MountMetaData(data);
				metas.Add(mountMetaData);
			}
		}
		// The returned list excludes the equipped mount and hidden metas, while the cache itself
		// keeps them.
		return metas.FindAll((MountDragItem.MountMetaData x) => x.MountData.ID != BanditsSingleton<PlayerManager>.Instance.EquipMount && x.VisibleToggle == true);
	}

	private void HandleOnMountDragStop(DragItem dragItem)
	{
		MountDragItem mountDragItem = dragItem as MountDragItem;
		// Re-enable the other items that HandleOnMountDragStart disabled.
		EnableCurrentPage(mountDragItem, true);
		if (mountDragItem.MountData.IsDragging)
		{
			// A drop on either the team item or its empty region counts as equipping.
			if (mountDragItem.Collision == teamMount || mountDragItem.Collision == teamMount.Sibling)
			{
				// With a region in progress, the item is held and the change waits on the popup's
				// answer.
				if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
				{
					currentMountDragItem = mountDragItem;
					BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset += HandleProgressResetSetMount;
					BanditsSingleton<ResetProgressPopup>.Instance.SetData(true);
					BanditsSingleton<ResetProgressPopup>.Instance.OpenPopup();
				}
				else
				{
					SetTeamMount(mountDragItem);
				}
			}
			else if (this.OnMountDragStop != null)
			{
				this.OnMountDragStop(mountDragItem);
			}
		}
		else if (this.OnMountDragStop != null)
		{
			this.OnMountDragStop(mountDragItem);
		}
	}

	private void HandleProgressResetSetMount(bool didReset)
	{
		// Unsubscribe first so one popup answer triggers this handler only once.
		BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset -= HandleProgressResetSetMount;
		if (didReset)
		{
			SetTeamMount(currentMountDragItem);
			currentMountDragItem = null;
		}
	}

	private void SetTeamMount(MountDragItem mountDragItem)
	{
		teamMount.SetData(new MountDragItem.MountMetaData(mountDragItem.MountData.MountData));
		// EquipMount is persisted before RefreshMounts, which then drops this mount from the grid
		// and shows it in the team slot.
		BanditsSingleton<PlayerManager>.Instance.EquipMount = mountDragItem.MountData.MountData.ID;
		BanditsSingleton<PlayerManager>.Instance.Save();
		if (this.OnMountDragStop != null)
		{
			this.OnMountDragStop(mountDragItem);
		}
		RefreshMounts();
	}

	private void HandleOnMountDragStart(DragItem dragItem)
	{
		MountDragItem mountDragItem = dragItem as MountDragItem;
		// Disables every other grid item while this one is dragged; EnableCurrentPage's except
		// argument leaves the dragged item alone.
		EnableCurrentPage(mountDragItem, false);
		if (this.OnMountDragStart != null)
		{
			this.OnMountDragStart(mountDragItem);
		}
	}

	private void OnTeamDragStart(DragItem dragItem)
	{
		// Passing null disables every grid item, since the team mount is not among them.
		EnableCurrentPage(null, false);
	}

	private void OnTeamDragStop(DragItem dragItem)
	{
		EnableCurrentPage(null, true);
		MountDragItem mountDragItem = dragItem as MountDragItem;
		if (mountDragItem.MountData.IsDragging)
		{
			// Dropping the team mount anywhere other than its own empty region unequips it.
			if (mountDragItem.Collision != mountDragItem.Sibling)
			{
				currentMountDragItem = mountDragItem;
				if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
				{
					BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset += HandleProgressResetRemoveMount;
					BanditsSingleton<ResetProgressPopup>.Instance.SetData(true);
					BanditsSingleton<ResetProgressPopup>.Instance.OpenPopup();
				}
				else
				{
					RemoveTeamMount();
				}
			}
			else
			{
				if (this.OnMountDragStop != null)
				{
					this.OnMountDragStop(mountDragItem);
				}
				// Dropped back home: listeners are notified and the grid is rebuilt so the team
				// slot is restored.
				RefreshMounts();
			}
		}
		else
		{
			if (this.OnMountDragStop != null)
			{
				this.OnMountDragStop(mountDragItem);
			}
			RefreshMounts();
		}
	}

	private void HandleProgressResetRemoveMount(bool didReset)
	{
		BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset -= HandleProgressResetRemoveMount;
		if (didReset)
		{
			RemoveTeamMount();
		}
	}

	private void RemoveTeamMount()
	{
		// Clearing EquipMount makes AvailableMounts list the mount again, so RefreshMounts puts it
		// back into the grid.
		BanditsSingleton<PlayerManager>.Instance.EquipMount = 0;
		BanditsSingleton<PlayerManager>.Instance.Save();
		if (this.OnMountDragStop != null)
		{
			// Listeners receive the team item stored by OnTeamDragStop.
			this.OnMountDragStop(currentMountDragItem);
		}
		RefreshMounts();
	}

	public void EnableTeamMount(bool enable)
	{
		teamMount.SetEnabled(enable);
	}

	public void EnableCurrentPage(DragItem exceptItem, bool enable)
	{
		foreach (MountDragItem mountSelectionItem in mountSelectionItems)
		{
			if (mountSelectionItem != exceptItem)
			{
				if (enable)
				{
					// Re-enabling restores each item's own IsEnable flag instead of forcing it on.
					mountSelectionItem.SetEnabled(mountSelectionItem.Data.IsEnable);
				}
				else
				{
					mountSelectionItem.SetEnabled(false);
				}
			}
		}
	}

	public void EnableDrag(bool enable)
	{
		// Stored so RefreshMounts applies the same setting to items it shows later.
		IsDragEnable = enable;
		foreach (MountDragItem mountSelectionItem in mountSelectionItems)
		{
			mountSelectionItem.ToggleAllowDrag(enable);
		}
	}

	public void PageLeftClick()
	{
		// No bound check here; RefreshMounts clamps PageIndex into the valid page range.
		PageIndex--;
		RefreshMounts();
	}

	public void PageRightClick()
	{
		PageIndex++;
		RefreshMounts();
	}
}
