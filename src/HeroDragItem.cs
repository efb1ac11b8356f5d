using UnityEngine;

/// <summary>
/// A hero the player drags between the roster, the team, the saloon and the promotion recipe.
/// </summary>
[RequireComponent(typeof(HeroBoxItem))]
public class HeroDragItem : DragItem
{
    #region Nested Classes
    public class HeroMetaData : DragItem.MetaData
    {
        public HeroMetaData()
        {
            Profile = null;
            Reset();
        }

        public HeroMetaData(HeroProfile profile)
        {
            Profile = profile;
            Reset();
        }

        public HeroMetaData(HeroMetaData meta) : base(meta)
        {
            Profile = meta.Profile;
            SelectionToggle = meta.SelectionToggle;
            VisibleToggle = meta.VisibleToggle;
        }

        public HeroProfile Profile { get; set; }

        public bool SelectionToggle { get; set; }

        public bool VisibleToggle { get; set; }

        public override void Reset()
        {
            SelectionToggle = false;
            VisibleToggle = true;
            base.Reset();
        }
    }
    #endregion

    #region Public Members
    public tk2dSprite Frame;
    public GameObject Center;
    public TMPro.TextMeshPro CenterLabel;
    #endregion

    #region Private Members
    private HeroBoxItem heroBoxItem;
    #endregion

    #region Public Properties
    public HeroMetaData HeroData
    {
        get { return Data as HeroMetaData; }
        set { Data = value; }
    }

    public HeroProfile Profile
    {
        get { return (HeroData != null) ? HeroData.Profile : null; }
    }
    #endregion

    #region Lifecycle
    protected override void Awake()
    {
        base.Awake();
        Data = new HeroMetaData();
        heroBoxItem = GetComponent<HeroBoxItem>();
    }
    #endregion

    #region Public Methods
    public void SetData(HeroMetaData meta)
    {
        HeroData = meta;

        if (heroBoxItem == null)
        {
            heroBoxItem = GetComponent<HeroBoxItem>();
        }

        if (BanditsUtils.ValidHeroProfile(meta.Profile))
        {
            heroBoxItem.SetData(meta.Profile);
        }
        else
        {
            heroBoxItem.SetBackground(null);
        }

        RefreshState();
    }

    public void CopyData(HeroMetaData meta)
    {
        SetData(new HeroMetaData(meta));
    }

    public override void RefreshState()
    {
        if (Frame != null)
        {
            Frame.spriteId = Frame.GetSpriteIdByName(HeroData.SelectionToggle ? "boxHeroSelect" : "boxHero");
        }

        base.RefreshState();
    }

    public void ToggleSelection(bool toggle)
    {
        HeroData.SelectionToggle = toggle;
        RefreshState();
    }

    /// <summary>
    /// Shows or hides the label over the middle of the box.
    /// </summary>
    public void ToggleCenter(bool toggle, string text)
    {
        if (Center != null)
        {
            Center.SetActive(toggle && !string.IsNullOrEmpty(text));
        }

        if (CenterLabel != null)
        {
            CenterLabel.text = text;
        }
    }
    #endregion
}
