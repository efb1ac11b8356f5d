/*
 * Shows a side panel with the zone's normal chests, rare chests and campaign keys, using counts
 * from ZoneManager. RefreshTreasure rebuilds the panel from the real counts. It toggles each box,
 * stacks boxes downward, sizes the sliced background and snaps the panel to its shown or hidden x.
 * While collect effects are in flight, AddPreviewTreasure counts the types about to arrive and
 * ShowHUD slides the panel in. OnSlideInComplete then grows the background toward the size for
 * that many types. When an item arrives, BlurpTreasure refreshes the panel and pops the matching
 * box.
 */
using UnityEngine;
using Holoville.HOTween;
using TMPro;

public class TreasureHUD : BanditsSceneSingleton<TreasureHUD> 
{
    /// <summary>
    /// The first stacked box sits at local y -19, and each following box is 35 lower: -19, -54,
    /// -89.
    /// </summary>
    private const float TreasureStartY = -19f;
    private const float TreasureDeltaY = -35f;
    /// <summary>
    /// Heights and BoxPositions are indexed by the number of visible types minus one, so they cover
    /// 1 to 3 types.
    /// </summary>
    public static int[] Heights = new int[3] { 38, 73, 111 };
    public static int[] BoxPositions = new int[3] { 0, -18, -37 };
    /// <summary>
    /// The panel's local x when hidden and when shown; ShowHUD slides it between them.
    /// </summary>
    public const float HideX = 23f;
    public const float ShowX = -23f;
    public const float SlideTime = 0.5f;
    public const float HeightOffset = -20.0f;
    /// <summary>
    /// Tween progress from 0 to 1. HOTween drives it by the property name "ExpandValue", so the
    /// name and the public setter must stay.
    /// </summary>
    public float ExpandValue { get; set; }

    TreasureBox normalTreasure;
    TreasureBox rareTreasure;
    TreasureBox campaignKeys;
    SlicedBox slicedBox;
    /// <summary>
    /// showingPreview counts types with real or incoming treasure; showingCount is the number of
    /// types the background is sized for.
    /// </summary>
    int showingPreview;
    int showingCount;
    /// <summary>
    /// Each Preview counter includes incoming treasure; each Count counter is the last real count
    /// read from ZoneManager.
    /// </summary>
    int normalPreview;
    int normalCount;
    int rarePreview;
    int rareCount;
    int campaignKeyPreview;
    int campaignKeyCount;
    /// <summary>
    /// Height and y of the background when expansion starts; OnExpanding interpolates from these.
    /// </summary>
    int cacheHeight;
    int cachePosition;

    protected override void Init()
    {
        base.Init();

        AssignComponents();
    }

    // We delay refreshing this panel one frame because we want other panels (noteably the town panel) to have a chance to
    // finish movement before this panel starts destroying and springing itself in to place
    void Start()
    {
        RefreshTreasure();
    }

    void AssignComponents()
    {
        // Each lookup runs only while the reference is unset, so repeated calls keep existing
        // references.
        if (normalTreasure == null)
            normalTreasure = gameObject.FindComponentInChild<TreasureBox>("SlicedBox/Background/Content/Anchor/ChestNormal");
        if (rareTreasure == null)
            rareTreasure = gameObject.FindComponentInChild<TreasureBox>("SlicedBox/Background/Content/Anchor/ChestRare");
        if (campaignKeys == null)
            campaignKeys = gameObject.FindComponentInChild<TreasureBox>("SlicedBox/Background/Content/Anchor/CampaignKeys");
        if (slicedBox == null)
            slicedBox = gameObject.FindComponentInChild<SlicedBox>("SlicedBox");
    }

    public void ShowHUD()
    {
        // Slides x to ShowX over 0.5s, keeping y and z; the completion callback decides whether
        // the background should grow.
        HOTween.To(transform, SlideTime, new TweenParms().AutoKill(true).OnComplete(OnSlideInComplete).Prop("localPosition", new Vector3(ShowX, transform.localPosition.y, transform.localPosition.z)));
    }

    public void AddPreviewTreasure(ZoneDataManager.Treasure treasureType) 
    {
        switch (treasureType)
        {
            case ZoneDataManager.Treasure.Normal:
                    // A type adds to showingPreview only on its first preview, so two incoming
                    // normal chests count as one type.
                    if (normalPreview == 0)
                    {
					    showingPreview++;
                    }
				    normalPreview++;

                break;
            case ZoneDataManager.Treasure.Rare:					
                    if (rarePreview == 0)
                    {
					    showingPreview++;
                    }
				    rarePreview++;

                break;
            case ZoneDataManager.Treasure.Key:
					if (campaignKeyPreview == 0)
                    {
						showingPreview++;
                    }
					campaignKeyPreview++;

				break;
            default:
                break;
        }
        
    }

    public void OnSlideInComplete()
    {
        // The background grows only when more than one type is pending and more types are pending
        // than it is sized for; one type already fits Heights[0].
        if (showingPreview > 1 && showingPreview > showingCount)
        {
            showingCount = showingPreview;
            cacheHeight = slicedBox.Height;
            cachePosition = (int)slicedBox.transform.localPosition.y;
            ExpandValue = 0.0f;
            HOTween.To(this, SlideTime, new TweenParms()
                .AutoKill(true)
                .OnUpdate(OnExpanding)
                .Prop("ExpandValue", 1.0f));
        }
    }

