using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The news shown at start-up: the active news items, one a page, each with a button that does what its
/// ButtonLogic says.
/// </summary>
public class NewsPopup : PopupSingleton<NewsPopup>
{
    public TMPro.TextMeshPro Header;
    public TMPro.TextMeshPro Description;
    public TMPro.TextMeshPro ButtonLabel;
    public tk2dSprite Image;

    private List<NewsDataManager.NewsData> news = new List<NewsDataManager.NewsData>();
    private int index;

    public NewsDataManager.NewsData CurrentNews
    {
        get { return (index < news.Count) ? news[index] : null; }
    }

    public override void OpenPopup()
    {
        news = BanditsSingleton<NewsDataManager>.Instance.ParsedNews.Where(x => x.Active).ToList();
        index = 0;

        if (news.Count == 0)
        {
            base.OpenPopup();
            ClosePopup();
            return;
        }

        ShowNews();
        base.OpenPopup();
    }

    public void HandleNextClick()
    {
        index++;
        if (index >= news.Count)
        {
            ClosePopup();
            return;
        }

        ShowNews();
    }

    /// <summary>
    /// Does what the news item's button says.
    /// </summary>
    public void HandleButtonClick()
    {
        NewsDataManager.NewsData item = CurrentNews;
        ClosePopup();

        if (item == null || !BanditsSingleton<TownUIManager>.Initialized)
        {
            return;
        }

        TownUIManager townUI = BanditsSingleton<TownUIManager>.Instance;
        switch (item.ButtonLogic)
        {
            case NewsDataManager.ButtonLogic.MapScene:
            case NewsDataManager.ButtonLogic.EventHub:
                townUI.SendMessage("HandleCampaignClick");
                break;
            case NewsDataManager.ButtonLogic.HireMenu:
                townUI.OpenHireMenu();
                break;
            case NewsDataManager.ButtonLogic.PvPMenu:
                townUI.OpenPvPMenu();
                break;
            case NewsDataManager.ButtonLogic.MarketMenu:
                townUI.OpenMarketMenu();
                break;
        }
    }

    private void ShowNews()
    {
        NewsDataManager.NewsData item = CurrentNews;

        if (Header != null)
        {
            Header.text = item.LocalizedHeader;
        }
        if (Description != null)
        {
            Description.text = item.LocalizedDescription;
        }
        if (ButtonLabel != null)
        {
            ButtonLabel.text = item.LocalizedButton;
        }
        if (Image != null && !string.IsNullOrEmpty(item.Sprite))
        {
            Image.SetSprite(item.Sprite);
        }
    }
}
