using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages a singleton for the asset bundles each scene needs (Assets.csv: ID, Bundle, Scene, Preload,
/// AB test name, AB test group).
/// </summary>
public class AssetDataManager : DataManager<AssetDataManager>
{
    public class AssetData
    {
        public int ID { get; set; }
        public string Bundle { get; set; }
        public string Scene { get; set; }
        public bool Preload { get; set; }
    }

    public TextAsset Assets;

    private List<AssetData> gameAssets = new List<AssetData>();

    public List<AssetData> GameAssets
    {
        get { return gameAssets; }
    }

    public override void ParseLocal()
    {
        ParseServer(new List<string>() { Assets.text });
    }

    public override bool ParseServer(List<string> serverData)
    {
        try
        {
            gameAssets = new List<AssetData>();

            foreach (List<string> row in GeneralDataManager.TableRows(serverData[0], "Assets", 3, 4))
            {
                AssetData data = new AssetData();
                data.ID = int.Parse(row[0]);
                data.Bundle = row[1];
                data.Scene = row[2];
                data.Preload = row.Count > 3 && row[3] == "Yes";
                gameAssets.Add(data);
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
    /// Lists the bundles the scene (and the campaign it preloads, if any) needs: those loaded before it opens,
    /// and those downloaded for later.
    /// </summary>
    public void CompilePreloadAssets(string preloadCampaign, string sceneName, out List<string> preload, out List<string> download)
    {
        preload = new List<string>();
        download = new List<string>();

        foreach (AssetData data in gameAssets)
        {
            if (data.Scene != sceneName && (string.IsNullOrEmpty(preloadCampaign) || data.Scene != preloadCampaign))
            {
                continue;
            }

            if (data.Preload)
            {
                preload.Add(data.Bundle);
            }
            else
            {
                download.Add(data.Bundle);
            }
        }
    }
}
