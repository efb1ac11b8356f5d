using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// Manages a singleton for the timed bonuses (Bonuses.csv: ID, Name, Effect, Duration in seconds, Icon, LocKey,
/// AB test name, AB test group).
/// </summary>
public class BonusDataManager : DataManager<BonusDataManager>
{
    public class BonusData
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public float Effect { get; set; }
        public int Duration { get; set; }
        public string Icon { get; set; }
        public string LocalizationKey { get; set; }

        public void SetIcon(tk2dSprite sprite)
        {
            sprite.SetSprite(BanditsSingleton<ResourceAssetManager>.Instance.DataForName("ResourceAssets"), Icon);
        }

        public string LocalizedName
        {
            get { return ScriptLocalization.Get("BonusNames/" + LocalizationKey); }
        }

        public string LocalizedDescription
        {
            get { return ScriptLocalization.Get("BonusDescriptions/" + LocalizationKey); }
        }
    }

    public TextAsset Bonuses;

    private List<BonusData> gameBonuses = new List<BonusData>();

    public List<BonusData> GameBonuses
    {
        get { return gameBonuses; }
    }

    public override void ParseLocal()
    {
        ParseServer(new List<string>() { Bonuses.text });
    }

    public override bool ParseServer(List<string> serverData)
    {
        try
        {
            gameBonuses = new List<BonusData>();

            foreach (List<string> row in GeneralDataManager.TableRows(serverData[0], "Bonuses", 4, 6))
            {
                BonusData data = new BonusData();
                data.ID = int.Parse(row[0]);
                data.Name = row[1];
                data.Effect = BanditsUtils.ParsePercent(row[2]);
                data.Duration = int.Parse(row[3]);
                data.Icon = row.Count > 4 ? row[4] : string.Empty;
                data.LocalizationKey = row.Count > 5 ? row[5] : row[1];
                gameBonuses.Add(data);
            }

            return true;
        }
        catch (System.Exception e)
        {
            DisableLogging.Logger.LogError(e.Message + e.StackTrace);
        }

        return false;
    }

    public BonusData FindBonus(string name)
    {
        return gameBonuses.Find(x => x.Name == name);
    }

    public BonusData FindBonus(int id)
    {
        return gameBonuses.Find(x => x.ID == id);
    }
}
