using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Manages a singleton for the achievements and leaderboards (Social.csv: ID, Key, Type, Goal, Check, Param,
/// AB test name, AB test group) and reports the player's progress to the sign-in service.
/// </summary>
public class SocialDataManager : DataManager<SocialDataManager>
{
    public enum Type
    {
        Achievement,
        Leaderboard,
    }

    public class SocialData
    {
        public int ID { get; set; }
        public string Key { get; set; }
        public Type Type { get; set; }
        public int Goal { get; set; }
        public string Check { get; set; }
        public int Param { get; set; }
    }

    public TextAsset SocialText;

    private List<SocialData> socialData = new List<SocialData>();

    public List<SocialData> GameSocial
    {
        get { return socialData; }
    }

    public void Setup()
    {
        Social.localUser.Authenticate(success =>
        {
            if (!success)
            {
                DisableLogging.Logger.LogWarning("SocialDataManager::Setup(void): Sign-in failed.");
            }
        });
    }

    public override void ParseLocal()
    {
        ParseServer(new List<string>() { SocialText.text });
    }

    public override bool ParseServer(List<string> serverData)
    {
        try
        {
            socialData = new List<SocialData>();

            foreach (List<string> row in GeneralDataManager.TableRows(serverData[0], "Social", 4, 6))
            {
                SocialData data = new SocialData();
                data.ID = int.Parse(row[0]);
                data.Key = row[1];
                data.Type = (Type)System.Enum.Parse(typeof(Type), row[2]);
                data.Goal = int.Parse(row[3]);
                data.Check = row.Count > 4 ? row[4] : string.Empty;
                data.Param = (row.Count > 5 && !string.IsNullOrEmpty(row[5])) ? int.Parse(row[5]) : 0;
                socialData.Add(data);
            }

            return true;
        }
        catch (System.Exception e)
        {
            DisableLogging.Logger.LogError(e.Message + e.StackTrace);
        }

        return false;
    }

    /// <summary>
    /// Adds to an achievement's progress and reports it as a percentage of its goal.
    /// </summary>
    public void AddProgress(string key, int amount)
    {
        SocialData data = socialData.Find(x => x.Key == key && x.Type == Type.Achievement);
        if (data == null)
        {
            return;
        }

        SocialProfile profile = FindProfile(key);
        if (profile.Completed)
        {
            return;
        }

        profile.Progress = Mathf.Min(data.Goal, profile.Progress + amount);
        profile.Completed = profile.Progress >= data.Goal;

        Social.ReportProgress(key, 100.0 * profile.Progress / Mathf.Max(1, data.Goal), null);
    }

    public void AddScore(string key, int score)
    {
        SocialData data = socialData.Find(x => x.Key == key && x.Type == Type.Leaderboard);
        if (data == null)
        {
            return;
        }

        SocialProfile profile = FindProfile(key);
        profile.Progress += score;

        Social.ReportScore(profile.Progress, key, null);
    }

    /// <summary>
    /// Completes the achievements for reaching a hero level.
    /// </summary>
    public void CheckLevelHero(int heroLevel)
    {
        foreach (SocialData data in socialData.Where(x => x.Check == "LevelHero" && heroLevel >= x.Param))
        {
            AddProgress(data.Key, data.Goal);
        }
    }

    /// <summary>
    /// Completes the achievements for a hero's training.
    /// </summary>
    public void CheckUpgradeHero(HeroProfile heroProfile)
    {
        int training = heroProfile.HeroTrainingHealth + heroProfile.HeroTrainingAttack + heroProfile.HeroTrainingDefense +
                       heroProfile.HeroTrainingLevel + heroProfile.HeroTrainingAim + heroProfile.HeroTrainingSpeed;

        foreach (SocialData data in socialData.Where(x => x.Check == "UpgradeHero" && training >= x.Param))
        {
            AddProgress(data.Key, data.Goal);
        }
    }

    private SocialProfile FindProfile(string key)
    {
        SocialProfile profile = BanditsSingleton<PlayerManager>.Instance.ProfileData.SocialQuests.FirstOrDefault(x => x.SocialID == key);
        if (profile == null)
        {
            profile = new SocialProfile(key);
            BanditsSingleton<PlayerManager>.Instance.ProfileData.AddSocial(profile);
        }

        return profile;
    }
}
