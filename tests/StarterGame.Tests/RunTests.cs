/*
 * Tests the run from loading to game over: starting health and HUD, the clock, pickups in the full
 * and trial versions, and the game-over menu. Every test plays GameRun.ToRun plus a script, with
 * "!name" markers that run checks against Game.Instance and the scene. Menu buttons come from
 * MenuTests script fragments. Most tests calm the wolves first so that they play no part.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T3D;
using Microsoft.Xna.Framework;
using Xunit;
using Assert = Xunit.Assert;

namespace StarterGame.Tests
{
    public class RunTests
    {
        [Fact]
        public void PlayLoadsTheRunWithHudPlayerSevenWolvesAndTheAlpha()
        {
            var wolves = new List<string>();
            // All asserts in "run" happen during play; the wolf list is compared after the run
            // ends.
            string output = GameRun.Play(GameRun.ToRun + "!run\n", new Dictionary<string, Action>
            {
                ["run"] = () =>
                {
                    Assert.True(RunScene.Get<FPSPlayerControlComponent>("Player0").IsAlive);
                    Assert.Equal(100, RunScene.Get<HealthComponent>("Player0").Health);
                    foreach (string wolf in RunScene.Wolves)
                        wolves.Add(wolf + (RunScene.Get<AIComponent>(wolf).IsBig ? " big " : " ") + RunScene.Get<HealthComponent>(wolf).Health);
                    Assert.Equal("0", RunScene.Clock());
                    Assert.Equal("0", RunScene.Hud<GUIText>("KillsIndicator").Text);
                    Assert.True(RunScene.Hud<GUIBitmap>("HealthBar").Visible);
                    Assert.True(RunScene.Hud<GUIText>("SecondsIndicator").Visible);
                    Assert.Equal(0, Game.Instance.kills);
                    Assert.Equal(20, Game.Instance.wolfBig);
                    Assert.True(Game.Instance.GameOn);
                },
            });

            // The loading screen's bitmap appears in the output before the scene view does.
            Assert.True(output.IndexOf("GuiLoading bitmap=data\\images\\GUI\\menu\\LoadingScreen") < output.IndexOf("FPSSceneView0"));
            // Each entry is the name, "big" for big wolves, and health: seven wolves at 40 and the
            // big WolfAlpha at 200.
            Assert.Equal(new[] { "Wolf1 40", "Wolf2 40", "Wolf3 40", "Wolf4 40", "Wolf5 40", "Wolf6 40", "Wolf7 40", "WolfAlpha big 200" }, wolves);
            Assert.Equal(@"data\levels\desertPhysics.txscene", SceneLoader.LastLoadedScene);
        }

        [Fact]
        public void TheClockCountsSecondsOnlyWhileAliveAndUnpausedAndKeepsTheBest()
        {
            var clock = new List<string>();
            Action read = () => clock.Add(RunScene.Clock() + " " + Game.Instance.gameHighestTime);
            // Two seconds count, then the first B pauses and the next two seconds do not count.
            // The second B resumes play and one more second counts; after death two more seconds
            // add nothing.
            GameRun.Play(GameRun.ToRun + "!calm\nwait 2000\n!c\n" + MenuTests.B + "wait 2000\n!c\n" + MenuTests.B
                + "wait 1000\n!c\n!die\nwait 2000\n!c\n", new Dictionary<string, Action>
            {
                ["calm"] = RunScene.CalmWolves,
                ["c"] = read,
                ["die"] = RunScene.KillPlayer,
            });

            // Each entry is the clock text and gameHighestTime, which follows the clock as it
            // rises.
            Assert.Equal(new[] { "2 2", "2 2", "3 3", "3 3" }, clock);
        }

        [Fact]
        public void ANewRunCountsFromZeroAndTheClockStopsOffTheRun()
        {
            var clock = new List<string>();
            int best = 0;
            // Paused with 960 ms of the second built up; PLAY then starts a new run.
            GameRun.Play(GameRun.ToRun + "!calm\nwait 768\n!phase\n" + MenuTests.B + MenuTests.A + "wait 600\n!calm\n!c\nwait 600\n!c\nwait 400\n!c\n"
                + MenuTests.B + MenuTests.Up + MenuTests.A + "!best\nwait 3000\n", new Dictionary<string, Action>
            {
                ["calm"] = RunScene.CalmWolves,
                ["phase"] = () =>
                {
                    // Checks that 960 ms of a 1024 ms clock second has built up before pausing, so
                    // a carried-over remainder would show at the first reading.
                    Assert.Equal(960, Game.Instance.gametotalTime % 1024);
                    // Kills are set here only so that the new run can be seen to reset them to 0.
                    Game.Instance.kills = 5;
                },
                ["c"] = () => clock.Add(RunScene.Clock() + " " + Game.Instance.kills),
                ["best"] = () => best = Game.Instance.gameHighestTime,
            }, fullVersion: true);

            // Readings at 600, 1200 and 1600 ms into the new run give 0, 0 and 1. Only 1600 passes
            // 1024, so the clock starts from zero; a carried 960 ms would already read 1 at 600
            // ms. The new run also resets kills to 0.
            Assert.Equal(new[] { "0 0", "0 0", "1 0" }, clock);
            // Back at the start screen (full version) nothing is counted.
            Assert.Equal(best, Game.Instance.gameHighestTime);
        }

        [Fact]
        public void PickupsGiveTheFullVersionHealthOrTheirWeapon()
        {
            var seen = new List<string>();
            // The format is health, then the counts of shotgun, revolver and dual revolver run
            // together, then " left" while any pickup object still exists.
            Action look = () => seen.Add(RunScene.Get<HealthComponent>("Player0").Health + " " + RunScene.Count("GunShotGun") + RunScene.Count("GunRevolver") + RunScene.Count("GunRevolverDual")
                + (Array.Exists(new[] { "Powerup", "ShotGun", "RevolverOne", "RevolverDual" }, n => RunScene.Obj(n) != null) ? " left" : ""));
            string output = GameRun.Play(GameRun.ToRun + "!calm\n!look\n!health\nwait 32\n!look\n!shotgun\nwait 32\n!look\n!revolver\nwait 32\n!look\n!dual\nwait 32\n!look\n", new Dictionary<string, Action>
            {
                ["calm"] = () => { RunScene.CalmWolves(); RunScene.Get<HealthComponent>("Player0").Health = 50; },
                ["look"] = look,
                ["health"] = () => Game.Instance.CreatePowerup(RunScene.PlayerAt()),
                ["shotgun"] = () => Game.Instance.ShotgunPickup(RunScene.PlayerAt()),
                ["revolver"] = () => Game.Instance.RevolverPickup(RunScene.PlayerAt()),
                ["dual"] = () => Game.Instance.RevolverDualPickup(RunScene.PlayerAt()),
            }, fullVersion: true);

            // The health pack adds 10 (50 → 60). The shotgun adds one shotgun ("110"), and the
            // revolver a second revolver ("120"). The dual revolver gives "111", with the revolver
            // count back at 1. No entry ends in " left", so each pickup is removed within the
            // frame it is taken.
            Assert.Equal(new[] { "50 010", "60 010", "60 110", "60 120", "60 111" }, seen);
            Assert.Contains("sound: SoundEffects sphere_smash\n", output.Replace("\r", ""));
            Assert.Contains("sound: SoundEffects revolver_spin", output);
            Assert.False(Game.Instance.healthTrial.Visible);
        }

        [Fact]
        public void ATrialPickupShowsTheNoticeForFiveSecondsAndOnlyTheHealthPackGoes()
        {
            var seen = new List<string>();
            // The format is notice visibility, health and shotgun count, with " pack" or " gun"
            // while that pickup still exists.
            Action look = () => seen.Add(Game.Instance.healthTrial.Visible + " " + RunScene.Get<HealthComponent>("Player0").Health + " " + RunScene.Count("GunShotGun")
                + (RunScene.Obj("Powerup") == null ? "" : " pack") + (RunScene.Obj("ShotGun") == null ? "" : " gun"));
            GameRun.Play(GameRun.ToRun + "!calm\n!drop\nwait 32\n!look\nwait 4800\n!look\nwait 300\n!look\n", new Dictionary<string, Action>
            {
                ["calm"] = () => { RunScene.CalmWolves(); RunScene.Get<HealthComponent>("Player0").Health = 50; },
                ["drop"] = () => { Game.Instance.CreatePowerup(RunScene.PlayerAt()); Game.Instance.ShotgunPickup(RunScene.PlayerAt()); },
                ["look"] = look,
            });

            // The trial version gives no health and no shotgun. The pack is removed but the
            // shotgun pickup stays. The notice is visible at 32 and 4832 ms and hidden at 5132 ms.
            Assert.Equal(new[] { "True 50 0 gun", "True 50 0 gun", "False 50 0 gun" }, seen);
        }

        [Fact]
        public void DeathOpensTheGameOverMenuAfterThreeSecondsAndPlayAgainStartsANewRun()
        {
            var seen = new List<string>();
            // The format is menu shown, kills, and then either alive and health, or "-" if there
            // is no Player0.
            Action look = () => seen.Add(Game.Instance.GameOverMenuOn + " " + Game.Instance.kills + " " + (RunScene.Obj("Player0") == null ? "-"
                : RunScene.Get<FPSPlayerControlComponent>("Player0").IsAlive + " " + RunScene.Get<HealthComponent>("Player0").Health));
            string output = GameRun.Play(GameRun.ToRun + "!calm\n!die\n!look\nwait 2900\n!look\nwait 200\n!look\n" + MenuTests.A + "wait 600\n!look\n", new Dictionary<string, Action>
            {
                ["calm"] = () => { RunScene.CalmWolves(); Game.Instance.kills = 3; },
                ["die"] = RunScene.KillPlayer,
                ["look"] = look,
            });

            // The menu is still off at 2900 ms after death and on at 3100 ms, when kills are
            // already 0. After PLAY AGAIN and 600 ms, a live player has 100 health.
            Assert.Equal(new[] { "False 3 False 0", "False 3 False 0", "True 0 False 0", "False 0 True 100" }, seen);
            int over = output.IndexOf(@"bitmap=data\images\GUI\menu\GameOver @");
            // PlayAgain and the loading screen both appear in the output after the game-over
            // bitmap.
            Assert.True(over > 0 && output.IndexOf(@"menu\PlayAgain @203,150", over) > over);
            Assert.True(output.IndexOf(@"GuiLoading", over) > over);
        }

        [Fact]
        public void TheGameOverMenuWrapsIgnoresBAndQuitsToTheStartScreen()
        {
            float scale = 0;
            // The game-over menu opens about 3 s after death. B is pressed on it and must not
            // pause the game, and the last A lands on QuitGame.
            string output = GameRun.Play(GameRun.ToRun + "!calm\n!die\nwait 3100\n" + MenuTests.B + "!scale\n" + MenuTests.Down + MenuTests.Down + MenuTests.Up + MenuTests.A,
                new Dictionary<string, Action>
            {
                ["calm"] = RunScene.CalmWolves,
                ["die"] = RunScene.KillPlayer,
                ["scale"] = () => scale = Game.Instance.Engine.GameTimeScale,
            });

            Assert.Equal(1, scale);
            // The game-over screen draws no "baseframe" from then to the end of the output.
            Assert.DoesNotContain("baseframe", output.Substring(output.IndexOf("GameOver @")));
            // With two items the highlight wraps both ways: PlayAgain, Down to QuitGame, Down back
            // to PlayAgain, Up round to QuitGame.
            Assert.Equal(new[] { "PlayAgain", "QuitGame", "PlayAgain", "QuitGame" }, MenuTests.Highlights(output, "PlayAgain|QuitGame"));
            Assert.Equal("screen:\nDetectControllerMenu DetectControllerMenu bitmap=data\\images\\GUI\\menu\\StartScreen @0,0\n",
                GameRun.LastScreen(output).Replace("\r", ""));
            Assert.False(Game.Instance.GameOverMenuOn);
        }
    }
}
