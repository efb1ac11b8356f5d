/*
 * Stores a mount's data and hands it to an optional MountInterface for display; with no interface
 * assigned, only the data is stored.
 */
using UnityEngine;


[RequireComponent( typeof( tk2dSprite ) )]
public class MountBoxItem : BanditsBehaviour
{
    public MountInterface mountInterface;

    protected MountDataManager.MountData mountData = null;


    public void SetData( MountDataManager.MountData mountData )
    {
        this.mountData = mountData;

        if ( mountInterface == null ) { return; }
        mountInterface.SetData( mountData );
    }
}
