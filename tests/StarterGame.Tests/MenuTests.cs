/*
 * Drives the menus through full GameRun.Play runs with gamepad taps, then checks the printed
 * screens, the unread script and the engine state. Highlights turns the output into the sequence
 * of highlighted menu bitmaps, which the navigation tests compare with the expected order. Other
 * tests pick menu slots from the start menu or from the pause menu that B opens during a run, in
 * both trial and full versions. They also test the quit dialog and the high score screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using Xunit;
using Assert = Xunit.Assert;

namespace StarterGame.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Each constant is a press line followed by a release line, so one constant is one tap of
        /// that button on the first pad.
        /// </summary>
        internal const string A = "gamepad0 1024 1\ngamepad0 1024 0\n";
        internal const string B = "gamepad0 16 1\ngamepad0 16 0\n";
        internal const string Up = "gamepad0 65536 1\ngamepad0 65536 0\n";
        internal const string Down = "gamepad0 131072 1\ngamepad0 131072 0\n";

        /// <summary>
        /// The highlighted bitmap of each screen printed that shows one of names, repeats dropped.
        /// </summary>
        internal static List<string> Highlights(string output, string names)
        {
            var list = new List<string>();
            // The output is cut at each printed screen and only the first match in a screen
            // counts; names goes into the pattern unescaped, so callers pass alternatives
            // separated by a vertical bar.
            foreach (string screen in output.Split("screen:"))
            {
                Match m = Regex.Match(screen, @"\\menu\\(" + names + ") @");
                // A name equal to the last one kept is skipped, so a highlight held over many
                // screens appears once.
                if (m.Success && (list.Count == 0 || list[list.Count - 1] != m.Groups[1].Value))
                    list.Add(m.Groups[1].Value);
            }
            return list;
        }

        [Fact]
        public void UpAndDownWrapTheHighlightAndBPausesGameTimeInARun()
        {
            var time = new List<float>();
            var scale = new List<float>();
            Action note = () => { time.Add(Game.Instance.Engine.TorqueTime); scale.Add(Game.Instance.Engine.GameTimeScale); };
            // From the first highlight, Play, the first Up reaches Buy and the fourth move, a Down
            // from Buy, reaches Play again, the two wraps; A then starts the run.
            string output = GameRun.Play(GameRun.ToMenu + Up + Up + Down + Down + Down + Up + A + "wait 600\n!t\n"
                + B + "!t\nwait 500\n!t\n" + B + "wait 500\n!t\n", new Dictionary<string, Action> { ["t"] = note });

            Assert.Equal(new[] { "btn_play", "btn_buy", "btn_credits", "btn_buy", "btn_play", "btn_how", "btn_play" },
                Highlights(output, "btn_play|btn_how|btn_highscores|btn_credits|btn_buy").Take(7));
            // Samples: running (1), paused by B (0), still paused after 500 with TorqueTime
            // unchanged, then running after the second B with at least 480 of the 500 counted.
            Assert.Equal(new float[] { 1, 0, 0, 1 }, scale);
            Assert.Equal(time[1], time[2]);
            Assert.True(time[3] - time[2] >= 480);
            // While paused, a dialog control is printed after the ViewContainer.
            Assert.Contains("dialog GUIControl", output.Substring(output.IndexOf("ViewContainer")));
        }

        [Fact]
        public void HowToPlayIsTheSecondSlot()
        {
            string screen = GameRun.LastScreen(GameRun.Play(GameRun.ToMenu + Down + A));

            Assert.Contains(@"GuiHowToPlay GuiHowToPlay bitmap=data\images\GUI\menu\HowToPlayScreen", screen);
            Assert.DoesNotContain("dialog", screen);
            // Opening How To Play leaves the game time scale at 1.
            Assert.Equal(1, Game.Instance.Engine.GameTimeScale);
        }

        [Fact]
        public void CreditsIsTheThirdSlot()
        {
            string screen = GameRun.LastScreen(GameRun.Play(GameRun.ToMenu + Down + Down + A));

            Assert.Contains(@"GuiCredits GuiCredits bitmap=data\images\GUI\menu\CreditsScreen", screen);
            Assert.DoesNotContain("dialog", screen);
        }

        [Fact]
        public void TheFourthSlotClearsTheLevelAndQuitsTheEngine()
        {
            // B pauses the run and three Downs move from Play to the fourth slot.
            string output = GameRun.Play(GameRun.ToRun + B + Down + Down + Down + A + "wait 100\n");

            Assert.EndsWith("exit\nscreen:\n", output.Replace("\r", ""));
            // The release line of the last A and the wait are left unread, so the game stopped
            // reading input right after the press that quit.
            Assert.Equal("gamepad0 1024 0\nwait 100\n", GameRun.Unread);
            // Quitting also removes the level's player, wolves and scene view from the object
            // database.
            Assert.Null(TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Player0"));
            Assert.Null(TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Wolf1"));
            Assert.Null(TorqueObjectDatabase.Instance.FindObject<GUISceneview>("FPSSceneView0"));
        }

        [Fact]
        public void TheLastSlotAsksATrialToSignInAndTakesTheFullVersionToTheStartScreen()
        {
            bool kept = false;
            // Up from the Play highlight wraps to the last slot.
            string trial = GameRun.Play(GameRun.ToRun + B + Up + A + "!kept\n", new Dictionary<string, Action>
            {
                ["kept"] = () => kept = RunScene.Obj("Player0") != null && RunScene.Obj("Wolf7") != null && Game.Instance.Engine.GameTimeScale == 1,
            });
            Assert.Contains("message box: Can't Make the Purchase!: To purchase the game, you must sign in", trial);
            // In the trial the run survives the refused purchase, and game time runs again.
            Assert.True(kept);
            Assert.StartsWith("screen:\nGUIControl ViewContainer", GameRun.LastScreen(trial).Replace("\r", ""));
            Assert.DoesNotContain("dialog", GameRun.LastScreen(trial));

            // With the full version the same taps print no sign-in message or buy button and end
            // on the start screen with the level cleared.
            string full = GameRun.Play(GameRun.ToRun + B + Up + A + "wait 100\n", fullVersion: true);
            Assert.DoesNotContain("message box", full);
            Assert.DoesNotContain("btn_buybase", full);
            Assert.Contains(@"btn_startscreen @220,374", full);
            Assert.Equal("screen:\nDetectControllerMenu DetectControllerMenu bitmap=data\\images\\GUI\\menu\\StartScreen @0,0\n",
                GameRun.LastScreen(full).Replace("\r", ""));
            Assert.Null(RunScene.Obj("Player0"));
            Assert.True(Game.Instance.DetectController);
        }

        [Fact]
        public void TheQuitDialogGoesToTheStartScreenOrCloses()
        {
            var checks = new Dictionary<string, Action>
            {
                ["quit"] = () => Game.Instance.ResetToMenu(),
                ["run"] = () => Assert.NotNull(RunScene.Obj("Player0")),
                ["ended"] = () => Assert.Null(RunScene.Obj("Player0")),
            };
            // A on the first dialog highlight, QuitGame, ends the run and shows the start screen;
            // in the second run Down moves to GoBack, whose A closes the dialog and keeps the run.
            string quit = GameRun.Play(GameRun.ToRun + "!quit\nwait 32\n" + A + "wait 100\n!ended\n", checks);
            Assert.Equal(new[] { "QuitGame" }, Highlights(quit, "QuitGame|GoBack"));
            Assert.Contains("StartScreen @0,0", GameRun.LastScreen(quit));

            string back = GameRun.Play(GameRun.ToRun + "!quit\nwait 32\n" + Down + A + "wait 100\n!run\n", checks);
            Assert.Equal(new[] { "QuitGame", "GoBack" }, Highlights(back, "QuitGame|GoBack"));
            Assert.DoesNotContain("QuitFrame", GameRun.LastScreen(back));
        }

        [Fact]
        public void HighScoresShowsTheBestTime()
        {
            // The wolves are calmed before the 2100 wait, and HighScores is then opened directly;
            // both the field and the printed text show a best time of 2.
            string output = GameRun.Play(GameRun.ToRun + "!calm\nwait 2100\n!scores\nwait 32\n", new Dictionary<string, Action>
            {
                ["calm"] = RunScene.CalmWolves,
                ["scores"] = () => Game.Instance.HighScores(),
            });

            Assert.Equal(2, Game.Instance.gameHighestTime);
            Assert.Contains(@"GuiHighScores GuiHighScores bitmap=data\images\GUI\menu\HighScoresScreen", GameRun.LastScreen(output));
            Assert.Contains("GUIText HighestTime text=\"2\" @300,220", GameRun.LastScreen(output));
        }
    }
}
