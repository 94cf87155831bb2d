/*
 * Drives the HUD of FPSGameManager inside full GameRun.Play runs. The first test ends the running
 * game and starts a fresh manager for each player count from one to nine. For each count it
 * records how many player views and border bitmaps appear and where the last view lies, then
 * restarts one manager and reads its frame-rate text. The second test calls the manager's update
 * methods and Game.UpdateHealthUI directly, sampling the health bar, flag indicator and kills text
 * after each group of calls.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using Xunit;
using Assert = Xunit.Assert;

namespace StarterGame.Tests
{
    public class HudTests
    {
        [Fact]
        public void TheHudSplitsTheScreenForOneToNinePlayersWithBordersAndAnFpsText()
        {
            var layouts = new List<string>();
            FPSGameManager manager = null;
            string fps = null;
            var checks = new Dictionary<string, Action>
            {
                // The run's own manager shows no frame rate; the first "end" ends it.
                ["own"] = () => Assert.DoesNotContain(Game.Instance.GameManager.ViewContainer.Children, c => c is FPSText),
                ["end"] = () => (manager ?? (FPSGameManager)Game.Instance.GameManager).EndGame(Game.Instance.SceneLoader),
                ["fps"] = () => fps = ((GUIText)manager.ViewContainer.GetObject(0)).Text,
                // The same manager starts again after its game ended.
                ["again"] = () =>
                {
                    manager.StartGame(Game.Instance.SceneLoader, "desertPhysics");
                    Assert.True(manager.GetPlayerSceneview(0).IsRegistered);
                },
            };
            string script = GameRun.ToRun + "!own\n";
            for (int n = 1; n <= 9; n++)
            {
                // Copies n because a for-loop variable is shared by all iterations, so lambdas
                // capturing n would all see 10 when the checks run after the loop.
                int count = n;
                checks["start" + n] = () =>
                {
                    manager = new FPSGameManager { GameType = new CTFGameType { PlayerTemplateName = "Player" }, PlayerCount = count, ShowFPS = true };
                    manager.StartGame(Game.Instance.SceneLoader, "desertPhysics");
                    int views = 0, borders = 0;
                    GUISceneview last = null;
                    foreach (TorqueObject child in manager.ViewContainer.Children)
                    {
                        GUISceneview view = child as GUISceneview;
                        // Only scene views that have a camera and a HealthBar count as player
                        // views; border bitmaps are recognised by their image path, and any other
                        // child is ignored.
                        if (view != null && view.Camera != null && view.FindObject("HealthBar", true) != null)
                            { views++; last = view; }
                        else if (child is GUIBitmap && ((GUIBitmap)child).Bitmap.Contains(@"GUI\border_"))
                            borders++;
                    }
                    // Recorded as view count, border count, last view's X,Y and size, with X and
                    // width cut to whole numbers: with nine players 853.33 and 426.67 print as 853
                    // and 426.
                    layouts.Add(views + " " + borders + " " + (int)last.Position.X + "," + last.Position.Y + " " + (int)last.Size.X + "x" + last.Size.Y);
                };
                // Each start follows an end of the previous game; the first end stops the run's
                // own manager, and the end after the loop stops the nine-player one before it is
                // restarted.
                script += "!end\nwait 32\n!start" + n + "\nwait 32\n";
            }
            // The restart reuses the nine-player manager; with ShowFPS on, its first container
            // child is the text that the fps check reads.
            string output = GameRun.Play(script + "!end\nwait 32\n!again\nwait 1100\n!fps\n", checks);

            Assert.Equal(new[]
            {
                "1 0 0,0 1280x720", "2 3 0,360 1280x360", "3 5 0,360 640x360", "4 5 640,360 640x360", "5 9 0,480 640x240",
                "6 9 640,480 640x240", "7 12 0,480 426x240", "8 12 426,480 426x240", "9 12 853,480 426x240",
            }, layouts);
            Assert.Equal("31", fps);
            Assert.Contains(@"GUIBitmap - bitmap=data\images\GUI\border_center.png @837.33,464", output);
        }

        [Fact]
        public void HealthFlagAndKillsKeepTheHudCurrent()
        {
            var seen = new List<string>();
            Action look = () =>
            {
                GUIBitmap bar = RunScene.Hud<GUIBitmap>("HealthBar");
                GUIText kills = RunScene.Hud<GUIText>("KillsIndicator");
                // Each sample joins the bar width, its visibility, the flag indicator's
                // visibility, and the kills text with its X position.
                seen.Add(bar.Size.X.ToString("0.##") + (bar.Visible ? " shown " : " hidden ") + RunScene.Hud<GUIBitmap>("FlagIndicator").Visible + " " + kills.Text + "@" + kills.Position.X);
            };
            GameRun.Play(GameRun.ToRun + "!a\n", new Dictionary<string, Action>
            {
                ["a"] = () =>
                {
                    var hud = (FPSGameManager)Game.Instance.GameManager;
                    RunScene.CalmWolves();
                    look();
                    // A 30-point hit takes the 350-wide bar to 245, which is 70 percent of full
                    // width.
                    RunScene.Get<HealthComponent>("Player0").AdjustHealth(-30, RunScene.Obj("Wolf1"));
                    hud.UpdatePlayerHasFlag(0, true);
                    // The third argument chooses adding or setting: 9 with false sets 9, then 1
                    // with true gives 10, and later 3 with false sets 3.
                    hud.UpdatePlayerKills(0, 9, false);
                    look();
                    // Health 2 narrows the bar to 7, which is 2 percent of 350, and hides it; with
                    // two digits the kills text moves from X 1132 to 1127.
                    hud.UpdatePlayerHealth(0, 2);
                    hud.UpdatePlayerKills(0, 1, true);
                    look();
                    hud.UpdatePlayerHealth(0, 100);
                    hud.UpdatePlayerHasFlag(0, false);
                    hud.UpdatePlayerKills(0, 3, false);
                    // Calls for player 5, who has no view in this one-player run, change nothing
                    // the samples show.
                    hud.UpdatePlayerHealth(5, 10);
                    hud.UpdatePlayerKills(5, 10, true);
                    look();
                    // UpdateHealthUI drives the same bar: 50 gives 175, half of 350.
                    Game.Instance.UpdateHealthUI(50);
                    look();
                    Game.Instance.UpdateHealthUI(2);
                    look();
                    Assert.Null(hud.GetPlayerSceneview(5));
                },
            });

            Assert.Equal(new[]
            {
                "350 shown False 0@1132", "245 shown True 9@1132", "7 hidden True 10@1127",
                "350 shown False 3@1127", "175 shown False 3@1127", "7 hidden False 3@1127",
            }, seen);
        }
    }
}
