using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A new world for each test: an empty scene, a restarted clock and saved data in a new file.</summary>
    public static class Fresh
    {
        public static string Start()
        {
            string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
            EngineLoop.Reset();
            UnityEngine.Random.seed = 7;
            return prefs;
        }
    }
}
