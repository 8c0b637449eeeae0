using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

// Runs the built host (host/) as its own process on a command script, with its own save folder.
static class HostRun
{
    // tests/bin/<configuration>/<framework>/ -> host/bin/<configuration>/<framework>/Host.dll
    static string HostDll()
    {
        DirectoryInfo framework = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        DirectoryInfo root = framework.Parent.Parent.Parent.Parent;
        return Path.Combine(root.FullName, "host", "bin", framework.Parent.Name, framework.Name, "Host.dll");
    }

    // A fresh folder for the save data, in the test output.
    public static string NewSaveFolder()
    {
        return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "saves", Guid.NewGuid().ToString("N"))).FullName;
    }

    // Runs the game with its save data in folder on a command script; returns what it printed.
    public static string Host(string folder, string script)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + HostDll() + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["PERSISTENT_DATA_PATH"] = folder;
        using (Process host = Process.Start(start))
        {
            host.StandardInput.Write(script);
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }

    // Waits until the lobby is up, then runs the commands.
    public static string Run(string folder, params string[] commands)
    {
        return Host(folder, "wait 4\n" + string.Join("\n", commands) + "\nquit\n");
    }

    // A save folder holding the given PlayerPrefs lines.
    public static string Saved(string prefs)
    {
        string folder = NewSaveFolder();
        File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), prefs);
        return folder;
    }

    // A save folder whose player has cleared stages 1 to cleared and holds the given items ("Item_Breaker,1,").
    public static string Saved(int cleared, string items = "")
    {
        return Saved("s\tPlayerInfo\t" + items + string.Concat(Enumerable.Range(1, cleared).Select(s => s + ",3,")) + "\n");
    }

    // A shot at each screen pixel "X Y", each followed by the wait for its turn to end.
    public static string Shots(string before, float wait, params string[] at)
    {
        return string.Join("\n", at.Select(a => before + "touch " + a + "\ndrag " + a + "\nlift " + a + "\nwait " + wait));
    }

    // What each show printed, in order.
    public static string[] Shows(string output)
    {
        return output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
    }
}
