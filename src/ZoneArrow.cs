/*
 * Shows a direction arrow in a zone, picks one of three arrow objects by type, turns its sprite to
 * a direction, fades it in or out, and spends one resource in HandleClick. SetType sets
 * currentObject and currentSprite, which Start, FaceDirection and the fade methods then use, so it
 * must run before them; Start calls it with the serialized type. The collider stays off from Awake
 * until FadeInArrow turns it on, and FadeOutArrow turns it off again. HandleClick takes mana in
 * event zones and stamina elsewhere; with at least one unit it deducts one, saves, hides the arrow
 * and raises OnClick, otherwise it opens a popup.
 */
using System;
using System.Globalization;
using S13Audio;
using UnityEngine;

public class ZoneArrow : BanditsBehaviour
{
    public delegate void ZoneArrowDelegate();

    public event ZoneArrowDelegate OnClick;

    public enum ArrowType
    {
        Normal,
        Bonus,
        Boss
    }

    const float FadeDuration = 0.5f;
    const float FadeDelay = 0.0f;

    const string NormalArrow = "normalArrow";
    const string BossArrow = "bossArrow";
    const string MiniBossArrow = "minibossArrow";

    public GameObject Normal;
    public tk2dSprite NormalSprite;
    public GameObject Bonus;
    public tk2dSprite BonusSprite;
    public GameObject Boss;
    public tk2dSprite BossSprite;

    public PulseButton PulseButton;
    public FloatNotice StaminaNotice;

    /// <summary>
    /// Serialized but hidden from the Inspector, so the chosen type, direction, object and sprite
    /// are stored with the component without being hand-edited.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    ArrowType currentType;
    [HideInInspector]
    [SerializeField]
    Actor.Direction currentDirection;

    [SerializeField]
    [HideInInspector]
    GameObject currentObject;
    [SerializeField]
    [HideInInspector]
    tk2dSprite currentSprite;

    private void Awake()
    {
        // The arrow cannot take clicks while it is invisible; only FadeInArrow turns the collider
        // back on.
        GeneralUtils.ToggleCollider(gameObject, false);
    }

    void Start()
    {
        // Re-applying the stored type sets currentObject before it is made fully transparent
        // below.
        SetType(currentType);

        GeneralUtils.SetAlpha(StaminaNotice.gameObject, 0.0f, true);
        GeneralUtils.SetAlpha(currentObject.gameObject, 0.0f, true);
    }

    public void SetType(ArrowType type)
    {
        // All three are turned off first so only the chosen object stays active. The switch has no
        // default, so a value outside the three enum members leaves the previous currentObject in
        // place.
        Normal.gameObject.SetActive(false);
        Bonus.gameObject.SetActive(false);
        Boss.gameObject.SetActive(false);

        currentType = type;
        switch (type)
        {
            case ArrowType.Normal:
                currentObject = Normal;
                currentSprite = NormalSprite;
                break;
            case ArrowType.Bonus:
                currentObject = Bonus;
                currentSprite = BonusSprite;
                break;
            case ArrowType.Boss:
                currentObject = Boss;
                currentSprite = BossSprite;
                break;
        }
        currentObject.gameObject.SetActive(true);
    }

    public void FaceDirection(Actor.Direction direction)
    {
        currentDirection = direction;

        // The sprite name is this prefix plus "Front" or "Back"; for example, a Boss arrow facing
        // Up becomes "bossArrowBack". Bonus uses the miniboss prefix.
        string arrowNaming = NormalArrow;
        if (currentType == ArrowType.Boss)
        {
            arrowNaming = BossArrow;
        }
        else if (currentType == ArrowType.Bonus)
        {
            arrowNaming = MiniBossArrow;
        }

        // Two sprites plus a mirrored x scale give four facings: Up and Right share Back, with
        // Right mirrored, and Left and Down share Front, with Down mirrored. Any other direction
        // is treated as Right.
        switch (direction)
        {
            case Actor.Direction.Up:
                currentSprite.SetSprite(arrowNaming + "Back");
                currentSprite.transform.localScale = new Vector3(1.0f, currentSprite.transform.localScale.y, currentSprite.transform.localScale.z);
                break;
            case Actor.Direction.Down:
                currentSprite.SetSprite(arrowNaming + "Front");
                currentSprite.transform.localScale = new Vector3(-1.0f, currentSprite.transform.localScale.y, currentSprite.transform.localScale.z);
                break;
            case Actor.Direction.Left:
                currentSprite.SetSprite(arrowNaming + "Front");
                currentSprite.transform.localScale = new Vector3(1.0f, currentSprite.transform.localScale.y, currentSprite.transform.localScale.z);
                break;
            case Actor.Direction.Right:
            default:
                currentSprite.SetSprite(arrowNaming + "Back");
                currentSprite.transform.localScale = new Vector3(-1.0f, currentSprite.transform.localScale.y, currentSprite.transform.localScale.z);
                break;
        }
        PulseButton.RefreshScale();
    }

