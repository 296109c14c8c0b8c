using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game through the example's host with its own save folder; the log
/// (sounds, analytics, ads) is kept for assertions, and no callback may have thrown.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "catmerge-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();
    protected Host host;

    protected GameTest() => Debug.output = log;

    protected NetLiving hero => gameRoot.inst.HeroPlayer;
    protected UIMain ui => UIMain.inst;
    protected int[] Board => catManager.inst.catList.Select(c => c.id).ToArray();
    protected double Money => hero.userData.moneyb * Math.Pow(10, hero.userData.moneye);

    /// <summary>Starts (or restarts) the game on this test's save.</summary>
    protected Host Start() => host = new Host(saveDir);

    /// <summary>Starts a game whose tutorial is already finished and whose save was changed as
    /// given, saved and read back.</summary>
    protected Host StartPlayed(Action<UserData> edit = null)
    {
        Start();
        hero.userData.newbie = -1;
        edit?.Invoke(hero.userData);
        host.Quit();
        return Start();
    }

    /// <summary>Changes ud.dat as the game wrote it (decoded and encoded with the game's pair).</summary>
    protected void EditSave(Action<UserData> edit)
    {
        string path = Path.Combine(saveDir, "ud.dat");
        var data = JsonConvert.DeserializeObject<UserData>(CChangeStr.jje(File.ReadAllText(path)));
        edit(data);
        File.WriteAllText(path, CChangeStr.jja(JsonConvert.SerializeObject(data)));
    }

    /// <summary>Runs commands as typed at the example; returns what they print.</summary>
    protected string Run(params string[] commands) => string.Join("\n", commands.Select(c => host.Run(c)));

    public void Dispose()
    {
        Debug.output = Console.Error;
        Environment.SetEnvironmentVariable("CATS_NO_AD", null);
        if (Directory.Exists(saveDir))
            Directory.Delete(saveDir, true);
        Assert.Empty(StandIn.errors);
    }
}
