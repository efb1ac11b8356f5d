/*
 * Shows a mount's icon, hiding the icon object for a null mount and otherwise letting the mount
 * data set the sprite.
 */
using UnityEngine;


[System.Serializable]
public class MountInterface
{
    public tk2dSprite Icon;


    public void SetData( MountDataManager.MountData mountData )
    {
        if ( mountData == null )
        {
            Icon.gameObject.SetActive( false );
        }
        else
        {
            Icon.gameObject.SetActive( true );
            mountData.SetIcon( Icon );
        }
    }
}
