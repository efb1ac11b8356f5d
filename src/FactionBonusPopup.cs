/*
 * Popup with no members of its own; its behaviour comes from WoodPopupSingleton.
 */
using UnityEngine;

public class FactionBonusPopup : WoodPopupSingleton<FactionBonusPopup>
{
    
}
