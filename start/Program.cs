// The start: plays the part of Unity's player. It loads SplashScene from its scene list, runs frames at
// 30 a second of real time, prints the game's log, and ends on Application.Quit, on Ctrl+C, or after the
// number of seconds given as its argument. It plays the game as a phone does: in the editor the game hands
// out in-app products unpaid, so nothing here plays it as the editor does.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        double seconds = double.PositiveInfinity;
        foreach (string arg in args)
        {
            if (double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out double s))
            {
                seconds = s;
            }
        }

        bool stop = false;
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            stop = true;
        };

        // The game's own assembly is loaded before the first scene names its components.
        typeof(BanditsBehaviour).Assembly.GetTypes();
        Host.LoadFirstScene("SplashScene");

        Stopwatch clock = Stopwatch.StartNew();
        long frames = 0;
        while (!stop && !Host.QuitRequested && clock.Elapsed.TotalSeconds < seconds)
        {
            Host.RunFrame();
            frames++;
            double ahead = frames * Host.FrameTime - clock.Elapsed.TotalSeconds;
            if (ahead > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }
        Host.Broadcast("OnApplicationQuit", null);
        return 0;
    }
}
