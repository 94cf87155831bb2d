/*
 * Plays the game from scripted input and checks the start-up screens and which pad takes control.
 * GameRun.Play returns the run's output text, which the tests search for screen names. The game
 * singletons are read after the run for state.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.GameUtil;
using Microsoft.Xna.Framework;
using Xunit;

namespace StarterGame.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsBothLogosThenTheStartScreenWithTheSoundsAndTheEmptyLevel()
        {
            string output = GameRun.Play("wait 7000\n", new Dictionary<string, Action>());

            int torque = output.IndexOf("GuiGGSplashScreen");
            int studio = output.IndexOf("GuiSplashScreen");
            int start = output.IndexOf("DetectControllerMenu");
            // IndexOf gives -1 for a missing name, so torque >= 0 together with the strict order
            // proves that all three screens appear, with the logos first. GuiGGSplashScreen does
            // not contain GuiSplashScreen, so the two searches cannot match the same text.
            Assert.True(torque >= 0 && torque < studio && studio < start);
            Assert.True(Game.Instance.DetectController);
            Assert.Equal(@"data\levels\emptyLevel.txscene", SceneLoader.LastLoadedScene);
            Assert.NotNull(SoundManager.Instance.GetCue("Music", "menu"));
            Assert.NotNull(SoundManager.Instance.GetCue("SoundEffects", "reload"));
        }

        [Fact]
        public void StartOnTheSecondPadOpensTheMenuBoundToThatPad()
        {
            string output = GameRun.Play("wait 7000\ngamepad1 Start 1\ngamepad1 Start 0\ngamepad0 131072 1\ngamepad1 131072 1\n");

            // The script's gamepad1 is the second pad, PlayerIndex.Two.
            Assert.Equal(PlayerIndex.Two, Game.Instance.controlOfPlayer);
            Assert.False(Game.Instance.DetectController);
            // Down on pad one is ignored; down on pad two moves the highlight to HOW TO PLAY.
            Assert.Contains(@"btn_how", GameRun.LastScreen(output));
            Assert.DoesNotContain(@"btn_play", GameRun.LastScreen(output));
        }
    }
}
