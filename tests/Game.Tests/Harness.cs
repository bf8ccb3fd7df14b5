// Starts the game as the start command does (the host's scenes and assets on the stand-in engine),
// from fresh saved data in a temporary folder, and runs the host's typed commands.
using System;
using System.IO;
using lygame;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
    public static readonly string Repo = FindRepo(AppContext.BaseDirectory);
    public static StringWriter Log = new StringWriter();

    static Harness()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Scenes.Register();
    }

    static string FindRepo(string dir) => Directory.Exists(Path.Combine(dir, "stubs")) ? dir : FindRepo(Path.GetDirectoryName(dir));

    public static XR_GameData Data => XR_DataManager.Instance.data;

    /// <summary>A fresh world and fresh saved data, changed by edit and saved before the game starts.</summary>
    public static void Fresh(Action<XR_GameData> edit = null, bool redPacketsOn = true)
    {
        Log = new StringWriter();
        Console.SetOut(Log);
        Engine.Reset();
        LyAds.AdsAvailable = true;
        LyAds.AdsClosedEarly = false;
        LyGames.LastToast = null;
        XR_GameLoder.isOpenRedPacket = false;
        UnityEngine.Random.InitState(1);
        File.Delete(Path.Combine(Application.persistentDataPath, "gameData4.json"));
        XR_DataManager.Instance.data = XR_DataManager.Instance.ReadJsonData();
        edit?.Invoke(Data);
        XR_DataManager.Instance.SaveByJson();
        Environment.SetEnvironmentVariable("WWW_MAP", "https://game-switch.example/=" +
            (redPacketsOn ? Path.Combine(Repo, "stubs", "game-switch") + "/" : "/nonexistent/"));
    }

    /// <summary>Boots the first scene and waits until the current level's scene is loaded.</summary>
    public static void Boot(Action<XR_GameData> edit = null, bool redPacketsOn = true)
    {
        Fresh(edit, redPacketsOn);
        Engine.LoadFirstScene(Scenes.First);
        Engine.RunSeconds(0.5f);
    }

    /// <summary>Boots and starts the level from the main menu, with the new-player red packet closed.</summary>
    public static void Play(Action<XR_GameData> edit = null, bool redPacketsOn = false)
    {
        Boot(edit, redPacketsOn);
        Run("click Canvas/MainPanel/startBtn", "wait 0.4");
    }

    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var c in commands) Commands.Execute(c, output);
        return output.ToString();
    }

    public static GameObject Find(string path) => GameObject.Find(path);
    public static XR_GameCol Game => UnityEngine.Object.FindObjectOfType<XR_GameCol>();
    public static GameObject Hero => Game.Player;
}

public static class Play
{
    public static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    /// <summary>Drags upward from the screen's middle for the given time, then releases (which fires).</summary>
    public static string WalkForward(float seconds) =>
        Harness.Run("down 540 900", "move 540 1000", "wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture), "up");

    public static string Tap(Vector3 screen) =>
        Harness.Run(FormattableString.Invariant($"down {screen.x} {screen.y}"), "up");

    /// <summary>Stands in for a push that throws the enemy off the arena's side.</summary>
    public static void KnockOff(GameObject enemy) => enemy.transform.position = new Vector3(20, 0, enemy.transform.position.z);

    public static void PlaceEnemies(float z)
    {
        var enemies = Harness.Game.enemys1;
        for (int i = 0; i < enemies.Count; i++) enemies[i].transform.position = new Vector3(i - 1, 0, z);
    }
}
