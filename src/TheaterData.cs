using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// Manages a singleton for all Theater item data.
/// Use to query information on Theater items.
/// </summary>

public class TheaterDataManager : DataManager<TheaterDataManager>
{
    public TextAsset Theater;

    private List<TheaterData> parsedTheater;

    public List<TheaterData> ParsedTheater
    {
        get
        {
            return parsedTheater;
        }
    }

    /// <summary>
    /// Parse the local Theater CSV data.
    /// </summary>
    public override void ParseLocal()
    {
        ParseServer(new List<string>() { Theater.text });
    }

    /// <summary>
    /// Parse the server's Theater CSV data.
    /// </summary>
    public override bool ParseServer(List<string> serverData)
    {
        try
        {
            ParseTheater(serverData[0]);
            return true;
        }
        catch (System.Exception e)
        {
            DisableLogging.Logger.LogError(e.Message + e.StackTrace);
        }

        return false;
    }

    /// <summary>
    /// Parses the specified CSV data.
    /// </summary>
    /// <param name="data">CSV data.</param>
    private void ParseTheater(string data)
    {
        // Clear old results
        parsedTheater = new List<TheaterData>();

        // Parse 
        var dataGrid = CSVParser.Parse(data);
        for (int i = 1; i < dataGrid.Count; ++i)
        {
            int id = 0;
            string reward = null;
            string rewardName = null;
            string localizationKey = null;
            string abTestGroup = null;
            string abTestSubGroup = null;

            // Skip the header row at index 0
            var row = dataGrid[i];
            for (int j = 0; j < row.Count; ++j)
            {
                var value = row[j];
                if (value.Length <= 0)
                {
                    continue;
                }

                switch (j)
                {
                    case 0:
                        id = int.Parse(value);
                        break;
                    case 1:
                        reward = value;
                        break;
                    case 2:
                        rewardName = value;
                        break;
                    case 3:
                        localizationKey = value;
                        break;
                    case 4:
                        abTestGroup = value;
                        break;
                    case 5:
                        abTestSubGroup = value;
                        break;
                }
            }

            if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestGroup, "Theater", abTestSubGroup))
            {
                // Find our reward
                var rewardData = BanditsSingleton<RewardDataManager>.Instance.FindReward(reward);

                // Hand off a clone with new name if necessary
                if (!string.IsNullOrEmpty(rewardName))
                {
                    rewardData = BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(rewardData, rewardName, true);
                }

                // Add to our custom object
                parsedTheater.Add(new TheaterData(id, rewardData, localizationKey));
            }
        }
    }

    /// <summary>
    /// Returns the reward for filling the Theater bar.
    /// </summary>
    /// <value>Theater bar reward.</value>
    public RewardDataManager.RewardData BarReward
    {
        get
        {
            if (BanditsSingleton<PlayerManager>.Instance.FindFlag("FirstTimeTheaterBar"))
            {
                // We can find the normal reward
                return BanditsSingleton<RewardDataManager>.Instance.FindReward(BanditsSingleton<GeneralDataManager>.Instance.FindValue("TheaterReward"));
            }
            else
            {
                var normal = BanditsSingleton<RewardDataManager>.Instance.FindReward("Hero");
                return BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(normal, BanditsSingleton<GeneralDataManager>.Instance.FindValue("TheaterFirstHero"), true);
            }
        }
    }

    /// <summary>
    /// Store the data for a single Theater item.
    /// </summary>
    public class TheaterData
    {
        private string localizationKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:TheaterData"/> class.
        /// </summary>
        /// <param name="id">Theater item ID.</param>
        /// <param name="reward">Theater item reward.</param>
        /// <param name="localizationKey">Localization key.</param>
        public TheaterData(int id, RewardDataManager.RewardData reward, string localizationKey)
        {
            ID = id;
            Reward = reward;
            this.localizationKey = localizationKey;
        }

        public int ID { get; private set; }
        public RewardDataManager.RewardData Reward { get; private set; }

        public string LocalizedName
        {
            get
            {
                return ScriptLocalization.Get("TheaterNames/" + localizationKey, false);
            }
        }

        public string LocalizedDescription
        {
            get
            {
                return ScriptLocalization.Get("TheaterDescriptions/" + localizationKey, false);
            }
        }
    }
}