    void OnExpanding()
    {
        // Linear interpolation truncated to int. Going from 38 to 73 for two types at ExpandValue
        // 0.5 gives 38 + 17 = 55, and y goes from 0 toward -18 as 0 + (-9) = -9.
        int targetHeight = Heights[showingCount - 1];
        slicedBox.Height = cacheHeight + (int)((targetHeight - cacheHeight) * ExpandValue);

        int targetPosition = BoxPositions[showingCount - 1];
        slicedBox.transform.SetLocalY(cachePosition + (int)((targetPosition - cachePosition) * ExpandValue));
    }

    public void BlurpTreasure(ZoneDataManager.Treasure treasureType)
    {
        bool normal = false;
        TreasureBox target = null;
        switch (treasureType)
        {
            case ZoneDataManager.Treasure.Normal:
                // True when this type had no treasure before this arrival; the count is read
                // before RefreshTreasure updates it.
                normal = normalCount == 0;
                target = normalTreasure;
                break;
            case ZoneDataManager.Treasure.Rare:
                normal = rareCount == 0;
                target = rareTreasure;
                break;
            case ZoneDataManager.Treasure.Key:
                normal = campaignKeyCount == 0;
                target = campaignKeys;
                break;
            default:
                return;
        }

        RefreshTreasure();
        if (normal)
        {
            // A box appearing for the first time starts at half scale and invisible, fades in over
            // 0.2s and blurps; an existing box only blurps.
            target.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            GeneralUtils.SetAlpha(target.gameObject, 0.0f);
            GeneralUtils.TweenAlpha(target.gameObject, 1.0f, 0.2f);
            BanditsUtils.Blurp(target.transform, 0.25f, 1.15f, new SequenceParms().AutoKill(true));
        }
        else
        {
            BanditsUtils.Blurp(target.transform, 0.25f, 1.15f, new SequenceParms().AutoKill(true));
        }
    }

    public void RefreshTreasure()
    {
        RefreshTreasure(normalTreasure, ZoneDataManager.Treasure.Normal);
        RefreshTreasure(rareTreasure, ZoneDataManager.Treasure.Rare);
        RefreshTreasure(campaignKeys, ZoneDataManager.Treasure.Key);

        showingCount = 0;

        normalCount = ZoneManager.Instance.TreasureCount(ZoneDataManager.Treasure.Normal);
		if (normalCount > 0)
		{
			showingCount++;
			// The preview is raised to the real count, so it never sits below it; nothing shown
			// here lowers it.
			if (normalCount > normalPreview)
			{
				normalPreview = normalCount;
			}
		}

        rareCount = ZoneManager.Instance.TreasureCount(ZoneDataManager.Treasure.Rare);
		if (rareCount > 0)
		{
			showingCount++;
			if (rareCount > rarePreview)
			{
				rarePreview = rareCount;
			}
		}

		campaignKeyCount = ZoneManager.Instance.TreasureCount(ZoneDataManager.Treasure.Key);
		if (campaignKeyCount > 0)
		{
			showingCount++;
			if (campaignKeyCount > campaignKeyPreview)
			{
				campaignKeyPreview = campaignKeyCount;
			}
		}

        showingPreview = showingCount;
        if(showingCount == 0)
        {
            transform.localPosition = new Vector3(HideX, transform.localPosition.y, transform.localPosition.z);
        }
        else
        {
            transform.localPosition = new Vector3(ShowX, transform.localPosition.y, transform.localPosition.z);
        }

        float position = TreasureStartY;

        // Boxes are stacked by preview count, so a previewed type reserves its slot before its box
        // becomes visible.
        if (normalPreview > 0)
        {
            normalTreasure.transform.SetLocalY(position);
            position += TreasureDeltaY;
        }

        if (rarePreview > 0)
        {
            rareTreasure.transform.SetLocalY(position);
            position += TreasureDeltaY;
        }

        if (campaignKeyPreview > 0)
        {
            campaignKeys.transform.SetLocalY(position);
            position += TreasureDeltaY;
        }

        // With no types, the background is still sized for one while the panel sits at HideX.
        if (showingCount > 0)
        {
            slicedBox.Height = Heights[showingCount - 1];
            slicedBox.transform.SetLocalY(BoxPositions[showingCount - 1]);
        }
        else
        {
            slicedBox.Height = Heights[0];
            slicedBox.transform.SetLocalY(BoxPositions[0]);
        }
    }

    void ToggleTreasure(TreasureBox treasure, bool toggle)
    {
        treasure.gameObject.ToggleGameObject(toggle);
    }

    void RefreshTreasure(TreasureBox treasure, ZoneDataManager.Treasure type)
    {
        int count = ZoneManager.Instance.TreasureCount(type);
        // The box receives the live count and is deactivated when the count is zero.
        treasure.SetData(type, count, true);

        if (count == 0)
        {
            ToggleTreasure(treasure, false);
        }
        else
        {
            ToggleTreasure(treasure, true);
        }
    }
}
