/*
 * Picks the unlock icon by upgrade rank: boost for rank 1, promotion for rank 2 and a filled star
 * for rank 3. Any other rank keeps whatever sprite was set before.
 */
using DisableLogging;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class UpgradeLabPopup : UpgradePopupSingleton<UpgradeLabPopup>
{
    public tk2dSprite Unlock;

    public override void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        base.SetData(upgradeData);

        if (upgradeData.Rank == 1)
        {
            Unlock.spriteId = Unlock.GetSpriteIdByName("iconBoost");
        }
        if (upgradeData.Rank == 2)
        {
            Unlock.spriteId = Unlock.GetSpriteIdByName("iconPromotion");
        }
        if (upgradeData.Rank == 3)
        {
            Unlock.spriteId = Unlock.GetSpriteIdByName("starFilled");
        }
    }
}
