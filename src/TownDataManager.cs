using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages a singleton for all town level data.
/// Use to query information on town data.
/// </summary>

public class TownDataManager : DataManager<TownDataManager>
{
    public TextAsset TownLevels;

    [SerializeField]
    private List<TownLevelData> parsedTownLevels;

    public List<TownLevelData> ParsedTownLevels
    {
        get
        {
            return parsedTownLevels;
        }
    }

    /// <summary>
    /// Parse the local CSV data.
    /// </summary>
    public override void ParseLocal()
    {
        ParseServer(new List<string>() { TownLevels.text });
    }

    /// <summary>
    /// Parse the server's CSV data.
    /// </summary>
    public override bool ParseServer(List<string> serverData)
    {
        try
        {
            ParseTownLevels(serverData[0]);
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
    private void ParseTownLevels(string data)
    {
        // Clear old results
        parsedTownLevels = new List<TownLevelData>();

        // Parse 
        var dataGrid = CSVParser.Parse(data);
        for (int i = 1; i < dataGrid.Count; ++i)
        {
            int level = 0;
            var rewards = new List<RewardDataManager.RewardData>();
            bool refillStamina = false;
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
                        level = int.Parse(value);
                        break;
                    case 1:
                    case 3:
                        if (!string.IsNullOrEmpty(value))
                        {
                            var reward = BanditsSingleton<RewardDataManager>.Instance.FindReward(value);
                            rewards.Add(BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(reward, row[j + 1], false));
                        }
                        break;
                    case 5:
                        if (value.Equals("Yes"))
                        {
                            refillStamina = true;
                        }
                        break;
                    case 6:
                        abTestGroup = value;
                        break;
                    case 7:
                        abTestSubGroup = value;
                        break;
                }
            }

            if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestGroup, "TownLevels", abTestSubGroup))
            {
                parsedTownLevels.Add(new TownLevelData(level, rewards, refillStamina));
            }
        }
    }

    /// <summary>
    /// Finds the specified town level.
    /// </summary>
    /// <param name="townLevel">Town level.</param>
    /// <returns>The town level.</returns>
    public TownLevelData FindTownLevel(int townLevel)
    {
        return parsedTownLevels.Find(x => x.Level == townLevel);
    }

    /// <summary>
    /// Store the data for a single town level data.
    /// </summary>
    public class TownLevelData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:TownLevelData"/> class.
        /// </summary>
        /// <param name="level">Town level.</param>
        /// <param name="rewards">Rewards for this level.</param>
        /// <param name="refillStamina">Whether or not stamina should be refilled.</param>
        public TownLevelData(int level, List<RewardDataManager.RewardData> rewards, bool refillStamina)
        {
            Level = level;
            Rewards = rewards;
            RefillStamina = refillStamina;
        }

        public int Level { get; private set; }
        public List<RewardDataManager.RewardData> Rewards { get; private set; }
        public bool RefillStamina { get; private set; }
    }
}
