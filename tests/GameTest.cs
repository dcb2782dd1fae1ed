// Base of the tests: a fresh engine world, its own saved-data folder and the captured stdout lines.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Player;
using PromoService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter captured = new StringWriter();
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        Host.Reset();
        // The framework's statics outlive scene loads, as in Unity: each test starts them as a fresh run does.
        PRIDALIN.InputX.enabled = true;
        PRIDALIN.UIControls.InRect = new Rect(0, 0, 1, 1);
        PRIDALIN.UIControls.ScaleFactor = 1f;
        Console.SetOut(captured);
    }

    static PromoServer promo;

    /// <summary>Starts the game as the player does: promotion stand-in, the five scenes, then the scene named.</summary>
    protected static void StartGame(string scene = "PRIDALIN_PromotionUpdated")
    {
        if (promo == null) promo = PromoServer.Start();
        promo.PointHosts();
        Scenes.RegisterAll();
        Host.LoadScene(scene);
    }

    /// <summary>Loads the player's demo of one component.</summary>
    protected static void StartDemo(string component) => ComponentDemo.Load(component);

    /// <summary>Runs player commands, one a line.</summary>
    protected static void Play(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    /// <summary>Everything printed since the test began.</summary>
    protected string Output => captured.ToString();

    /// <summary>The printed lines that start with the bracketed tag, e.g. "[scene]".</summary>
    protected string[] Lines(string tag) =>
        Output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(tag)).ToArray();

    public virtual void Dispose()
    {
        Console.SetOut(console);
        Host.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
