using System;
using System.IO;
using System.Reflection;
using NORBERIO;
using NORBERIO.Network;
using UnityEngine;

/// <summary>
/// Starts the game as the start program does: a fresh process state, SplashScene, frames until the town is loaded.
/// </summary>
public static class Game
{
    public static void NewPlayer()
    {
        Host.DataFolder = Path.Combine(Path.GetTempPath(), "bandits-tests", Guid.NewGuid().ToString("N"));
        SystemInfo.deviceUniqueIdentifier = "host-device";
        KongregateAPI.GetAPI().Services.SignIn(0, null);
    }

    /// <summary>The record a test's own change of the profile is booked under.</summary>
    public static PlayerManager.TransactionRecord Record()
    {
        return new PlayerManager.TransactionRecord("Test", "Test", PlayerManager.TransactionRecord.AcquireType.Earned, true);
    }

    /// <summary>
    /// Never as the editor: there the game's own DebugProfile hands out in-app products unpaid. A development
    /// build (Debug.isDebugBuild) keeps purchases in force.
    /// </summary>
    public static void Boot(bool developmentBuild = false)
    {
        Start(developmentBuild);
        if (!Host.RunUntil(() => Host.LoadedLevelName == "TownScene" && tk2dUIManager.Instance != null && tk2dUIManager.Instance.InputEnabled, 60))
        {
            throw new TimeoutException("The town did not load: " + string.Join("\n", Host.Errors));
        }
    }

    /// <summary>A player's tap on the scene object at that path (its tk2dUIItem), then a frame.</summary>
    public static void Tap(string path)
    {
        GameObject target = GameObject.Find(path);
        if (target == null)
        {
            throw new InvalidOperationException("Nothing to tap at " + path);
        }
        Tap(target.transform);
    }

    /// <summary>A player's tap on a scene object the game holds (a menu's button, a list's copy), then a frame.</summary>
    public static void Tap(Component target)
    {
        target.GetComponent<tk2dUIItem>().SimulateClick();
        Host.RunFrame();
    }

    public static void Start(bool developmentBuild = false)
    {
        Host.Reset();
        LGSingleton<LGServerCommunication>.Release();
        typeof(LoadingScreen).GetField("LoadingScreenHack", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Host.IsDebugBuild = developmentBuild;
        typeof(BanditsBehaviour).Assembly.GetTypes();
        Host.LoadFirstScene("SplashScene");
    }
}
