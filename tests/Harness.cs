/*
 * Starts the example game through Example.Program in a fresh temporary data folder for each test,
 * drives it with console lines and checks the static Host log. Dispose resets Host and deletes the
 * folder. Host is static and shared, so the assembly attribute makes xUnit run the tests one at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Starts the game as the example does, in a fresh data folder; Restart keeps the folder.
    public abstract class Harness : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder name.
        /// </summary>
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "cat-tests-" + Guid.NewGuid().ToString("N"));
        protected Dictionary<string, string> Settings = new Dictionary<string, string>();

        protected void Setup()
        {
            Settings["GAME_DATA_DIR"] = DataDir;
            // The game gets a copy, so edits to Settings made between two Start calls only reach
            // the next launch.
            Example.Program.Setup(new Dictionary<string, string>(Settings));
        }
        protected void Start(string scene = null)
        {
            Setup();
            Host.LoadFirstScene(scene ?? SceneManager.backendConnector);
            Host.Step();
        }
        protected void Run(params string[] lines) { foreach (var l in lines) Example.Program.Run(l); }
        protected bool Logged(string text) => Host.Log.Exists(l => l.Contains(text));

        public void Dispose()
        {
            Host.Reset();
            if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        }
    }
}
