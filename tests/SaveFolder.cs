using System;
using System.IO;
using System.Runtime.CompilerServices;

// The tests that run the game in this process keep its saved data in a fresh temporary folder.
static class SaveFolder
{
    [ModuleInitializer]
    internal static void UseATemporaryFolder()
    {
        if (Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") == null)
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
    }
}
