/*
 * Reads typed commands from the console and runs them against the host. Main calls Setup, loads
 * the backend connector scene and steps once. It then passes each input line to Run until a quit
 * is requested or input ends. Run dispatches on the first word through Commands, and Status joins
 * the text of every status part.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example
{
    // The Unity player's part: registers the scenes, loads the first one, runs frames and reads typed commands.
    public static class Program
    {
        /// <summary>
        /// Keyed by the first word of a line; each action gets the whole split line, so its
        /// arguments start at a[1].
        /// </summary>
        public static readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>();
        public static readonly List<Func<string>> StatusParts = new List<Func<string>>();

        /// <summary>
        /// Parses with the invariant culture, so "0.5" reads the same in any locale; bad text
        /// throws FormatException, which Run reports as bad arguments.
        /// </summary>
        public static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        // Registers every scene, prefab and command; used by Main and by the tests.
        public static void Setup(Dictionary<string, string> settings = null)
        {
            Host.Reset(settings);
            // Without the clearing, each repeated Setup would add every status part once more,
            // since StatusParts.Add appends.
            Commands.Clear();
            StatusParts.Clear();
            Commands["wait"] = a => Host.Advance(F(a[1]));
            Commands["frames"] = a => Host.Step(int.Parse(a[1]));
            Commands["key"] = a => { Host.PressKey(a[1]); Host.Step(); };
            Commands["hold"] = a => Host.HoldKey(a[1], true);
            Commands["release"] = a => Host.HoldKey(a[1], false);
            Commands["axis"] = a => Host.SetAxis(a[1], F(a[2]));
            Commands["click"] = a => { Click(a[1], a[2]); Host.Step(); };
            Commands["tap"] = a => { Host.TapAt(F(a[1]), F(a[2])); Host.Step(); };
            Commands["pause"] = a => { Host.SendApplicationPause(true); Host.Step(); };
            Commands["resume"] = a => { Host.SendApplicationPause(false); Host.SendApplicationFocus(true); Host.Step(); };
            Commands["status"] = a => Console.WriteLine(Status());
            StatusParts.Add(() => "scene=" + Application.loadedLevelName + " time=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
            // Runs after the built-in commands are set, so a scene command with the same name
            // replaces the built-in one.
            Scenes.Register();
        }

        public static void Click(string objectName, string method)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) Console.WriteLine("no object " + objectName);
            else go.SendMessage(method, SendMessageOptions.RequireReceiver);
        }

        public static string Status() => string.Join(" ", StatusParts.Select(p => p()).Where(s => !string.IsNullOrEmpty(s)));

        // Runs one typed command; false when the player should stop.
        public static bool Run(string line)
        {
            // A null separator splits on any whitespace and empty entries are dropped, e.g. "
            // axis  Horizontal 0.5 " gives [axis, Horizontal, 0.5].
            string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) return true;
            if (a[0] == "quit") { Host.Quit(); return false; }
            if (!Commands.TryGetValue(a[0], out var command)) Console.WriteLine("unknown command " + a[0] + " (commands: " + string.Join(", ", Commands.Keys) + ", quit)");
            else
            {
                // Only a missing word or an unparsable number is caught here, e.g. "wait" alone;
                // any other exception leaves Run.
                try { command(a); }
                catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine("bad arguments: " + line); }
            }
            return !Host.QuitRequested;
        }

        public static int Main()
        {
            Setup();
            Host.LoadFirstScene(SceneManager.backendConnector);
            Host.Step();
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
                if (!Run(line)) break;
            // Quits only when input ended without a quit request already made.
            if (!Host.QuitRequested) Host.Quit();
            return 0;
        }
    }
}
