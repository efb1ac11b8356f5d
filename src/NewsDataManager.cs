/*
 * Parses news entries from CSV into ParsedNews, through the DataManager overrides. ParseLocal
 * sends the bundled asset down the same path as server data. Exceptions during parsing are logged
 * and reported as a false return instead of being thrown. NewsData.Active decides whether an entry
 * is live, using the game clock and either a duration or the availability of a MarketDataManager
 * in-app offer.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class NewsDataManager : DataManager<NewsDataManager>
{
    public TextAsset News;

    /// <summary>
    /// Null until the first parse. A parse that throws part-way leaves a partly filled list,
    /// because the list is replaced before rows are read.
    /// </summary>
    private List<NewsData> parsedNews;

    public List<NewsData> ParsedNews
    {
        get
        {
            return parsedNews;
        }
    }

    /// <summary>
    /// Unlike the market and mount managers, this has no editor check, so the bundled asset is
    /// parsed in any build.
    /// </summary>
    public override void ParseLocal()
    {
        ParseServer(new List<string>() { News.text });
    }

    /// <summary>
    /// Only the first string is used. An empty or null list throws inside the try, and the method
    /// returns false.
    /// </summary>
    public override bool ParseServer(List<string> serverData)
    {
        try
        {
            ParseNews(serverData[0]);
            return true;
        }
        catch (Exception e)
        {
            DisableLogging.Logger.LogError(e.Message + e.StackTrace);
        }
        return false;
    }

    private void ParseNews(string data)
    {
        parsedNews = new List<NewsData>();

        List<List<string>> rows = CSVParser.Parse(data);

        for (int i = 1; i < rows.Count; ++i)
        {
            int id = 0;
            string localizationKey = null;
            Type type = Type.Basic;
            string sprite = null;
            int startTime = 0;
            EndCondition endCondition = EndCondition.Duration;
            string endParameter = null;
            ButtonLogic buttonLogic = ButtonLogic.Nothing;
            string buttonLocalizationKey = null;
            bool showSpecial = false;
            string abTestName = null;
            string abTestGroup = null;

            List<string> row = rows[i];
            for (int j = 0; j < row.Count; ++j)
            {
                // Blank cells keep their defaults, so a row with no end condition uses Duration
                // and a blank button column uses Nothing.
                if (row[j].Length == 0)
                {
                    continue;
                }

                switch (j)
                {
                    case 0:
                        id = int.Parse(row[j]);
                        break;
                    case 1:
                        localizationKey = row[j];
                        break;
                    case 2:
                        type = (Type) Enum.Parse(typeof(Type), row[j]);
                        break;
                    case 3:
                        sprite = row[j];
                        break;
                    case 4:
                        startTime = int.Parse(row[j]);
                        break;
                    case 5:
                        endCondition = (EndCondition) Enum.Parse(typeof(EndCondition), row[j]);
                        break;
                    case 6:
                        endParameter = row[j];
                        break;
                    case 7:
                        buttonLogic = (ButtonLogic) Enum.Parse(typeof(ButtonLogic), row[j]);
                        break;
                    case 8:
                        buttonLocalizationKey = row[j];
                        break;
                    case 9:
                        // Only the exact text "Yes" enables showSpecial.
                        if (row[j].Equals("Yes"))
                        {
                            showSpecial = true;
                        }
                        else
                        {
                            showSpecial = false;
                        }
                        break;
                    case 10:
                        abTestName = row[j];
                        break;
                    case 11:
                        abTestGroup = row[j];
                        break;
                }
            }

            // The A/B filter uses the table name "News". Rejected rows are not added.
            if (KongregateManager.Instance.CheckABTestGroup(abTestName, "News", abTestGroup))
            {
            parsedNews.Add(new NewsData(id, localizationKey, type, sprite, startTime, endCondition, endParameter, buttonLogic, buttonLocalizationKey, showSpecial));
        }
    }
    }

    public enum Type
    {
        Basic,
        Event
    }

    public enum EndCondition
    {
        Duration,
        InAppPurchase
    }

    public enum ButtonLogic
    {
        Nothing,
        MapScene,
        HireMenu,
        PvPMenu,
        MarketMenu,
        EventHub
    }

    public class NewsData
    {
        private string localizationKey;
        private EndCondition endCondition;
        private string endParameter;
        private string buttonLocalizationKey;

        public NewsData(int id, string localizationKey, Type type, string sprite, int startTime, EndCondition endCondition, string endParameter, ButtonLogic buttonLogic, string buttonLocalizationKey, bool showSpecial)
        {
            ID = id;
            Type = type;
            Sprite = sprite;
            ShowSpecial = showSpecial;
            StartTime = startTime;
            ButtonLogic = buttonLogic;
            this.localizationKey = localizationKey;
            this.endCondition = endCondition;
            this.endParameter = endParameter;
            this.buttonLocalizationKey = buttonLocalizationKey;
        }

        public int ID { get; private set; }

        public Type Type { get; private set; }

        public string Sprite { get; private set; }

        public int StartTime { get; private set; }

        public bool ShowSpecial { get; private set; }

        public ButtonLogic ButtonLogic { get; private set; }

        /// <summary>
        /// An entry is never active at or before StartTime. For Duration, a positive endParameter
        /// ends it once elapsed time exceeds the duration: with StartTime 100 and duration 50, time
        /// 150 is active and time 151 is not. A duration of 0 or less never expires, and a
        /// non-numeric endParameter makes the entry inactive. For InAppPurchase, endParameter is an
        /// offer Name, and the entry lives only while that offer exists and CanPurchase allows it.
        /// </summary>
        public bool Active
        {
            get
            {
                int currentTime = GameManager.Instance.CurrentTime;
                if (currentTime > StartTime)
                {
                    switch (endCondition)
                    {
                        case EndCondition.Duration:
                            {
                                int duration = 0;
                                if (int.TryParse(endParameter, out duration))
                                {
                                    if (duration > 0)
                                    {
                                        if (currentTime - StartTime <= duration)
                                        {
                                            return true;
                                        }
                                        return false;
                                    }
                                    return true;
                                }
                            }
                            break;
                        case EndCondition.InAppPurchase:
                            {
                                MarketDataManager.BanditsProduct product = MarketDataManager.Instance.FindInAppProduct(endParameter);
                                if (product == null)
                                {
                                    return false;
                                }
                                if (!product.CanPurchase())
                                {
                                    return false;
                                }
                                if (product.Type == MarketDataManager.Type.OneTime)
                                {
                                    if (PlayerManager.Instance.IsOneTimeProductPurchased(product.ID))
                                    {
                                        return false;
                                    }
                                }
                                return true;
                            }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The header, subheader and description all use the same localizationKey under different
        /// prefixes.
        /// </summary>
        public string LocalizedHeader
        {
            get
            {
                return ScriptLocalization.Get("NewsHeaders/" + localizationKey);
            }
        }

        public string LocalizedSubeader
        {
            get
            {
                return ScriptLocalization.Get("NewsSubheaders/" + localizationKey);
            }
        }

        public string LocalizedDescription
        {
            get
            {
                return ScriptLocalization.Get("NewsDescriptions/" + localizationKey);
            }
        }

        /// <summary>
        /// Uses its own key, taken from the button column, separate from the entry's
        /// localizationKey.
        /// </summary>
        public string LocalizedButton
        {
            get
            {
                return ScriptLocalization.Get("NewsButtons/" + buttonLocalizationKey);
            }
        }
    }
}
