/*
 * Renders one cell of the season reward table from a PvPRewardData, or an empty cell for null. The
 * cell shows either a hero silhouette or a scaled item icon. It then shows a top-rank label, a
 * claimed mark, or the badge requirement. The background sprite is chosen from the cell's
 * serialized position type, with an event variant during PvP events. Claimed state is derived from
 * the player's current badge count each time data is set.
 */
using TMPro;
using UnityEngine;

public class RewardCell : BanditsBehaviour
{
    // Constants
    const float DesiredSize = 25.0f;

    // Enumerators
    public enum Type
    {
        End,
        MiddleLight,
        MiddleDark
    };

    // Serialized Variables
    [SerializeField]
    Type currentType;

    // Public Variables
    public IconBox IconBox;
    public tk2dSprite Other;
    public GameObject Top;
    public TextMeshPro TopLabel;
    public GameObject Required;
    public TextMeshPro RequiredLabel;
    public GameObject Claimed;
    public TextMeshPro Quantity;

    // Serialized Variables
    [SerializeField]
    tk2dSprite heroSilhouette;

    // Private Variables
    TextMeshPro calloutLabel;
    tk2dSprite background;

    /******************
    Interface Functions
    ******************/
    void Awake()
    {
        AssignComponents();
    }

    /// <summary>
    /// Null-guarded, so repeated calls keep the components already found; the callout label is
    /// found by the child path Content/Callout.
    /// </summary>
    void AssignComponents()
    {
        if (background == null)
        {
            background = GetComponent<tk2dSprite>();
        }

        if (calloutLabel == null)
        {
            calloutLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Content/Callout");
        }
    }

    /// <summary>
    /// Every element's visibility is reset before anything is shown, so a reused cell keeps nothing
    /// from its previous reward. A null reward returns straight after hiding everything, which
    /// leaves the background sprite and callout as they were.
    /// </summary>
    public void SetData(PvPDataManager.PvPRewardData rewardData)
    {
        // For example, 120 badges counts a 100-badge reward as claimed.
        bool isClaimed = rewardData != null && BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.BadgeID) >= rewardData.Requirement;
        heroSilhouette.gameObject.SetActive(false);
        IconBox.gameObject.SetActive(rewardData != null);
        Top.SetActive(rewardData != null);
        TopLabel.gameObject.SetActive(rewardData != null);
        Required.SetActive(rewardData != null);
        RequiredLabel.gameObject.SetActive(rewardData != null);
        Quantity.gameObject.SetActive(rewardData != null);
        Claimed.SetActive(false);
        if (rewardData == null)
            return;

        if (rewardData.RewardData.RewardType == RewardDataManager.RewardType.Hero)
        {
            heroSilhouette.gameObject.SetActive(true);
            IconBox.gameObject.SetActive(false);
        }
        else
        {
            IconBox.SetData(rewardData.RewardData, false, rewardData.RewardData.RawQuantity, BanditsUtils.IconType.Small);

            // Scale Icon
            float width = IconBox.Icon.GetBounds().size.x;
            float height = IconBox.Icon.GetBounds().size.y;
            float biggestWidth = Mathf.Max(width, height);
            if (biggestWidth > DesiredSize)
            {
                float multiplier = DesiredSize/biggestWidth;
                IconBox.Icon.transform.localScale = new Vector3(multiplier, multiplier, 1.0f);
            }
        }

        // Rank rewards show Requirement as the rank and never show the claimed mark.
        if (rewardData.TopPlayers)
        {
            Top.SetActive(true);
            Required.SetActive(false);
            TopLabel.text = I2.Loc.ScriptLocalization.Town.TopRank.ParseStringParam("rank", rewardData.Requirement.ToString());
        }
        else
        {
            Top.SetActive(false);
            if (isClaimed)
            {
                Claimed.SetActive(true);
                Required.SetActive(false);

                // Desaturates the whole cell to 0.1, then sets the claimed mark to full saturation
                // after it.
                GeneralUtils.SetMaterialFloat(gameObject, "_Sat", 0.1f);
                GeneralUtils.SetMaterialFloat(Claimed, "_Sat", 1.0f);
            }
            else
            {
                Required.SetActive(true);
                RequiredLabel.SetText("{0}", rewardData.Requirement);

                GeneralUtils.SetMaterialFloat(gameObject, "_Sat", 1.0f);
            }
        }

        // LTE
        string spriteVariation = string.Empty;
        // The event variant and callout appear only during a PvP event, for event-type rewards not
        // yet claimed. The suffix turns, for example, "cellEnd" into "cellEndLTE".
        if (BanditsSingleton<GameManager>.Instance.IsCurrentEventPvP && rewardData.RewardType == PvPDataManager.RewardType.Event && !isClaimed)
        {
            spriteVariation = "LTE";
            calloutLabel.gameObject.SetActive(true);
        }
        else
        {
            calloutLabel.gameObject.SetActive(false);
        }

        switch (currentType)
        {
            case Type.End:
                background.SetSprite("cellEnd" + spriteVariation);
                break;
            case Type.MiddleLight:
                background.SetSprite("cellMiddleLight" + spriteVariation);
                break;
            case Type.MiddleDark:
                background.SetSprite("cellMiddleDark" + spriteVariation);
                break;
        }
    }
}
