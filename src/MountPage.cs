/*
 * Displays one mount's icon, name, species and description. SetData stores the mount and raises
 * OnSetData even for null, so listeners also learn when the page is cleared. Fields are filled
 * only for a non-null mount, so on null the previous text stays.
 */
using UnityEngine;

using I2.Loc;
using TMPro;


public class MountPage : BanditsBehaviour
{
    public IconBox Icon;
    public TextMeshPro Name;
    public TextMeshPro Species;
    public TextMeshPro Desc;

    public event MountPageDelegate OnSetData;


    public MountDataManager.MountData MountData { get; private set; }


    private void Awake()
    {
        // Zeroes x and y but keeps z, placing the page at its parent's origin.
        transform.localPosition = new Vector3( 0, 0, transform.localPosition.z );
    }


    public void SetData( MountDataManager.MountData MountData )
    {
        this.MountData = MountData;

        if ( OnSetData != null )
        {
            OnSetData( this.MountData );
        }

        if ( this.MountData == null ) { return; }
        RefreshData();
    }

    public void RefreshData()
    {
        if ( MountData == null ) { return; }

        Icon.SetData( MountData, 0, true );
        Name.text = MountData.LocalizedName;
        Species.text = MountData.LocalizedSpecies;
        Desc.text = MountData.LocalizedDescription;
    }

    public delegate void MountPageDelegate( MountDataManager.MountData MountData );
}
