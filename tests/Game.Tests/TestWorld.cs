// Test helper: a fresh data folder for the engine stand-in and frames on game time.
using System;
using System.IO;
using UnityEngine;

public static class TestWorld
{
    public static string NewDataFolder()
    {
        // Each call gets a unique temp folder, and GAME_DATA points the whole process at it.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA", dir);
        return dir;
    }

    /// <summary>
    /// A count of zero or less runs no frame.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineLoop.RunFrame();
    }
}
