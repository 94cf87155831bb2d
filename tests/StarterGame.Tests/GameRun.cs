using System;
using System.Collections.Generic;
using System.IO;
using DesertPhysics;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using Assert = Xunit.Assert;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StarterGame.Tests
{
    /// <summary>
    /// Runs the game as a user does: Game.Main() with the example's level and a scripted standard
    /// input. A script line "!name" runs that check between two frames; each one must run.
    /// </summary>
    public static class GameRun
    {
        /// <summary>
        /// The logos, then Start on the first pad: the menu is open.
        /// </summary>
        public const string ToMenu = "wait 7000\ngamepad0 Start 1\ngamepad0 Start 0\n";

        /// <summary>
        /// PLAY from the menu: the run is on.
        /// </summary>
        public const string ToRun = ToMenu + "gamepad0 1024 1\ngamepad0 1024 0\nwait 600\n";

        /// <summary>
        /// The script lines the last Play left unread.
        /// </summary>
        public static string Unread { get; private set; }

        public static string Play(string script, Dictionary<string, Action> checks = null, bool fullVersion = false)
        {
            DesertPhysicsLevel.Register();
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            ScriptReader reader = new ScriptReader(script, checks ?? new Dictionary<string, Action>());
            Console.SetIn(reader);
            Console.SetOut(output);
            Guide.SimulateTrialMode = !fullVersion;
            try
            {
                Game.Main();
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            // A check that the game never reached would otherwise pass in silence.
            Unread = reader.Rest();
            Assert.DoesNotContain(Unread.Split('\n'), line => line.StartsWith("!"));
            return output.ToString();
        }

        /// <summary>
        /// The last screen outline printed.
        /// </summary>
        public static string LastScreen(string output)
        {
            return output.Substring(output.LastIndexOf("screen:", StringComparison.Ordinal));
        }

        private class ScriptReader : TextReader
        {
            private readonly StringReader _lines;
            private readonly Dictionary<string, Action> _checks;

            public ScriptReader(string script, Dictionary<string, Action> checks)
            {
                _lines = new StringReader(script);
                _checks = checks;
            }

            public override string ReadLine()
            {
                string line = _lines.ReadLine();
                while (line != null && line.StartsWith("!"))
                {
                    _checks[line.Substring(1)]();
                    line = _lines.ReadLine();
                }
                return line;
            }

            public string Rest()
            {
                return _lines.ReadToEnd();
            }
        }
    }
}
