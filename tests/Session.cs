using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player as a user does: a fresh start, then commands; keeps the last screen.</summary>
public class Session
{
    public readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    public string screen;
    private Player player;

    public Session() { Restart(); }

    /// <summary>A new start of the player, the scripts' static state as a new process has it.</summary>
    public void Restart()
    {
        Engine.prefsPath = prefs;
        Environment.SetEnvironmentVariable("WWW_HOSTS", "promo.example=127.0.0.1");
        AdmobUtils.bannerView = AdmobUtils.hugeBannerView = null;
        AdmobUtils.interstitial = null;
        AdmobUtils.playCount = 3;
        SoundSettings.sound = true;
        CrossPromotionController.cp_version = 0;
        UnityEngine.Random.seed = 7;
        player = new Player();
        screen = player.Start();
    }

    /// <summary>Runs the commands; returns all that they printed.</summary>
    public string Do(params string[] commands)
    {
        string printed = "";
        foreach (string command in commands)
            printed += screen = player.Run(command);
        return printed;
    }

    private string[] Tokens(string line) { return line.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries); }

    public int Number(string label)
    {
        string[] tokens = Tokens(screen);
        return int.Parse(tokens[Array.IndexOf(tokens, label) + 1]);
    }

    /// <summary>The board's four rows, top first: 0 for an empty cell.</summary>
    public List<int[]> Board()
    {
        return screen.Split('\n').Select(Tokens)
            .Where(t => t.Length == 4 && t.All(c => c == "." || c.All(char.IsDigit)))
            .Select(t => t.Select(c => c == "." ? 0 : int.Parse(c)).ToArray()).ToList();
    }

    public int[] Tiles() { return Board().SelectMany(r => r).Where(v => v > 0).ToArray(); }

    /// <summary>Swipes round until the game is over.</summary>
    public void PlayToGameOver()
    {
        string[] swipes = { "swipe left", "swipe down", "swipe right", "swipe up" };
        for (int i = 0; !screen.Contains("GAME OVER"); i++)
        {
            Assert.True(i < 4000, "no game over");
            Do(swipes[i % 4]);
        }
    }

    public static string Promo
    {
        get
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root);
            return Path.Combine(root, "stubs", "promo");
        }
    }

    /// <summary>The cross-promotion server stand-in, running until disposed.</summary>
    public static IDisposable PromoServer()
    {
        Process server = Process.Start(new ProcessStartInfo("python3", Path.Combine(Promo, "server.py")) { RedirectStandardError = true });
        for (int i = 0; i < 100; i++)
        {
            try { new TcpClient("127.0.0.1", 8081).Dispose(); break; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        return new Stop(server);
    }

    private class Stop : IDisposable
    {
        private readonly Process process;
        public Stop(Process process) { this.process = process; }
        public void Dispose() { process.Kill(); process.WaitForExit(); }
    }
}
