using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as `dotnet run --project host` does, in its own process, feeds it typed commands and gives
// back what it printed; each run keeps its saves in a folder of its own.
public static class HostRun
{
    // From the start to the map with a new game for one player, and from there into level 4 (the second square).
    public const string ToMap = "wait 100;press space;wait 30;press space;wait 60;press space;wait 30;press space;wait 150";
    public const string ToLevel4 = ToMap + ";hold right 3;wait 161;press space;wait 300";

    public static string NewDataPath()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    // What the game started in this process has printed.
    public static readonly List<string> Log = new List<string>();

    // Starts the game in this process instead, for tests that go on to call its objects; Type feeds it commands.
    public static void Start(string dataPath)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Log.Clear();
        Engine.Output = Log.Add;
        Program.Boot();
    }

    // Starts the game here and plays level n from the map, as the only level of the run.
    public static MainScript StartLevel(int n)
    {
        Start(NewDataPath());
        Type(ToMap);
        MainScript.Instance().SetLevels(new List<int> { n });
        MainScript.Instance().PlayFromMap(false);
        return MainScript.Instance();
    }

    public static void Type(string commands)
    {
        Program.Commands(new StringReader(commands.Replace(";", "\n")));
    }

    // The machine's language is English unless a run names another locale.
    public static string Run(string commands, string dataPath = null, string locale = "C.UTF-8")
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = dataPath ?? NewDataPath();
        start.Environment["LC_ALL"] = locale;
        using (Process host = Process.Start(start))
        {
            host.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }
}
