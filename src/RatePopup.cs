/*
 * Runs a rate-the-game popup with three views: the star row, a share page and a complaint page.
 * Init finds the child objects by path and subscribes to each star's click, and OnDestroy removes
 * those handlers. OpenPopup resets the popup to the star view. A star click saves a completion
 * flag, then picks the share or complaint view from the star's position.
 */
using I2.Loc;
using Prime31;
using System.Collections.Generic;
using UnityEngine;

public class RatePopup : PopupSingleton<RatePopup>
{
    private List<RateStar> rateStars = new List<RateStar>();

    private TMPro.TextMeshPro popupTitle;

    private GameObject rateRoot;
    private GameObject shareRoot;
    private GameObject complainRoot;
    private TMPro.TextMeshPro shareLabel;

    protected override void Init()
    {
        base.Init();

        AssignComponents();
        // Each star gets one handler here, and OnDestroy removes it with the same loop.
        for (int i = 0; i < rateStars.Count; i++)
        {
            rateStars[i].OnClick += HandleStarClick;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        for (int i = 0; i < rateStars.Count; i++)
        {
            rateStars[i].OnClick -= HandleStarClick;
        }
    }

    private void AssignComponents()
    {
        // Each lookup runs only while its field is empty, so calling this again does not search
        // again.
        if (popupTitle == null)
        {
            popupTitle = GeneralUtils.FindComponentInChild<TMPro.TextMeshPro>(gameObject, "Header/Title");
        }

        if (rateRoot == null)
        {
            rateRoot = transform.FindChild("Background/Content/Anchor/Rate").gameObject;
        }

        if (shareRoot == null)
        {
            shareRoot = transform.FindChild("Background/Content/Anchor/Share").gameObject;
        }

        if (complainRoot == null)
        {
            complainRoot = transform.FindChild("Background/Content/Anchor/Complain").gameObject;
        }

        if (shareLabel == null)
        {
            // The share label is searched under shareRoot, so shareRoot must be assigned before
            // this line.
            shareLabel = GeneralUtils.FindComponentInChild<TMPro.TextMeshPro>(shareRoot, "Top");
        }

        // Stars are added only when the list is empty, which keeps repeated calls from adding
        // duplicates. List order sets each star's rating.
        if (rateStars.Count == 0)
        {
            rateStars.Add(GeneralUtils.FindComponentInChild<RateStar>(gameObject, "Background/Content/Anchor/Rate/StarOne"));
            rateStars.Add(GeneralUtils.FindComponentInChild<RateStar>(gameObject, "Background/Content/Anchor/Rate/StarTwo"));
            rateStars.Add(GeneralUtils.FindComponentInChild<RateStar>(gameObject, "Background/Content/Anchor/Rate/StarThree"));
            rateStars.Add(GeneralUtils.FindComponentInChild<RateStar>(gameObject, "Background/Content/Anchor/Rate/StarFour"));
            rateStars.Add(GeneralUtils.FindComponentInChild<RateStar>(gameObject, "Background/Content/Anchor/Rate/StarFive"));
        }
    }

    public override void OpenPopup()
    {
        base.OpenPopup();

        // Close the child popups
        rateRoot.gameObject.SetActive(true);
        shareRoot.gameObject.SetActive(false);
        complainRoot.gameObject.SetActive(false);
    }

    private void HandleStarClick(RateStar rateStar)
    {
        BanditsSingleton<PlayerManager>.Instance.SetFlag("RatePopupComplete", true);
        BanditsSingleton<PlayerManager>.Instance.Save();

        // Close the child popups
        rateRoot.gameObject.SetActive(false);
        shareRoot.gameObject.SetActive(false);
        complainRoot.gameObject.SetActive(false);

        // The rating is the star's position plus one. For example, StarFour at index 3 gives 4. A
        // star not in the list leaves the rating at 0.
        int starIndex = 0;
        for (int i = 0; i < rateStars.Count; i++)
        {
            if (rateStar == rateStars[i])
            {
                starIndex = i + 1;
                break;
            }
        }

        // Open share pages based off the rating
        if (starIndex >= 4)
        {
            shareRoot.gameObject.SetActive(true);
            shareLabel.text = ScriptLocalization.Get("Town/RateUsDescriptionShareGoogle");
        }
        else
        {
            complainRoot.gameObject.SetActive(true);
            popupTitle.text = ScriptLocalization.Get("Town/ComplaintTitle");
        }
    }

    private void HandleShareClick()
    {
        // Open the rate page on google play
        EtceteraAndroid.openReviewPageInPlayStore(false);

        ClosePopup();
    }

    private void HandleComplainClick()
    {
        // Opens the complaint popup without closing this one.
        BanditsSingleton<ComplaintPopup>.Instance.OpenPopup();
    }
}
