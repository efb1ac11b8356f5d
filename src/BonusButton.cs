/*
 * Colors the bonus cost label red when the player owns zero of the token resource and white
 * otherwise; the color changes only when RefreshData is called.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class BonusButton : BanditsBehaviour
{
    [SerializeField]
    private IconAlignment bonusCost;

    public void RefreshData()
    {
        int tokensOwned = BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.TokenID);

        if (tokensOwned == 0)
        {
            bonusCost.Label.color = Color.red;
        }
        else
        {
            bonusCost.Label.color = Color.white;
        }
    }
}