    public void ToggleArrow(bool toggle)
    {
        if (toggle)
        {
            bool allowArrow = true;

            // A Bonus arrow shows only by chance. The chance is parsed with the invariant culture,
            // so "0.3" reads the same in every locale. With 0.3, a roll of 0.5 hides the arrow and
            // a roll of 0.2 shows it.
            if (currentType == ArrowType.Bonus)
            {
                float arrowChance = float.Parse(GeneralDataManager.Instance.FindValue("MiniBossArrowChance"), CultureInfo.InvariantCulture);
                if (UnityEngine.Random.Range(0.0f, 1.0f) > arrowChance)
                {
                    allowArrow = false;
                }
            }
            if (allowArrow)
            {
                RecoverPanel.Instance.ToggleShow(true);
                ZoneHUD.Instance.ToggleShow(true);

                // Invoke finds the method by its name string, so renaming FadeInArrow would stop
                // the fade without a compile error.
                Invoke("FadeInArrow", FadeDelay);
            }
        }
        else
        {
            // Hiding does not close RecoverPanel or ZoneHUD; only HandleClick closes RecoverPanel.
            FadeOutArrow();
        }
    }

    void FadeInArrow()
    {
        GeneralUtils.TweenAlpha(currentObject.gameObject, 1.0f, FadeDuration, true);
        PulseButton.PlayPulse();

        GeneralUtils.ToggleCollider(gameObject, true);
    }

    void FadeOutArrow()
    {
        GeneralUtils.TweenAlpha(currentObject.gameObject, 0.0f, FadeDuration, true);
        PulseButton.StopPulse();

        GeneralUtils.ToggleCollider(gameObject, false);
    }

    void HandleClick()
    {
        ResourceDataManager.ResourceData resource = null;
        if (GameManager.Instance.IsCurrentEventZone)
        {
            resource = ResourceDataManager.Instance.FindResource(ResourceDataManager.Instance.ManaID);
        }
        else
        {
            resource = ResourceDataManager.Instance.FindResource(ResourceDataManager.Instance.StaminaID);
        }

        // At least one whole unit is needed. The deduction is saved at once, before any effects
        // run.
        if (PlayerManager.Instance.FindResourceQuantity(resource.ID) >= 1)
        {
            PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord("Use " + resource.Name, "Arrow", PlayerManager.TransactionRecord.AcquireType.Earned, true);
            PlayerManager.Instance.AddResource(resource.ID, -1, record, "Arrow Click", OverflowType.None);
            PlayerManager.Instance.Save();

            if (ZoneManager.Instance.EnableStaminaEffects)
            {
                StaminaNotice.gameObject.SetActive(true);
                StaminaNotice.GetComponent<IconAlignment>().SetData(resource, -1, BanditsUtils.IconType.Small);
                StaminaNotice.StartEffect();

                AudioManager.Instance.PlayAudio("ui_resource_water_spend");
            }

            FadeOutArrow();
            RecoverPanel.Instance.ToggleShow(false);

            if (PlayerManager.Instance.EquipMount > 0)
            {
                AudioManager.Instance.PlayAudio("sfx_anim_walking_mount");
            }
            else
            {
                AudioManager.Instance.PlayAudio("sfx_anim_walking");
            }

            // OnClick runs last, after the resource is spent and the arrow has begun fading out.
            if (OnClick != null)
            {
                OnClick();
            }
        }
        else
        {
            // The popup asks for the shortfall up to capacity. For example, with a capacity of 10
            // and 0 held, it asks for 10.
            MoreResourcesPopup.Instance.SetData(resource, resource.Capacity - PlayerManager.Instance.FindResourceQuantity(resource.ID));
            MoreResourcesPopup.Instance.OpenWoodPopup();
        }
    }
}
