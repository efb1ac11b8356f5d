/*
 * Holds character and mount names and skins, with no behaviour of its own.
 */
using UnityEngine;

public class ZoneCharacterOld : BanditsBehaviour
{
    public string CharacterName;
    public string CharacterSkin;
    public string MountName;
    public string MountSkin;
}
