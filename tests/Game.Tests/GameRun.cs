using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the Host as a new run of the program would, on its own data folder,
/// and runs Host commands, returning what they printed.
/// </summary>
public static class GameRun
{
    public static string DataPath { get; private set; }

    /// <summary>A fresh start on a new data folder, or on the given one (a second run of the same device).</summary>
    public static string Start(string dataPath = null, string store = null)
    {
        if (Environment.GetEnvironmentVariable("GAME_NET_REDIRECT") == null)
            Offline();
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("gk-data").FullName;
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("PLAYFAB_STORE", store ?? Path.Combine(DataPath, "cloud.json"));
        Engine.Reset();
        SceneKit.Panels.Clear();
        PlayerPrefs.Reload();
        // A new process starts with no signed-in player and no listeners left by the objects of the last run.
        foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly })
            foreach (Type t in a.GetTypes())
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsLiteral || t.ContainsGenericParameters)
                        continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) && f.GetValue(null) is Delegate d)
                    {
                        foreach (Delegate h in d.GetInvocationList())
                            if (h.Target is UnityEngine.Object o && o == null)
                                d = Delegate.Remove(d, h);
                        f.SetValue(null, d);
                    }
                    else if (t.Name == "PlayFabClientAPI" && f.FieldType == typeof(string))
                        f.SetValue(null, null);
                }
        return Capture(HostProgram.Start);
    }

    /// <summary>A fresh start that then goes straight to the given scene, the profile as loaded at the start.</summary>
    public static string StartIn(string scene, string dataPath = null)
    {
        string output = Start(dataPath);
        return output + Capture(() =>
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Engine.RunFrames(3);
        });
    }

    /// <summary>
    /// A fresh start that goes to Home with the first two levels won with 3 stars (no Home tutorial)
    /// and today's gift taken; setup changes the profile before Home loads.
    /// </summary>
    public static PlayerData StartInHome(Action<PlayerData> setup = null, string dataPath = null)
    {
        Start(dataPath);
        PlayerData p = GameManager.Instance.player;
        p.SetLevelStar(0, 1, 3);
        p.SetLevelStar(0, 2, 3);
        p.SetLastDate(DateTime.UtcNow);
        p.SetGotDailyReward(true);
        setup?.Invoke(p);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
        Engine.RunFrames(3);
        return p;
    }

    private static System.Net.HttpListener _server;

    /// <summary>Serves a page on this machine and points the game's network redirect at it (online play).</summary>
    public static void Online()
    {
        if (_server == null)
        {
            int port = 20000 + Environment.ProcessId % 20000;
            _server = new System.Net.HttpListener();
            _server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _server.Start();
            new System.Threading.Thread(() =>
            {
                while (_server.IsListening)
                {
                    System.Net.HttpListenerContext c = _server.GetContext();
                    c.Response.StatusCode = 200;
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }
        Environment.SetEnvironmentVariable("GAME_NET_REDIRECT", _server.Prefixes.First().Substring(7).TrimEnd('/'));
    }

    /// <summary>Points the network redirect at a port where nothing listens (offline play).</summary>
    public static void Offline()
    {
        Environment.SetEnvironmentVariable("GAME_NET_REDIRECT", "127.0.0.1:9");
    }

    /// <summary>Runs Host command lines, as typed at the Host's standard input.</summary>
    public static string Do(params string[] lines)
    {
        return Capture(() =>
        {
            foreach (string line in lines)
                HostProgram.Execute(line);
        });
    }

    private static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return w.ToString();
    }
}
