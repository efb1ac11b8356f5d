/*
 * A draggable mount slot whose drag payload is a MountMetaData holding the mount plus selection
 * and visibility flags. SetData forwards the mount to the sibling MountBoxItem and applies the
 * selection flag, which picks the frame sprite before the base refresh runs. CopyData stores a new
 * copy, so toggling flags later does not change the source metadata.
 */
using UnityEngine;


[RequireComponent( typeof( MountBoxItem ) )]
public class MountDragItem : DragItem
{
    private const float DragThreshold = 3;

    public tk2dSprite Frame;

    private MountBoxItem mountBoxItem;


    public MountMetaData MountData
    {
        get { return Data as MountMetaData; }
        set { Data = value; }
    }


    protected override void Awake()
    {
        base.Awake();
        // Empty metadata exists from Awake on, so ToggleSelection has an object to write to before
        // SetData.
        Data = new MountMetaData();
        mountBoxItem = GetComponent<MountBoxItem>();

        ToggleSelection( false );
    }


    public void SetData( MountMetaData meta )
    {
        MountData = meta;

        // Looked up again in case SetData is called before Awake has run.
        if ( mountBoxItem == null ) { mountBoxItem = GetComponent<MountBoxItem>(); }
        mountBoxItem.SetData( MountData.MountData );
        ToggleSelection( MountData.SelectionToggle );
    }

    public void CopyData( MountMetaData meta )
    {
        SetData( new MountMetaData( meta ) );
    }

    public override void RefreshState()
    {
        Frame.spriteId = Frame.GetSpriteIdByName( MountData.SelectionToggle ? "boxMountSelect" : "boxMount" );
        base.RefreshState();
    }

    public void ToggleSelection( bool toggle )
    {
        MountData.SelectionToggle = toggle;
        RefreshState();
    }

    public void ToggleVisible( bool toggle )
    {
        MountData.VisibleToggle = toggle;
        RefreshState();
    }

    public class MountMetaData : DragItem.MetaData
    {
        #region Constructor

        /// <summary>
        /// Reset leaves selection off and visibility on.
        /// </summary>
        public MountMetaData()
        {
            MountData = null;
            Reset();
        }

        public MountMetaData( MountDataManager.MountData p )
        {
            MountData = p;
            Reset();
        }

        /// <summary>
        /// The copy constructor keeps the source's flags instead of resetting them.
        /// </summary>
        public MountMetaData( MountMetaData meta ) : base( meta )
        {
            MountData = meta.MountData;
            SelectionToggle = meta.SelectionToggle;
            VisibleToggle = meta.VisibleToggle;
        }
        #endregion

        #region Properties

        public MountDataManager.MountData MountData { get; set; }

        public bool SelectionToggle { get; set; }

        public bool VisibleToggle { get; set; }

        #endregion

        #region Public

        public override void Reset()
        {
            SelectionToggle = false;
            VisibleToggle = true;
            base.Reset();
        }
        #endregion
    }
}
