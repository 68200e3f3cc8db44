// Drives the start (example/) as a user would: typed commands in, the printed lines captured.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TELVEREN.Game;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace Tests
{
    public sealed class Play : IDisposable
    {
        public readonly StringWriter Out = new StringWriter();
        public readonly string Data;
        readonly TextWriter console = Console.Out;
        Game game;

        /// <summary>
        /// A first start, on a new save folder.
        /// </summary>
        public Play(params string[] args) : this(Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N")), args)
        {
        }

        Play(string data, string[] args)
        {
            NewProcess();
            Data = data;
            Application.persistentDataPath = data;
            PlayerPrefs.Reload();
            Console.SetOut(Out);
            game = Game.Start(args.Concat(new[] { "--data", data }).ToArray(), Out);
        }

        /// <summary>
        /// A later start that reads the saves of an earlier one from disk.
        /// </summary>
        public static Play Restart(string data, params string[] args)
        {
            return new Play(data, args);
        }

        // The game's process-wide state as a new process has it: each Play is a start of the program.
        static void NewProcess()
        {
            SetStatic(typeof(PlayGamesAPI), "isInitialized", false);
            SetStatic(typeof(PlayGamesAPI), "isAuthenticated", false);
            SetStatic(typeof(AutoReportLeaderboard), "isInitialized", false);
            SetStatic(typeof(IAPHandler), "m_StoreController", null);
            foreach (string flag in new[] { "showLevelSelect", "showBallShop", "showAdShop" })
                SetStatic(typeof(MainMenuUI), flag, false);
            SetStatic(typeof(CounterEventSystem), "events", Activator.CreateInstance(typeof(CounterEventSystem).GetField("events", BindingFlags.Static | BindingFlags.NonPublic).FieldType));
            Advertisement.Reset();
            AudioListener.volume = 1;
            UnityEngine.Purchasing.UnityPurchasing.SimulatePaid = false;
        }

        static void SetStatic(Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        /// <summary>
        /// Runs each command line in turn.
        /// </summary>
        public Play Do(params string[] lines)
        {
            foreach (string line in lines)
                game.Execute(line);
            return this;
        }

        public string Text(string path)
        {
            return Host.Find(path).GetComponent<Text>().text;
        }

        public bool Shown(string path)
        {
            return Host.Find(path) != null;
        }

        public bool Printed(string line)
        {
            return Out.ToString().Contains(line);
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }
    }
}
