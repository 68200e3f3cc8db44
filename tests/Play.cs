// Drives the start (example/) as a user would: typed commands in, the printed lines captured.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    public sealed class Play : IDisposable
    {
        public readonly StringWriter Out = new StringWriter();
        public readonly string Data;
        readonly TextWriter console = Console.Out;
        Game game;

        public Play(params string[] args) : this(Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N")), args)
        {
        }

        public Play(string data, params string[] args)
        {
            Data = data;
            UnityEngine.Purchasing.UnityPurchasing.SimulatePaid = false;
            Console.SetOut(Out);
            game = Game.Start(args.Concat(new[] { "--data", data }).ToArray(), Out);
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

        public void Dispose()
        {
            Console.SetOut(console);
        }
    }
}
